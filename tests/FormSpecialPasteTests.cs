using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AgentMultitool.Tests
{
    public class FormSpecialPasteTests
    {
        [Fact]
        public void CopiedTextComesFirstTrimmedAndWithoutProfileBanner()
        {
            App.Copy("  ############# PROFILE INFO ############\nName: Jo\nPin: 1234\n", "Name: Jo\nPin: 1234");

            App.PressKeys("ctrl+shift+v");
            Assert.True(App.OnUi(() => App.Form.Visible));
            Assert.Equal("Name: Jo\nPin: 1234", App.History[0].Content);
            Assert.Equal(App.History[0], App.OnUi(() => App.Field<ListBox>("listBoxPastes").Items[0]));
            App.PressKeys("Escape");
            Assert.False(App.OnUi(() => App.Form.Visible));
        }

        [Fact]
        public void EnterOnSecondItemPutsItOnClipboardAndMovesItToTop()
        {
            App.Copy("alpha");
            App.Copy("beta");

            App.PressKeys("ctrl+shift+v", "Down", "Return");
            Assert.Equal("alpha", App.ClipboardText);
            Assert.Equal(new[] { "alpha", "beta" }, App.History.Take(2).Select(item => item.Content));
        }

        [Fact]
        public void SettingsSaveChangesWhatCaptureDoes()
        {
            try
            {
                SaveTrimSetting(false);
                App.Copy("  padded  ", "  padded  ");
                Assert.Equal("  padded  ", App.History[0].Content);
            }
            finally
            {
                SaveTrimSetting(true);
            }
        }

        private static void SaveTrimSetting(bool trim)
        {
            App.OnUi(() =>
            {
                App.Field<ToolStripMenuItem>("settingsToolStripMenuItem").PerformClick();
                Form settings = Application.OpenForms.OfType<FormSettings>().Single();
                ((CheckBox)settings.Controls["checkBoxTrimClipboardItem"]).Checked = trim;
                ((Button)settings.Controls["buttonSave"]).PerformClick();
            });
        }

        [Fact]
        public void UndeterminedItemFindsItsTypeFromItsText()
        {
            var expected = new (string, ListBoxItemTypes)[]
            {
                ("192.168.10.250", ListBoxItemTypes.IPAddress),
                ("https://example.com/a?b=c", ListBoxItemTypes.URL),
                ("jo.smith@example.co.uk", ListBoxItemTypes.EmailAddress),
                ("db12345", ListBoxItemTypes.GridDatabaseNameOrUser),
                ("db12345_wp", ListBoxItemTypes.GridDatabaseNameOrUser),
                ("+1 (555) 123-4567", ListBoxItemTypes.PhoneNumber),
                (" www.example.com ", ListBoxItemTypes.DomainName),
                ("256.1.1.1", ListBoxItemTypes.Undetermined),
                ("555-1234", ListBoxItemTypes.Undetermined),
                ("ftp://example.com", ListBoxItemTypes.Undetermined),
                ("example.c0m", ListBoxItemTypes.Undetermined),
                ("some words", ListBoxItemTypes.Undetermined),
            };
            foreach (var (text, type) in expected)
            {
                Assert.Equal((text, type), (text, new MyListBoxItem(text, ListBoxItemTypes.Undetermined).Type));
            }
            Assert.Equal(ListBoxItemTypes.Password, new MyListBoxItem("example.com", ListBoxItemTypes.Password).Type);
        }
    }
}
