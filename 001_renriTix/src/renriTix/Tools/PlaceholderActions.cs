/*
 * Document actions: open, create from images, copy, protect, unprotect, edit, compress, extract
 * images.
 */
namespace renriTix.Tools
{
    public enum PlaceholderActions
    {
        OpenDocuments,
        CreateFromImages,
        CreateDocumentCopy,
        ProtectDocument,
        UnprotectDocument,
        EditDocument,
        CompressDocument,
        ExtractImages
    }
}
