// Stand-in for I2 Localization: a LocalizedString keeps its text as it is; the host sets
// CurrentLanguage.
namespace I2.Loc;

public class LocalizedString
{
    string text;

    public static implicit operator LocalizedString(string _text) { return new LocalizedString { text = _text }; }

    public static implicit operator string(LocalizedString _localized) { return _localized.text; }
}

public static class LocalizationManager
{
    public static string CurrentLanguage { get; set; }
}
