/*
 * Editor image formats; Jpeg, with value 0, is the default.
 */
namespace renriTix.Tools
{
    public enum EditorImageFormats
    {
        Jpeg,
        Png
    }
}
