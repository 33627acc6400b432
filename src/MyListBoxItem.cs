using System.Linq;
using System.Text.RegularExpressions;

namespace AgentMultitool
{
    /// <summary>
    /// One clipboard history entry: the copied text and the kind of text it is.
    /// </summary>
    public class MyListBoxItem
    {
        public string Content { get; }
        public ListBoxItemTypes Type { get; }

        public MyListBoxItem(string content, ListBoxItemTypes type)
        {
            Content = content;
            Type = (type == ListBoxItemTypes.Undetermined) ? DetermineType(content.Trim()) : type;
        }

        /// <summary>
        /// The type that an undetermined item's text is, checked in this order.
        /// </summary>
        private static ListBoxItemTypes DetermineType(string text)
        {
            if (Regex.IsMatch(text, @"^((25[0-5]|2[0-4]\d|1?\d?\d)\.){3}(25[0-5]|2[0-4]\d|1?\d?\d)$"))
            {
                return ListBoxItemTypes.IPAddress;
            }
            if (Regex.IsMatch(text, @"^https?://\S+$", RegexOptions.IgnoreCase))
            {
                return ListBoxItemTypes.URL;
            }
            if (Regex.IsMatch(text, @"^[^@\s]+@([A-Za-z0-9-]+\.)+[A-Za-z]+$"))
            {
                return ListBoxItemTypes.EmailAddress;
            }
            if (Regex.IsMatch(text, @"^db\d+(_\w+)?$"))
            {
                return ListBoxItemTypes.GridDatabaseNameOrUser;
            }
            int digits = text.Count(char.IsDigit);
            if (Regex.IsMatch(text, @"^\+?[\d\s\-.()]+$") && digits >= 10 && digits <= 15)
            {
                return ListBoxItemTypes.PhoneNumber;
            }
            if (Regex.IsMatch(text, @"^([A-Za-z0-9-]+\.)+[A-Za-z]+$"))
            {
                return ListBoxItemTypes.DomainName;
            }
            return ListBoxItemTypes.Undetermined;
        }

        /// <summary>
        /// The text that the list box draws.
        /// </summary>
        public override string ToString()
        {
            return Content;
        }
    }
}
