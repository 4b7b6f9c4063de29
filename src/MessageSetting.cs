/// <summary>
/// Holds a named message setting with a kind and an enabled flag; GetDisplayMessageKey appends
/// "-display message" to a message's text.
/// </summary>
internal class MessageSetting
{
    internal string Name;
    internal _g1072 Kind;
    internal bool IsEnabled;
    internal MessageSetting(string name, _g1072 kind, bool isEnabled)
    {
        Name = name;
        Kind = kind;
        IsEnabled = isEnabled;
    }
    internal static string GetDisplayMessageKey(_g1077 message)
    {
        return message.ToString() + "-display message";
    }
}
