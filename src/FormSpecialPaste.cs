/*
 * Keeps a newest-first history of text copied to the clipboard and shows it in a topmost popup, so
 * an entry can be pasted back or passed to a per-type action menu. Clipboard changes arrive as
 * window messages in WndProc and feed OnClipboardUpdate, which cleans the text and inserts it into
 * mPastClipboards. Global hotkeys record the foreground window and show the form; showing it
 * centers it, rebinds the history list and hides the menu. Enter in the menu dispatches to
 * MenuActions by the selected entry's type and menu index, and most actions then put the newest
 * history entry back on the clipboard.
 */
using Microsoft.Win32;
using NHotkey;
using NHotkey.WindowsForms;
using NLog;
using NLog.Config;
using NLog.Targets;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using VirtualDesktop = WindowsDesktop.VirtualDesktop;
using System.Collections.ObjectModel;
using System.Security;
using System.Collections.Specialized;

namespace AgentMultitool
{
    public partial class FormSpecialPaste : Form
    {
        /// <summary>
        /// Clipboard history with the newest entry at index 0, bound as the DataSource of
        /// listBoxPastes; every change fires mPastClipboards_Changed, which reselects the first
        /// row.
        /// </summary>
        private ObservableCollection<MyListBoxItem> mPastClipboards = new ObservableCollection<MyListBoxItem>();
        /// <summary>
        /// Shared with the hotkey handlers: it receives the window to return to and the clipboard
        /// owner's process name, which the actions read later.
        /// </summary>
        private MenuActions mMenuActions;
        /// <summary>
        /// Created lazily and recreated after its window is closed and disposed, so at most one
        /// settings window is kept.
        /// </summary>
        private FormSettings mFormSettings;
        /// <summary>
        /// One menu list per ListBoxItemTypes name, indexed by casting an entry's Type to int; the
        /// order of strings in each list must match the SelectedIndex branches in
        /// listBoxMenu_KeyDown.
        /// </summary>
        private List<string>[] mMenuLists = new List<string>[Enum.GetNames(typeof(ListBoxItemTypes)).Length];
        /// <summary>
        /// Number of attempts made by EnsureMouseSettingsScrollIsCorrect, which stops after 300.
        /// </summary>
        private int mEnsureMouseSettingsScrollIsCorrectRanTimes;

