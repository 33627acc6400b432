using System;
using System.Windows.Forms;
using System.Drawing;

namespace AgentMultitool
{
    /// <summary>
    /// ListBox that paints its own rows, with zebra striping while focused and a flat gray look
    /// when not.
    /// </summary>
    public class ListBoxSpecialPaste : ListBox
    {
        /// <summary>
        /// Applied on the left and top of the text when drawing, and twice to the measured height
        /// so text has a margin above and below.
        /// </summary>
        private const int PaddingPixels = 5;

        /// <summary>
        /// Shared by the unfocused row fill and the control BackColor set in OnLostFocus, so rows
        /// and empty area match.
        /// </summary>
        private Color ColorNoFocus = Color.DarkGray;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (Items.Count > 0)
            {
                // A selected row gets MediumPurple whether or not the control has focus.
                if ((e.State & DrawItemState.Selected) == DrawItemState.Selected)
                {
                    if (ContainsFocus)
                    {
                        e.Graphics.FillRectangle(new SolidBrush(Color.MediumPurple), e.Bounds);
                    }
                    else
                    {
                        e.Graphics.FillRectangle(new SolidBrush(Color.MediumPurple), e.Bounds);
                    }
                }
                else
                {
                    if (ContainsFocus)
                    {
                        // Zebra striping effect
                        if (e.Index % 2 == 0)
                        {
                            e.Graphics.FillRectangle(new SolidBrush(Color.Lavender), e.Bounds);
                        }
                        else
                        {
                            e.Graphics.FillRectangle(SystemBrushes.Window, e.Bounds);
                        }
                    }
                    else
                    {
                        e.Graphics.FillRectangle(new SolidBrush(ColorNoFocus), e.Bounds);
                    }
                }
                e.Graphics.DrawString(Items[e.Index].ToString(), e.Font, Brushes.Black, e.Bounds.Left + PaddingPixels, e.Bounds.Top + PaddingPixels);
                base.OnDrawItem(e);
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnMeasureItem(MeasureItemEventArgs e)
        {
            if (Items.Count > 0)
            {
                // Height wraps the text at the control width and then adds 10 pixels; text
                // measuring 15.7 high truncates to 15 and yields 25.
                e.ItemHeight = (int)e.Graphics.MeasureString(Items[e.Index].ToString(), this.Font, this.Width).Height + (PaddingPixels * 2);
                base.OnMeasureItem(e);
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            BackColor = SystemColors.Window;
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            BackColor = ColorNoFocus;
        }
    }
}
