/*
 * Page selection for printing: All pages, or a Range.
 */
namespace renriTix.Tools
{
    public enum PrintDocumentPageRange
    {
        All,
        Range
    }
}