        #region FormSpecialPaste Setup
        /// <summary>
        /// Builds the controls, then starts clipboard listening, the virtual desktop provider, the
        /// per-type menus and the global hotkeys, and seeds the history. InitializeComponent must
        /// run first because MenuActions is given the tray icon it creates. Reading Handle creates
        /// the window handle, so clipboard messages can reach WndProc from this point on.
        /// EnsureMouseSettingsScrollIsCorrect runs here on the UI thread, so a match on the first
        /// pass delays construction by five seconds.
        /// </summary>
        public FormSpecialPaste()
        {
            InitializeComponent();
            mMenuActions = new MenuActions(notifyIconMain);

            // Registers this window to receive WM_CLIPBOARDUPDATE, which WndProc handles.
            NativeMethods.AddClipboardFormatListener(Handle);
            mPastClipboards.CollectionChanged += new NotifyCollectionChangedEventHandler(mPastClipboards_Changed);

            // Must call this before using VirtualDesktop.Current.Id to get the GUID of the desktop
            WindowsDesktop.VirtualDesktopProvider.Default.Initialize();

            // See ListBoxItemTypes enum for order of these list box menus.
            mMenuLists[(int)ListBoxItemTypes.Undetermined] = new List<string>();
            mMenuLists[(int)ListBoxItemTypes.Undetermined].AddRange(new string[] { 
                "Search Google", 
                "Paste as Lowercase" }
            );
            mMenuLists[(int)ListBoxItemTypes.IPAddress] = new List<string>();
            mMenuLists[(int)ListBoxItemTypes.IPAddress].AddRange(new string[] { 
                "nslookup & whoisip",
                "ipinfo.io" }
            );
            mMenuLists[(int)ListBoxItemTypes.URL] = new List<string>();
            mMenuLists[(int)ListBoxItemTypes.URL].AddRange(new string[] { 
                "Open URL",
                "Check SSL Shopper On Domain", 
                "Check DNS Trails On Domain",
                "Extract & Paste Domain With Enter", 
                "Extract & Paste Domain", 
                "Dig Any On Domain"}
            );
            mMenuLists[(int)ListBoxItemTypes.DomainName] = new List<string>();
            mMenuLists[(int)ListBoxItemTypes.DomainName].AddRange(new string[] { 
                "Dig Any", 
                "Check SSL Shopper", 
                "Check DNS Trails", 
                "Command Line Whois", 
                "Wild West Domains Whois", 
                "Open in Browser" }
            );
            mMenuLists[(int)ListBoxItemTypes.EmailAddress] = new List<string>();
            mMenuLists[(int)ListBoxItemTypes.EmailAddress].AddRange(new string[] {
                "Send Test Email",
                "Open Webmail & Login" }
            );
            mMenuLists[(int)ListBoxItemTypes.GridDatabaseNameOrUser] = new List<string>();
            mMenuLists[(int)ListBoxItemTypes.GridDatabaseNameOrUser].AddRange(new string[] {
                "Open phpMyAdmin & Login",
                "Paste MySQL Connect Command" }
            );
            mMenuLists[(int)ListBoxItemTypes.Password] = new List<string>();
            mMenuLists[(int)ListBoxItemTypes.Password].AddRange(new string[] {
                "Open Webmail & Login",
                "Open phpMyAdmin & Login",
                "Paste MySQL Connect Command" }
            );
            mMenuLists[(int)ListBoxItemTypes.PhoneNumber] = new List<string>();
            mMenuLists[(int)ListBoxItemTypes.PhoneNumber].AddRange(new string[] {
                "Copy With Prefix",
                "Copy With International Prefix" }
            );

            // Five system-wide hotkeys, each Ctrl+Shift plus a letter; AddOrReplace swaps out any
            // earlier registration under the same name.
            HotkeyManager.Current.AddOrReplace("SpecialPaste", Keys.Shift | Keys.Control | Keys.V, OnSpecialPaste);
            HotkeyManager.Current.AddOrReplace("SpecialCopy", Keys.Shift | Keys.Control | Keys.C, OnSpecialCopy);
            HotkeyManager.Current.AddOrReplace("UnlockAndCloseTicket", Keys.Shift | Keys.Control | Keys.U, UnlockAndCloseTicket);
            HotkeyManager.Current.AddOrReplace("WorkOnCurrentTicket", Keys.Shift | Keys.Control | Keys.K, WorkOnCurrentTicket);
            HotkeyManager.Current.AddOrReplace("EnterPinOpenServices", Keys.Shift | Keys.Control | Keys.P, EnterPinOpenServices);
            EnsureMouseSettingsScrollIsCorrect();

            // Fabricated content so the hook gets used when first running the program.
            Clipboard.SetText("Agent Multitool");
            // WndProc skips clipboard changes made by this program, so the seeded text is added to
            // the history by calling the handler directly.
            OnClipboardUpdate(null);
        }

        /// <summary>
        /// Starts DisplaySwitch.exe with /clone, hidden and without a console window. The Sysnative
        /// path lets a 32-bit process reach the 64-bit System32 folder.
        /// </summary>
        private void DuplicateDisplays()
        {
            var psi = new ProcessStartInfo();
            psi.CreateNoWindow = true;            
            psi.WindowStyle = ProcessWindowStyle.Hidden;
            psi.FileName = @"C:\Windows\Sysnative\DisplaySwitch.exe";
            psi.Arguments = "/clone";
            Process.Start(psi);
        }


