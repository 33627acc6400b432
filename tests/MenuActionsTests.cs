using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace AgentMultitool.Tests
{
    public class MenuActionsTests
    {
        private static MenuActions Actions
        {
            get { return App.Field<MenuActions>("mMenuActions"); }
        }

        [Fact]
        public void UrlMenuEntryOpensItsUrlWithTheDomain()
        {
            File.WriteAllText(App.OpenedUrls, "");
            App.Copy("https://www.example.com/page?x=1");

            // "Check SSL Shopper On Domain"
            App.PressKeys("ctrl+shift+v", "Right", "Down", "Return");
            App.WaitFor(() => File.ReadAllText(App.OpenedUrls) != "");
            Assert.Equal("https://www.sslshopper.com/ssl-checker.html#hostname=www.example.com\n", File.ReadAllText(App.OpenedUrls));
        }

        [Fact]
        public void MySQLConnectCommandTakesGridUserNextToCopiedPassword()
        {
            // The clipboard's owner is a process named Idle when a password is copied.
            string idle = Path.Combine(Path.GetTempPath(), "Idle");
            if (!File.Exists(idle))
            {
                File.Copy("/usr/bin/xsel", idle);
            }
            App.Copy("db12345_wp");
            App.Copy("pa$$'word", null, idle);
            Assert.Equal(ListBoxItemTypes.Password, App.History[0].Type);

            // "Paste MySQL Connect Command"
            App.PressKeys("ctrl+shift+v", "Right", "Down", "Down", "Return");
            Assert.Equal("mysql -h internal-db.s12345.gridserver.com -u db12345_wp -p'pa$$'\\''word'", App.ClipboardText);
        }

        [Fact]
        public void CopyNumberWithPrefixCopiesDigitsWithPrefix()
        {
            App.OnUi(() => Actions.CopyNumberWithPrefix("(555) 123-4567", false));
            Assert.Equal("15551234567", App.ClipboardText);
            App.OnUi(() => Actions.CopyNumberWithPrefix("(555) 123-4567", true));
            Assert.Equal("0115551234567", App.ClipboardText);
        }

        [Fact]
        public void WebmailLoginWithoutPasswordNextToEmailOpensNothing()
        {
            File.WriteAllText(App.OpenedUrls, "");
            App.OnUi(() => Actions.OpenWebmailAndLogin("jo@example.com", String.Empty));

            Assert.Equal("", File.ReadAllText(App.OpenedUrls));
            Assert.Contains("password", App.Field<NotifyIcon>("notifyIconMain").BalloonTipText);
        }

        [Fact]
        public void EnterPinTypesPinFromClipboardOrSaysThereIsNone()
        {
            Form ticketPage = App.OnUi(() =>
            {
                Form page = new Form();
                page.Controls.Add(new TextBox());
                page.Show();
                page.Activate();
                page.Controls[0].Focus();
                return page;
            });
            // Focused as the browser window is when the hotkey is pressed.
            App.OnUi(() => Process.Start("xdotool", "windowfocus --sync " + ticketPage.Handle)).WaitForExit();
            try
            {
                App.Copy("Name: Jo\nPin: 4321\n");
                App.OnUi(() => Actions.EnterPinOpenServicesAsync());
                App.WaitFor(() => App.OnUi(() => ticketPage.Controls[0].Text) == "4321Services", 8000);
                Assert.Equal("4321Services", App.OnUi(() => ticketPage.Controls[0].Text));

                App.Copy("Name: Jo");
                App.OnUi(() =>
                {
                    ticketPage.Controls[0].Text = "";
                    App.Field<NotifyIcon>("notifyIconMain").BalloonTipText = "";
                    Actions.EnterPinOpenServicesAsync();
                });
                Assert.Contains("Pin", App.Field<NotifyIcon>("notifyIconMain").BalloonTipText);
                Assert.Equal("", App.OnUi(() => ticketPage.Controls[0].Text));
            }
            finally
            {
                App.OnUi(() => ticketPage.Close());
                // Window 1 is PointerRoot: with no window manager here, the keyboard follows the pointer again.
                Process.Start("xdotool", "windowfocus 1").WaitForExit();
            }
        }
    }
}
