/*
 * Feedback kinds for PDF results; DefaultProgram, with value 0, is the default.
 */
namespace renriTix.Tools
{
    public enum FeedbackTypes
    {
        DefaultProgram,
        PdfSaved,
        PdfImagesSaved,
        PdfProtected,
        PdfUnprotected,
        PdfCreated,
        PdfCouldNotBeOpened
    }
}
