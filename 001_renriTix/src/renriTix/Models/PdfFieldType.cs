/*
 * Classifies PDF form fields; NotSupported is 0, the default value.
 */
namespace renriTix.Models
{
    public enum PdfFieldType
    {
        NotSupported,
        Text,
        CheckBox
    }
}
