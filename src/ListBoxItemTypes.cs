namespace AgentMultitool
{
    /// <summary>
    /// The kinds of copied text; FormSpecialPaste keeps a list box menu for each, in this order.
    /// </summary>
    public enum ListBoxItemTypes
    {
        Undetermined,
        IPAddress,
        URL,
        DomainName,
        EmailAddress,
        GridDatabaseNameOrUser,
        Password,
        PhoneNumber
    }
}
