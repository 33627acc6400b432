using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AgentMultitool.Tests
{
    /// <summary>
    /// FormSpecialPaste started as Program starts it, on a UI thread of its own, and driven as a user drives it:
    /// text copied by another X client, keys pressed with xdotool.
    /// </summary>
    public static class App
    {
        public static readonly string OpenedUrls = Path.GetTempFileName();
        public static FormSpecialPaste Form;

        static App()
        {
            Environment.SetEnvironmentVariable("OPENED_URLS", OpenedUrls);
            // The UI thread may not touch App before its static constructor has returned.
            FormSpecialPaste form = null;
            ManualResetEvent ready = new ManualResetEvent(false);
            Thread uiThread = new Thread(() =>
            {
                form = new FormSpecialPaste();
                ready.Set();
                Application.Run();
            });
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.IsBackground = true;
            uiThread.Start();
            ready.WaitOne();
            Form = form;
            // Mono's NotifyIcon, left to its finalizer, fails once Windows Forms has shut down.
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => OnUi(() => Field<NotifyIcon>("notifyIconMain").Dispose());
        }

        public static T OnUi<T>(Func<T> func)
        {
            return (T)Form.Invoke(func);
        }

        public static void OnUi(Action action)
        {
            Form.Invoke(action);
        }

        public static T Field<T>(string name)
        {
            return (T)typeof(FormSpecialPaste).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        public static List<MyListBoxItem> History
        {
            get { return OnUi(() => Field<ObservableCollection<MyListBoxItem>>("mPastClipboards").ToList()); }
        }

        public static string ClipboardText
        {
            get { return OnUi(() => Clipboard.GetText()); }
        }

        /// <summary>
        /// Copies the text from another X client, which stays the clipboard's owner, then waits for it to be
        /// captured as it should be. xsel, not xclip: xclip answers every target with its text, also the
        /// serialized-object one that Mono's Windows Forms asks for and fails to read.
        /// </summary>
        public static void Copy(string text, string captured = null, string program = "xsel")
        {
            Process copy = Process.Start(new ProcessStartInfo(program, "-n -b -i") { UseShellExecute = false, RedirectStandardInput = true });
            copy.StandardInput.Write(text);
            copy.StandardInput.Close();
            WaitFor(() => History[0].Content == (captured ?? text.Trim()));
            // xsel sets the owner more than once: the next copy waits until those updates have been read.
            Thread.Sleep(200);
        }

        public static void PressKeys(params string[] keys)
        {
            foreach (string key in keys)
            {
                Process.Start("xdotool", "key " + key).WaitForExit();
                Thread.Sleep(400);
            }
        }

        public static void WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            Stopwatch stopwatch = Stopwatch.StartNew();
            while (!condition() && stopwatch.ElapsedMilliseconds < milliseconds)
            {
                Thread.Sleep(100);
            }
        }
    }
}