        /// <summary>
        /// Polls the process list once a second until a process named TbwHelper appears, then sets
        /// the system wheel scroll amount to 5 lines. The counter limits this to 300 attempts,
        /// about five minutes plus scan time. Retries are chained through Task.Delay continuations,
        /// so after the first call each attempt runs on a thread-pool thread rather than the UI
        /// thread.
        /// </summary>
        private void EnsureMouseSettingsScrollIsCorrect()
        {
            mEnsureMouseSettingsScrollIsCorrectRanTimes++;
            if (mEnsureMouseSettingsScrollIsCorrectRanTimes > 300)
            {
                // Give up, 5 minutes have passed
                Program.Logger.Info("EnsureMouseSettingsScrollIsCorrect ran 300 times (5 minutes), giving up.");
                return;
            }

            Process[] processList = System.Diagnostics.Process.GetProcesses();
            bool trackballProcessFound = false;
            foreach (Process process in processList)
            {
                // Matched case-insensitively against the name without extension, the form
                // Process.ProcessName reports.
                if (process.ProcessName.Equals("TbwHelper", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Trackball is still running, that's what we want.
                    Program.Logger.Info("Found Trackball Works process, sleeping for 5 seconds and setting scroll wheel lines to 5.");
                    trackballProcessFound = true;
                    // Blocks the calling thread while the other software finishes loading, so the
                    // scroll setting is applied after it rather than being overwritten by it.
                    Thread.Sleep(5000);

                    // Wait 5 seconds for the Trackball Works software to load,
                    // the load time is somewhere around > 2 but < 5 seconds.
                    // Set the scroll wheel to 5 lines.
                    NativeMethods.SystemParametersInfo(
                        NativeMethods.SPI_SETWHEELSCROLLLINES,
                        5, 
                        IntPtr.Zero, 
                        3 // SPIF_UPDATEINIFILE | SPIF_SENDCHANGE
                    );
                    // One match is enough; the remaining processes are not checked and no retry is
                    // scheduled.
                    break;
                }
            }

            // Only a miss schedules another attempt, so a successful pass ends the chain.
            if (!trackballProcessFound)
            {
                // Retry in 1 second
                Task.Delay(1000).ContinueWith(
                    t => EnsureMouseSettingsScrollIsCorrect()
                );
            }
        }
        #endregion FormSpecialPaste Setup

        #region FormSpecialPaste Logic & Other Events

        private void FormSpecialPaste_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// On Special Paste hotkey being pressed.
        /// </summary>
        private void OnSpecialPaste(object sender, HotkeyEventArgs e)
        {
            // Pressing the hotkey while the popup is already open does nothing; closing it is left
            // to Escape, focus loss or a selection.
            if (!Visible)
            {
                SaveLastActiveWindowHandleAndShow();
            }
        }

        /// <summary>
        /// Records the current foreground window before Show, because Show triggers VisibleChanged,
        /// whose Activate makes this form the foreground window. MenuActions later uses the stored
        /// handle as the window to act on.
        /// </summary>
        private void SaveLastActiveWindowHandleAndShow()
        {
            IntPtr activeWindowHandle = NativeMethods.GetForegroundWindow();
            // If the popup itself is in front, the previously stored handle is kept so actions
            // still return to the user's real window.
            if (activeWindowHandle != Handle)
            {
                // Don't set last active window to this one if it's us.
                mMenuActions.mLastActiveWindowHandle = activeWindowHandle;
            }
            Show();
        }

        /// <summary>
        /// Additional functionality to copy in addition to Ctrl C.
        /// </summary>
        private void OnSpecialCopy(object sender, HotkeyEventArgs e)
        {
            if (!Visible)
            {
                // The copy keystroke is sent while the user's window is still in front, before
                // this form is shown, so the copy happens in that window.
                Thread.Sleep(300);
                // SendWait blocks until the keystroke is processed; the resulting clipboard
                // message comes from another process, so WndProc adds it to the history.
                SendKeys.SendWait("^(c)");
                SaveLastActiveWindowHandleAndShow();

                // Since the listbox menu won't be receiving the key press,
                // we will simulate it manually.
                showHideListBoxMenu(true);
                // Focus goes straight to the action menu, so Enter acts on the text that was just
                // copied.
                listBoxMenu.Focus();
            }
        }

        private void UnlockAndCloseTicket(object sender, HotkeyEventArgs e)
        {
            // The returned task is not awaited, so the hotkey handler returns at once and the
            // action finishes on its own.
            mMenuActions.UnlockAndCloseTicketAsync();
        }

        private void WorkOnCurrentTicket(object sender, HotkeyEventArgs e)
        {
            mMenuActions.WorkOnCurrentTicketAsync();
        }

        private void EnterPinOpenServices(object sender, HotkeyEventArgs e)
        {
            mMenuActions.EnterPinOpenServicesAsync();
        }


        /// <summary>
        /// Handles clipboard change notifications before passing every message, including these, on
        /// to the base window procedure.
        /// </summary>
        protected override void WndProc(ref Message message)
        {
            if (message.Msg == NativeMethods.WM_CLIPBOARDUPDATE)
            {
                // Use the filename (process name) to determine what type of clipboard data it should be.
                uint processId;
                // The clipboard owner window is mapped to its process id and then to a process
                // name, which is stored for MenuActions and used by OnClipboardUpdate to choose
                // the entry type.
                IntPtr winId = NativeMethods.GetClipboardOwner();
                NativeMethods.GetWindowThreadProcessId(winId, out processId);
                Process process = Process.GetProcessById((int)processId);
                mMenuActions.mClipboardOwnerProcessName = process.ProcessName;

                // Copies from that process are not recorded; after a short delay the newest
                // history entry is put back on the clipboard instead.
                if (process.ProcessName.Equals("AutoHotkey"))
                {
                    // This is not desirable, this program is where the problem is that prevents the keyboard hook from working after typing text.
                    DelayedRestoreKeyboardAsync();
                }
                else if (!process.ProcessName.Equals("AgentMultitool"))
                {
                    // Changes made by this program, such as trimming or restoring text, are
                    // ignored here so writing to the clipboard cannot add an entry or start a
                    // loop.
                    OnClipboardUpdate(null);
                }
            }
            base.WndProc(ref message);
        }

        /// <summary>
        /// Async method to perform paste keyboard restore.
        /// This ought to fix the issue wherein the GUID, Email Address and Password were pasted in succession without
        /// the Notification Email Id.
        /// </summary>
        private async void DelayedRestoreKeyboardAsync()
        {
            await Task.Delay(200);
            if (mPastClipboards.Count > 0)
            {
                Clipboard.SetText(mPastClipboards.First<MyListBoxItem>().Content);
            }
        }

        /// <summary>
        /// Reads clipboard text, cleans it according to the settings and adds it to the front of
        /// the history unless it matches the current newest entry. Non-text and blank content is
        /// logged and skipped. Called from WndProc for other processes' copies, from the
        /// constructor, and after the history is cleared. The EventArgs parameter is not read.
        /// </summary>
        private void OnClipboardUpdate(EventArgs e)
        {
            if (Clipboard.ContainsText())
            {
                string clipboardText = Clipboard.GetText(TextDataFormat.UnicodeText);
                if (String.IsNullOrWhiteSpace(clipboardText))
                {
                    Program.Logger.Debug("Copied a blank or whitespace only string.");
                    return;
                }

                string textToRemove = "############# PROFILE INFO ############";
                // Marker blocks are removed only when the setting is on and the text also contains
                // "Pin: ", so the same banner without that label is kept.
                if (Properties.Settings.Default.RemoveProfileAndUnauthedReminder && clipboardText.Contains(textToRemove) && clipboardText.Contains("Pin: "))
                {
                    clipboardText = clipboardText.Replace(textToRemove, "");
                }

                // The second marker spans three lines joined by Environment.NewLine, so it matches
                // only with the same line endings, for example CRLF on Windows.
                textToRemove = "######################################" + Environment.NewLine + 
                               "############# UNAUTHED!!! ############" + Environment.NewLine +
                               "######################################";
                if (Properties.Settings.Default.RemoveProfileAndUnauthedReminder && clipboardText.Contains(textToRemove) && clipboardText.Contains("Pin: "))
                {
                    clipboardText = clipboardText.Replace(textToRemove, "");
                }

                // Trimming rewrites the clipboard itself, so a later plain paste also gets the
                // trimmed text; that write is ignored by WndProc.
                if (Properties.Settings.Default.TrimClipboardItem && !clipboardText.Trim().Equals(clipboardText))
                {
                    // Update the clipboard with the trimmed version.
                    clipboardText = clipboardText.Trim();
                    Clipboard.SetText(clipboardText);
                    Program.Logger.Debug("Updated clipboard with trimmed version.");
                }

                // Duplicates are checked only against the newest entry: copying A, then B, then A
                // again stores three entries, while copying A twice in a row stores one.
                if (mPastClipboards.Count == 0 || !mPastClipboards.First<MyListBoxItem>().Content.Equals(clipboardText))
                {
                    // An owner that resolves to the process named Idle marks the entry as a
                    // Password; every other source starts as Undetermined.
                    if (mMenuActions.mClipboardOwnerProcessName == "Idle")
                    {
                        mPastClipboards.Insert(0, new MyListBoxItem(clipboardText, ListBoxItemTypes.Password));
                    } else
                    {
                        mPastClipboards.Insert(0, new MyListBoxItem(clipboardText, ListBoxItemTypes.Undetermined));
                    }

                    // The check runs after the insert, so once the limit is reached each new entry
                    // evicts the oldest and the history settles one below the setting, for example
                    // 9 entries when MaxItemsInMemory is 10.
                    if (mPastClipboards.Count >= Properties.Settings.Default.MaxItemsInMemory)
                    {
                        mPastClipboards.RemoveAt(mPastClipboards.Count - 1);
                    }

                    if (Visible)
                    {
                        // Clearing and resetting DataSource forces the list to show the new items;
                        // when hidden, the rebinding in VisibleChanged does the same.
                        listBoxPastes.DataSource = null;
                        listBoxPastes.DataSource = mPastClipboards;
                    }
                }
            }
            else
            {
                Program.Logger.Debug("Non-text item in the clipboard.");
            }
        }

        /// <summary>
        /// Enter pastes the selection, Escape hides the popup and Right opens the action menu with
        /// focus. Right and Left are marked handled so the list does not act on them itself.
        /// </summary>
        private void listBoxPastes_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                pasteCurrentListBoxSelection();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                Hide();
            }
            else if (e.KeyCode == Keys.Right)
            {
                showHideListBoxMenu(true);
                listBoxMenu.Focus();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Left)
            {
                Program.Logger.Debug("Left key pressed in listBoxPastes, no action taken.");
                e.Handled = true;
            }
        }

