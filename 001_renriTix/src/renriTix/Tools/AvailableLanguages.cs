/*
 * Selectable languages; English, with value 0, is the default.
 */
namespace renriTix.Tools
{
    public enum AvailableLanguages
    {
        English,
        Deutsch,
        Español
    }
}
