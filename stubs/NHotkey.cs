// Stand-in for the NHotkey and NHotkey.WindowsForms packages, which no registry here serves: a global hotkey
// is registered through user32's RegisterHotKey (stubs/user32.c here) for a message window of its own, and its
// handler is called on the UI thread when WM_HOTKEY comes.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace NHotkey
{
    public class HotkeyEventArgs : EventArgs
    {
    }
}

namespace NHotkey.WindowsForms
{
    public class HotkeyManager : NativeWindow
    {
        private const int WM_HOTKEY = 0x0312;
        private const uint MOD_ALT = 1, MOD_CONTROL = 2, MOD_SHIFT = 4;

        private static HotkeyManager mCurrent;
        private List<string> mNames = new List<string>();
        private List<EventHandler<HotkeyEventArgs>> mHandlers = new List<EventHandler<HotkeyEventArgs>>();

        [DllImport("user32.dll")]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, uint fsModifiers, uint vk);

        [DllImport("user32.dll")]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        public static HotkeyManager Current
        {
            get
            {
                if (mCurrent == null)
                {
                    mCurrent = new HotkeyManager();
                    mCurrent.CreateHandle(new CreateParams() { Caption = "HotkeyManager" });
                }
                return mCurrent;
            }
        }

        /// <summary>
        /// Registers the hotkey under its name, in place of one registered before under the same name.
        /// </summary>
        public void AddOrReplace(string name, Keys keys, EventHandler<HotkeyEventArgs> handler)
        {
            int id = mNames.IndexOf(name);
            if (id < 0)
            {
                id = mNames.Count;
                mNames.Add(name);
                mHandlers.Add(handler);
            }
            else
            {
                UnregisterHotKey(Handle, id);
                mHandlers[id] = handler;
            }
            uint modifiers = ((keys & Keys.Alt) != 0 ? MOD_ALT : 0)
                | ((keys & Keys.Control) != 0 ? MOD_CONTROL : 0)
                | ((keys & Keys.Shift) != 0 ? MOD_SHIFT : 0);
            RegisterHotKey(Handle, id, modifiers, (uint)(keys & Keys.KeyCode));
        }

        protected override void WndProc(ref Message message)
        {
            if (message.Msg == WM_HOTKEY)
            {
                mHandlers[(int)message.WParam](this, new HotkeyEventArgs());
            }
            base.WndProc(ref message);
        }
    }
}