        private void listBoxPastes_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            pasteCurrentListBoxSelection();
        }

        /// <summary>
        /// Puts the selected entry on the clipboard, hides the popup and sends Ctrl+V, then moves
        /// that entry to the front of the history. The clipboard write comes from this process, so
        /// it is not recorded again; the Move reorders the entry instead of duplicating it, and the
        /// change event then selects row 0.
        /// </summary>
        private void pasteCurrentListBoxSelection()
        {
            // With an empty history the popup hides first, so the warning box does not open behind
            // a topmost window that is about to close.
            if (mPastClipboards.Count == 0)
            {
                Hide();
                MessageBox.Show("There's nothing to paste.", "Empty Clipboard", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            } else
            {
                Clipboard.SetText(mPastClipboards[listBoxPastes.SelectedIndex].Content);
                Hide();
                // Send queues the keystroke without waiting, unlike the SendWait used for copying.
                SendKeys.Send("^v");
                mPastClipboards.Move(listBoxPastes.SelectedIndex, 0);
            }
        }

        /// <summary>
        /// While the menu is open, moving through the history swaps the menu to the list for the
        /// selected entry's type; while it is hidden, showHideListBoxMenu loads the list when it
        /// opens.
        /// </summary>
        private void listBoxPastes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxMenu.Visible && listBoxPastes.SelectedItem != null)
            {
                // Must set datasource to null first to avoid 
                // System.InvalidOperationException
                // Items collection cannot be modified when the DataSource property is set.
                listBoxMenu.DataSource = null;

                // Force a refresh of menu options
                listBoxMenu.DataSource = mMenuLists[(int)((MyListBoxItem)listBoxPastes.SelectedItem).Type];
            }
        }

        /// <summary>
        /// Enter runs the action picked in the menu for the entry selected in the history, then
        /// hides the popup. Each branch maps a menu index to the string at the same position in
        /// mMenuLists, so reordering a list requires changing its branch as well. Escape hides the
        /// popup; Left returns focus to the history list and Right is consumed.
        /// </summary>
        private void listBoxMenu_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Default behavior below, hide and restore keyboard, there are needed exceptions.
                bool restoreKeyboard = true;

                // The entry is read from the history by the history list's selected index, not
                // from the menu's bound item.
                MyListBoxItem currentMenuItem = mPastClipboards[listBoxPastes.SelectedIndex];                
                if (currentMenuItem.Type == ListBoxItemTypes.Undetermined)
                {
                    if (listBoxMenu.SelectedIndex == 0)
                    {
                        // "Search Google"
                        mMenuActions.SearchGoogle(currentMenuItem.Content);                        
                    }
                    else if (listBoxMenu.SelectedIndex == 1)
                    {
                        // "Paste as Lowercase" 
                        mMenuActions.PasteAsLowerCase(currentMenuItem.Content);
                    }
                }
                else if (currentMenuItem.Type == ListBoxItemTypes.IPAddress)
                {
                    if (listBoxMenu.SelectedIndex == 0)
                    {
                        // "nslookup & whoisip",
                        mMenuActions.NslookupAndWhoisip(currentMenuItem.Content);
                    }
                    else if (listBoxMenu.SelectedIndex == 1)
                    {
                        // "ipinfo.io" 
                        mMenuActions.IpInfo(currentMenuItem.Content);
                    }
                }
                else if (currentMenuItem.Type == ListBoxItemTypes.URL)
                {
                    if (listBoxMenu.SelectedIndex == 0)
                    {
                        // Open URL 
                        mMenuActions.OpenURLOnPrimaryDisplay(currentMenuItem.Content);
                    }
                    else if (listBoxMenu.SelectedIndex == 1)
                    {
                        // Check SSL Shopper On Domain 
                        mMenuActions.CheckSSLShopper(currentMenuItem.Content, true);
                    }
                    else if (listBoxMenu.SelectedIndex == 2)
                    {
                        // Check DNS Trails On Domain 
                        mMenuActions.CheckDNSTrails(currentMenuItem.Content, true);
                    }
                    else if (listBoxMenu.SelectedIndex == 3)
                    {
                        // Extract & Paste Domain With Enter
                        mMenuActions.ExtractAndPasteDomain(currentMenuItem.Content, true);
                    }
                    else if (listBoxMenu.SelectedIndex == 4)
                    {
                        // Extract & Paste Domain
                        mMenuActions.ExtractAndPasteDomain(currentMenuItem.Content, false);
                    }
                    else if (listBoxMenu.SelectedIndex == 5)
                    {
                        // Dig Any On Domain
                        mMenuActions.DigAnyFromURL(currentMenuItem.Content);
                    }
                }
                else if (currentMenuItem.Type == ListBoxItemTypes.DomainName)
                {
                    if (listBoxMenu.SelectedIndex == 0)
                    {
                        // Dig Any 
                        mMenuActions.DigAny(currentMenuItem.Content);
                    }
                    else if (listBoxMenu.SelectedIndex == 1)
                    {
                        // Check SSL Shopper 
                        mMenuActions.CheckSSLShopper(currentMenuItem.Content, false);
                    }
                    else if (listBoxMenu.SelectedIndex == 2)
                    {
                        // Check DNS Trails 
                        mMenuActions.CheckDNSTrails(currentMenuItem.Content, false);
                    }
                    else if (listBoxMenu.SelectedIndex == 3)
                    {
                        // Command Line Whois 
                        mMenuActions.CommandLineWhois(currentMenuItem.Content);
                    }
                    else if (listBoxMenu.SelectedIndex == 4)
                    {
                        // Wild West Domains Whois 
                        mMenuActions.WildWestDomainsWhois(currentMenuItem.Content);
                    }
                    else if (listBoxMenu.SelectedIndex == 5)
                    {
                        // Open in Browser
                        mMenuActions.OpenURLOnPrimaryDisplay(currentMenuItem.Content);
                    }
                }
                else if (currentMenuItem.Type == ListBoxItemTypes.EmailAddress)
                {
                    if (listBoxMenu.SelectedIndex == 0)
                    {
                        // "Send Test Email"
                        mMenuActions.SendTestEmail(currentMenuItem.Content);
                    }
                    else if (listBoxMenu.SelectedIndex == 1)
                    {
                        // " Open Webmail & Login" 
                        mMenuActions.OpenWebmailAndLogin(
                            currentMenuItem.Content, 
                            SearchAdjacentPastesType(ListBoxItemTypes.Password)
                        );
                    }
                }
                else if (currentMenuItem.Type == ListBoxItemTypes.GridDatabaseNameOrUser)
                {
                    if (listBoxMenu.SelectedIndex == 0)
                    {
                        // "Open phpMyAdmin & Login",
                        mMenuActions.OpenPhpMyAdminAndLogin(
                            currentMenuItem.Content,
                            SearchAdjacentPastesType(ListBoxItemTypes.Password)
                        );
                    }
                    else if (listBoxMenu.SelectedIndex == 1)
                    {
                        //"Paste MySQL Connect Command" 
                        mMenuActions.PasteMySQLConnectCommand(
                            currentMenuItem.Content,
                            SearchAdjacentPastesType(ListBoxItemTypes.Password)
                        );
                        // Actions marked this way skip the delayed restore, which would otherwise
                        // put the newest history entry back on the clipboard 200 ms after the
                        // action.
                        restoreKeyboard = false;
                    }
                }
                else if (currentMenuItem.Type == ListBoxItemTypes.Password)
                {
                    if (listBoxMenu.SelectedIndex == 0)
                    {
                        // Open Webmail & Login
                        mMenuActions.OpenWebmailAndLogin(
                            SearchAdjacentPastesType(ListBoxItemTypes.EmailAddress),
                            currentMenuItem.Content                            
                        );
                    }
                    else if (listBoxMenu.SelectedIndex == 1)
                    {
                        // Open phpMyAdmin & Login
                        mMenuActions.OpenPhpMyAdminAndLogin(
                            SearchAdjacentPastesType(ListBoxItemTypes.GridDatabaseNameOrUser),
                            currentMenuItem.Content
                        );
                    }
                    else if (listBoxMenu.SelectedIndex == 2)
                    {
                        // Paste MySQL Connect Command
                        mMenuActions.PasteMySQLConnectCommand(
                            SearchAdjacentPastesType(ListBoxItemTypes.GridDatabaseNameOrUser),
                            currentMenuItem.Content
                        );
                        restoreKeyboard = false;
                    }
                }
                else if (currentMenuItem.Type == ListBoxItemTypes.PhoneNumber)
                {
                    if (listBoxMenu.SelectedIndex == 0)
                    {
                        // "Copy With Prefix"
                        mMenuActions.CopyNumberWithPrefix(currentMenuItem.Content, false);
                        restoreKeyboard = false;
                    }
                    else if (listBoxMenu.SelectedIndex == 1)
                    {
                        // "Copy With International Prefix" 
                        mMenuActions.CopyNumberWithPrefix(currentMenuItem.Content, true);
                        restoreKeyboard = false;
                    }
                }
               
                // Hiding happens after the action has been started, so actions that send keys or
                // paste run before the popup is gone.
                Hide();
                if (restoreKeyboard)
                {
                    DelayedRestoreKeyboardAsync();
                }
            }
            else if (e.KeyCode == Keys.Escape)
            {
                Hide();
            }
            else if (e.KeyCode == Keys.Right)
            {
                Program.Logger.Debug("Right key pressed in listBoxMenu, no action taken.");
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Left)
            {
                listBoxPastes.Focus();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Looks for an entry of the given type near the selected one, checking offsets -1, -2, +1
        /// and +2 in that order and returning the first match. Because index 0 is newest, negative
        /// offsets are entries copied later. For example, with row 3 selected, rows 2, 1, 4 and 5
        /// are checked. If none match, the empty string is returned.
        /// </summary>
        private string SearchAdjacentPastesType(ListBoxItemTypes listBoxItemTypeToSearch)
        {
            string retval = String.Empty;

            if (listBoxPastes.SelectedIndex > 0 && 
                mPastClipboards[listBoxPastes.SelectedIndex - 1].Type == listBoxItemTypeToSearch
            )
            {
                retval = mPastClipboards[listBoxPastes.SelectedIndex - 1].Content;
            } 
            else if (
                listBoxPastes.SelectedIndex > 1 && 
                mPastClipboards[listBoxPastes.SelectedIndex - 2].Type == listBoxItemTypeToSearch
            )
            {
                retval = mPastClipboards[listBoxPastes.SelectedIndex - 2].Content;
            } 
            else if (
                mPastClipboards.Count > listBoxPastes.SelectedIndex + 1 && 
                mPastClipboards[listBoxPastes.SelectedIndex + 1].Type == listBoxItemTypeToSearch
            )
            {
                retval = mPastClipboards[listBoxPastes.SelectedIndex + 1].Content;
            } 
            else if (
                mPastClipboards.Count > listBoxPastes.SelectedIndex + 2 && 
                mPastClipboards[listBoxPastes.SelectedIndex + 2].Type == listBoxItemTypeToSearch
            )
            {
                retval = mPastClipboards[listBoxPastes.SelectedIndex + 2].Content;
            }

            return retval;
        }

        /// <summary>
        /// Runs on both show and hide but acts only when the form becomes visible: it centers the
        /// form, focuses and rebinds the history, resets the menu selection unless the setting
        /// keeps it, hides the menu and clamps the position to the screen.
        /// </summary>
        private void FormSpecialPaste_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // Position window in center of the active Window
                NativeMethods.RECT appBounds;
                // Centers on the current foreground window, which is still the user's window at
                // this point. Example: a window from x 100 to 1100 and a form 803 wide give Left =
                // 100 + (1000 - 803) / 2 = 198, with integer division.
                NativeMethods.GetWindowRect(NativeMethods.GetForegroundWindow(), out appBounds);
                Left = appBounds.Left + ((appBounds.Right - appBounds.Left) - Width) / 2;
                Top = appBounds.Top + ((appBounds.Bottom - appBounds.Top) - Height) / 2;

                Activate();
                listBoxPastes.Select();

                // Rebinding here makes sure entries added while hidden are shown, because
                // OnClipboardUpdate rebinds only while visible.
                listBoxPastes.DataSource = null;
                listBoxPastes.DataSource = mPastClipboards;

                if (!Properties.Settings.Default.RememberLastMenuAction)
                {
                    if (listBoxMenu.Items.Count > 0)
                    {
                        listBoxMenu.SelectedIndex = 0;
                    }
                }

                // The popup always opens with only the history list shown; Right or the copy
                // hotkey opens the menu.
                showHideListBoxMenu(false);
                ensureFormIsOnScreen();
            }
        }

        /// <summary>
        /// Shows or hides the action menu and changes the form width by the menu width; calls that
        /// would not change the state do nothing. The paste list is narrowed before the form is
        /// widened by the same amount, so with its left and right anchors the list keeps its width
        /// while the right-anchored menu fills the new strip. Hiding reverses both steps.
        /// </summary>
        private void showHideListBoxMenu(bool isShowing)
        {
            if (isShowing)
            {
                if (!listBoxMenu.Visible)
                {
                    listBoxMenu.Show();
                    listBoxPastes.Width -= listBoxMenu.Width;
                    Width += listBoxMenu.Width;
                    
                    // Must set datasource to null first to avoid 
                    // System.InvalidOperationException
                    // Items collection cannot be modified when the DataSource property is set.
                    listBoxMenu.DataSource = null;

                    // Force a refresh of menu options
                    if (listBoxPastes.SelectedItem != null)
                    {
                        // Left unbound when nothing is selected, so the menu opens empty.
                        listBoxMenu.DataSource = mMenuLists[(int)((MyListBoxItem)listBoxPastes.SelectedItem).Type];
                    }
                    // Widening can push the right edge off the screen, so the position is clamped
                    // again.
                    ensureFormIsOnScreen();
                }
            }
            else if (listBoxMenu.Visible)
            {
                listBoxMenu.Hide();
                listBoxPastes.Width += listBoxMenu.Width;
                Width -= listBoxMenu.Width;
            }
        }

        /// <summary>
        /// Clamps the form to the screen that holds most of it. On the primary screen the right
        /// edge is kept within the screen width. On any other screen the form is moved so its right
        /// edge sits at x = 0. The top is then kept between 0 and the screen height minus the form
        /// height.
        /// </summary>
        private void ensureFormIsOnScreen()
        {
            System.Windows.Forms.Screen screen = Screen.FromControl(this);

            // Make sure window is on screen
            if (screen.Primary)
            {
                // Uses screen width and height, not the screen's own origin, so the limits assume
                // a screen that starts at 0, 0.
                if (Left + this.Width > screen.Bounds.Width)
                {
                    Left = screen.Bounds.Width - this.Width;
                }
            }
            else
            {
                if (Left + this.Width > 0)
                {
                    Left = -this.Width;
                }
            }
            if (Top + this.Height > screen.Bounds.Height)
            {
                Top = screen.Bounds.Height - this.Height;
            }
            if (Top < 0)
            {
                Top = 0;
            }

            // On a non-primary screen the top is lowered to half the height difference between the
            // primary screen and AllScreens[1]. Example: 1080 and 900 pixel screens give a minimum
            // Top of (1080 - 900) / 2 = 90.
            if (System.Windows.Forms.Screen.AllScreens.Count() > 1 && !screen.Primary)
            {
                // If on second screen, and it's shorter than the primary screen, move down to avoid block of desktop shortcuts.
                if (Top < (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - System.Windows.Forms.Screen.AllScreens[1].Bounds.Height) / 2)
                {
                    Top = (System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height - System.Windows.Forms.Screen.AllScreens[1].Bounds.Height) / 2;
                }
            }
        }

        /// <summary>
        /// Any change to the history (insert, move, remove or clear) selects the first row, so the
        /// newest entry is preselected when the popup opens.
        /// </summary>
        private void mPastClipboards_Changed(object sender, NotifyCollectionChangedEventArgs args)
        {
            if (listBoxPastes.Items.Count > 0)
            {
                listBoxPastes.SelectedIndex = 0;
            }
        }
        #endregion FormSpecialPaste Logic & Other Events

        #region System Tray Events

        /// <summary>
        /// Ends the message loop for the whole application, not just this form.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void settingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (mFormSettings == null || mFormSettings.IsDisposed)
            {
                mFormSettings = new FormSettings();
            }
            mFormSettings.Show();
        }

        private void clearClipboardHistoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // After clearing, the current clipboard text is added again, so the history starts
            // with one entry rather than none.
            mPastClipboards.Clear();
            OnClipboardUpdate(null);
        }
        #endregion System Tray Events

        /// <summary>
        /// Hide the form when it loses focus.
        /// </summary>
        private void FormSpecialPaste_Deactivate(object sender, EventArgs e)
        {
            Hide();
        }
    }
}
