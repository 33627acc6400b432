/*
 * Carries out the actions that work on a chosen piece of clipboard text. Some open a web page or
 * mail client, some run a command-line tool and show its output in a message box, and some replace
 * the clipboard and paste it into another window. The ticket actions work a browser page only
 * through keystrokes: they find a link with Ctrl+F, close the find bar and press Enter, with fixed
 * delays in place of waiting for the page. Pasting depends on mLastActiveWindowHandle being set
 * before the action runs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AgentMultitool
{
    /// <summary>
    /// What the list box menus and the ticket hotkeys of FormSpecialPaste do.
    /// </summary>
    public class MenuActions
    {
        /// <summary>
        /// Fixed wait for a page to load before typing into it; a slower page gets the keystrokes
        /// too early.
        /// </summary>
        private const int PageLoadMilliseconds = 3000;

        /// <summary>
        /// The window that pasting brings to the foreground before sending Ctrl+V.
        /// </summary>
        public IntPtr mLastActiveWindowHandle;
        public string mClipboardOwnerProcessName;
        private NotifyIcon mNotifyIcon;

        public MenuActions(NotifyIcon notifyIcon)
        {
            mNotifyIcon = notifyIcon;
        }

        #region Undetermined & IP Address Actions
        public void SearchGoogle(string text)
        {
            // Escaping keeps the text as one query value, so "a&b c" is sent as "a%26b%20c".
            OpenURL("https://www.google.com/search?q=" + Uri.EscapeDataString(text));
        }

        public void PasteAsLowerCase(string text)
        {
            // The clipboard's previous contents are replaced. ToLower follows the current
            // culture's casing rules.
            Clipboard.SetText(text.ToLower());
            PasteIntoLastActiveWindow();
        }

        public void NslookupAndWhoisip(string ip)
        {
            OpenURL("https://www.whoisip.org/" + ip);
            // The page is opened first, because RunCommandLineTool blocks on its message box until
            // the user dismisses it.
            RunCommandLineTool("nslookup", ip);
        }

        public void IpInfo(string ip)
        {
            OpenURL("https://ipinfo.io/" + ip);
        }
        #endregion Undetermined & IP Address Actions

        #region URL & Domain Actions
        public void OpenURLOnPrimaryDisplay(string url)
        {
            // The browser window opens where the mouse pointer is.
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            // For example, a 1920x1080 primary screen at the origin puts the pointer at (960,
            // 540).
            Cursor.Position = new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2);
            OpenURL(url.Contains("://") ? url : "http://" + url);
        }

        public void CheckSSLShopper(string text, bool isUrl)
        {
            OpenURL("https://www.sslshopper.com/ssl-checker.html#hostname=" + (isUrl ? GetDomain(text) : text));
        }

        public void CheckDNSTrails(string text, bool isUrl)
        {
            OpenURL("https://securitytrails.com/domain/" + (isUrl ? GetDomain(text) : text) + "/dns");
        }

        public void ExtractAndPasteDomain(string url, bool withEnter)
        {
            Clipboard.SetText(GetDomain(url));
            PasteIntoLastActiveWindow();
            if (withEnter)
            {
                // Enter is sent only after the paste, into the same foreground window.
                SendKeys.SendWait("{ENTER}");
            }
        }

        public void DigAnyFromURL(string url)
        {
            DigAny(GetDomain(url));
        }

        public void DigAny(string domain)
        {
            RunCommandLineTool("dig", "any " + domain);
        }

        public void CommandLineWhois(string domain)
        {
            RunCommandLineTool("whois", domain);
        }

        public void WildWestDomainsWhois(string domain)
        {
            OpenURL("https://www.wildwestdomains.com/whois/" + domain);
        }
        #endregion URL & Domain Actions

        #region Email, Grid & Phone Number Actions
        public void SendTestEmail(string email)
        {
            OpenURL("mailto:" + email + "?subject=Test Email&body=This is a test email.");
        }

        public void OpenWebmailAndLogin(string email, string password)
        {
            if (HasWhatIsNeeded(email, "email address") && HasWhatIsNeeded(password, "password"))
            {
                OpenURL("https://webmail." + email.Substring(email.IndexOf('@') + 1));
                // Returns at once; the login is typed later into whatever has focus by then.
                TypeLoginWhenPageIsLoaded(email, password);
            }
        }

        public void OpenPhpMyAdminAndLogin(string user, string password)
        {
            if (HasWhatIsNeeded(user, "Grid database user") && HasWhatIsNeeded(password, "password"))
            {
                OpenURL("https://s" + GetGridSiteNumber(user) + ".gridserver.com/.tools/phpMyAdmin/current/");
                TypeLoginWhenPageIsLoaded(user, password);
            }
        }

        public void PasteMySQLConnectCommand(string user, string password)
        {
            if (HasWhatIsNeeded(user, "Grid database user") && HasWhatIsNeeded(password, "password"))
            {
                // Each ' in the password becomes '\'' so that it stays inside the single quotes:
                // it's becomes 'it'\''s'.
                Clipboard.SetText("mysql -h internal-db.s" + GetGridSiteNumber(user) + ".gridserver.com -u " + user + " -p'" + password.Replace("'", "'\\''") + "'");
                PasteIntoLastActiveWindow();
            }
        }

        public void CopyNumberWithPrefix(string number, bool international)
        {
            // Every non-digit is removed, so "(555) 123-4567" becomes "15551234567", or
            // "0115551234567" when international.
            string prefixedNumber = (international ? "011" : "1") + Regex.Replace(number, @"\D", "");
            Clipboard.SetText(prefixedNumber);
            ShowBalloonTip("Copied " + prefixedNumber);
        }
        #endregion Email, Grid & Phone Number Actions

        #region Ticket Hotkey Actions
        /// <summary>
        /// async void: callers cannot await this, and exceptions go to the UI synchronization
        /// context.
        /// </summary>
        public async void WorkOnCurrentTicketAsync()
        {
            await ClickLinkByTextAsync("Work On Ticket");
        }

        public async void UnlockAndCloseTicketAsync()
        {
            await ClickLinkByTextAsync("Unlock");
            // Lets the page reload after Unlock before looking for the next link.
            await Task.Delay(PageLoadMilliseconds);
            await ClickLinkByTextAsync("Close Ticket");
        }

        /// <summary>
        /// Types the PIN of the profile on the clipboard into the focused PIN field, then opens the services.
        /// </summary>
        public async void EnterPinOpenServicesAsync()
        {
            // '.' does not match a newline, so only the rest of the first "Pin: " line is
            // captured, and Trim then drops a trailing '\r'.
            Match pin = Regex.Match(Clipboard.GetText(), "Pin: (.*)");
            if (!pin.Success)
            {
                ShowBalloonTip("There's no \"Pin: \" on the clipboard.");
                return;
            }
            SendKeys.SendWait(EscapeForSendKeys(pin.Groups[1].Value.Trim()) + "{ENTER}");
            await Task.Delay(PageLoadMilliseconds);
            await ClickLinkByTextAsync("Services");
        }

        /// <summary>
        /// Finds the link in the page and follows it: closing the find bar leaves the found link focused.
        /// </summary>
        private async Task ClickLinkByTextAsync(string linkText)
        {
            Program.Logger.Info("Clicking the link \"" + linkText + "\".");
            // Each step waits 300 ms: Ctrl+F opens the find bar, the escaped text is typed, Esc
            // closes the bar and leaves the match focused, and Enter follows the link.
            foreach (string keys in new string[] { "^f", EscapeForSendKeys(linkText), "{ESC}", "{ENTER}" })
            {
                await Task.Delay(300);
                SendKeys.SendWait(keys);
            }
        }
        #endregion Ticket Hotkey Actions

        #region Helpers
        private void PasteIntoLastActiveWindow()
        {
            // The window is focused before Ctrl+V is sent, so the paste goes to it.
            NativeMethods.SetForegroundWindow(mLastActiveWindowHandle);
            SendKeys.SendWait("^v");
        }

        private void OpenURL(string url)
        {
            Program.Logger.Info("Opening " + url);
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                // Mono's shell execute of a URL fails, xdg-open opens it in the browser or the mail client.
                Process.Start(new ProcessStartInfo("xdg-open", "\"" + url + "\"") { UseShellExecute = false });
            }
            else
            {
                // On Windows a URL is handed to its default handler, which is the browser or, for
                // mailto:, the mail client.
                Process.Start(url);
            }
        }

        /// <summary>
        /// Runs the tool and shows what it printed, or why it could not be started.
        /// </summary>
        private void RunCommandLineTool(string fileName, string arguments)
        {
            string output;
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo(fileName, arguments);
                // Shell execute has to be off for the output streams to be redirected.
                psi.UseShellExecute = false;
                psi.CreateNoWindow = true;
                psi.RedirectStandardOutput = true;
                psi.RedirectStandardError = true;
                using (Process process = Process.Start(psi))
                {
                    // The text shown is all of standard output followed by all of standard error.
                    output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                    process.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                Program.Logger.Error(ex, "Could not run " + fileName);
                // For any failure, such as the tool not being found, the exception's message is
                // shown in place of output.
                output = ex.Message;
            }
            // The title repeats the command line, for example "dig any example.com".
            MessageBox.Show(output, fileName + " " + arguments);
        }

        private string GetDomain(string url)
        {
            // Throws UriFormatException unless the text is an absolute URI.
            return new Uri(url).Host;
        }

        /// <summary>
        /// The Grid site number N of a database user dbN or dbN_name.
        /// </summary>
        private string GetGridSiteNumber(string user)
        {
            // "db12345_wp" gives "12345"; a user that does not match gives an empty string.
            return Regex.Match(user, @"^db(\d+)").Groups[1].Value;
        }

        private bool HasWhatIsNeeded(string value, string description)
        {
            // Both null and "" count as missing.
            if (String.IsNullOrEmpty(value))
            {
                ShowBalloonTip("There's no " + description + " next to the chosen item.");
                return false;
            }
            return true;
        }

        private void ShowBalloonTip(string text)
        {
            mNotifyIcon.BalloonTipTitle = "Agent Multitool";
            mNotifyIcon.BalloonTipText = text;
            // The tip is asked to stay for 3000 ms.
            mNotifyIcon.ShowBalloonTip(3000);
        }

        /// <summary>
        /// Types the user name, Tab, the password and Enter once the login page has had time to load.
        /// </summary>
        private void TypeLoginWhenPageIsLoaded(string user, string password)
        {
            // The continuation runs on the synchronization context of the calling thread, so this
            // must be called from the UI thread; without a context,
            // FromCurrentSynchronizationContext throws.
            Task.Delay(PageLoadMilliseconds).ContinueWith(
                t => SendKeys.SendWait(EscapeForSendKeys(user) + "{TAB}" + EscapeForSendKeys(password) + "{ENTER}"),
                TaskScheduler.FromCurrentSynchronizationContext()
            );
        }

        private string EscapeForSendKeys(string text)
        {
            // Braces each SendKeys special character, so "a+b(c)" becomes "a{+}b{(}c{)}" and "{"
            // becomes "{{}".
            return Regex.Replace(text, @"[+^%~(){}\[\]]", "{$0}");
        }
        #endregion Helpers
    }
}
