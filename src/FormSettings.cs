/*
 * A settings dialog that copies four stored user settings into its controls when it is built and
 * writes them back and saves them only when Save is clicked; Cancel closes it and leaves the
 * stored settings untouched.
 */
using System;
using System.Windows.Forms;

namespace AgentMultitool
{
    public partial class FormSettings : Form
    {
        public FormSettings()
        {
            InitializeComponent();
            checkBoxRemoveProfileAndUnauthedReminder.Checked = Properties.Settings.Default.RemoveProfileAndUnauthedReminder;
            checkBoxTrimClipboardItem.Checked = Properties.Settings.Default.TrimClipboardItem;
            checkBoxRememberLastMenuAction.Checked = Properties.Settings.Default.RememberLastMenuAction;
            // If the stored number lies outside the control's Minimum..Maximum range, setting
            // Value throws ArgumentOutOfRangeException.
            numericUpDownMaxItemsInMemory.Value = Properties.Settings.Default.MaxItemsInMemory;
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.RemoveProfileAndUnauthedReminder = checkBoxRemoveProfileAndUnauthedReminder.Checked;
            Properties.Settings.Default.TrimClipboardItem = checkBoxTrimClipboardItem.Checked;
            Properties.Settings.Default.RememberLastMenuAction = checkBoxRememberLastMenuAction.Checked;
            // Value is a decimal, and the cast drops any fraction, so 12.7 would be stored as 12.
            Properties.Settings.Default.MaxItemsInMemory = (int)numericUpDownMaxItemsInMemory.Value;
            // Nothing is persisted until Save runs, so closing the dialog any other way keeps the
            // earlier values.
            Properties.Settings.Default.Save();
            Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
