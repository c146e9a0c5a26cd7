namespace renriTix.Resources {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    internal class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("renriTix.Resources.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ActionsTabGroupName {
            get {
                return ResourceManager.GetString("ActionsTabGroupName", resourceCulture);
            }
        }
        
        internal static string AddBlankTabActionName {
            get {
                return ResourceManager.GetString("AddBlankTabActionName", resourceCulture);
            }
        }
        
        internal static string AddImageTabActionName {
            get {
                return ResourceManager.GetString("AddImageTabActionName", resourceCulture);
            }
        }
        
        internal static string AddOpenedPdfTabActionName {
            get {
                return ResourceManager.GetString("AddOpenedPdfTabActionName", resourceCulture);
            }
        }
        
        internal static string AddOtherPdfTabActionName {
            get {
                return ResourceManager.GetString("AddOtherPdfTabActionName", resourceCulture);
            }
        }
        
        internal static string AddTabGroupName {
            get {
                return ResourceManager.GetString("AddTabGroupName", resourceCulture);
            }
        }
        
        internal static string AutoUpdatesName {
            get {
                return ResourceManager.GetString("AutoUpdatesName", resourceCulture);
            }
        }
        
        internal static string AutoUpdatesUpdateFailed {
            get {
                return ResourceManager.GetString("AutoUpdatesUpdateFailed", resourceCulture);
            }
        }
        
        internal static string AutoUpdatesUpdateFound {
            get {
                return ResourceManager.GetString("AutoUpdatesUpdateFound", resourceCulture);
            }
        }
        
        internal static string CancelTabActionName {
            get {
                return ResourceManager.GetString("CancelTabActionName", resourceCulture);
            }
        }
        
        internal static string CancelTabGroupName {
            get {
                return ResourceManager.GetString("CancelTabGroupName", resourceCulture);
            }
        }
        
        internal static string ChangesTabGroupName {
            get {
                return ResourceManager.GetString("ChangesTabGroupName", resourceCulture);
            }
        }
        
        internal static string ClosePdfTabActionName {
            get {
                return ResourceManager.GetString("ClosePdfTabActionName", resourceCulture);
            }
        }
        
        internal static string CloseTabGroupName {
            get {
                return ResourceManager.GetString("CloseTabGroupName", resourceCulture);
            }
        }
        
        internal static string CompressionTabGroupName {
            get {
                return ResourceManager.GetString("CompressionTabGroupName", resourceCulture);
            }
        }
        
        internal static string CompressPdfTabActionName {
            get {
                return ResourceManager.GetString("CompressPdfTabActionName", resourceCulture);
            }
        }
        
        internal static string CopyTabGroupName {
            get {
                return ResourceManager.GetString("CopyTabGroupName", resourceCulture);
            }
        }
        
        internal static string CreateCopyTabActionName {
            get {
                return ResourceManager.GetString("CreateCopyTabActionName", resourceCulture);
            }
        }
        
        internal static string CreateFromImagesTabActionName {
            get {
                return ResourceManager.GetString("CreateFromImagesTabActionName", resourceCulture);
            }
        }
        
        internal static string CreateTabGroupName {
            get {
                return ResourceManager.GetString("CreateTabGroupName", resourceCulture);
            }
        }
        
        internal static string DefaultSizeTabActionName {
            get {
                return ResourceManager.GetString("DefaultSizeTabActionName", resourceCulture);
            }
        }
        
        internal static string DeleteAllTabActionName {
            get {
                return ResourceManager.GetString("DeleteAllTabActionName", resourceCulture);
            }
        }
        
        internal static string DialogBlankPageSizeDescription {
            get {
                return ResourceManager.GetString("DialogBlankPageSizeDescription", resourceCulture);
            }
        }
        
        internal static string DialogBlankPageSizeTitle {
            get {
                return ResourceManager.GetString("DialogBlankPageSizeTitle", resourceCulture);
            }
        }
        
        internal static string DialogDocumentCompressionCompressedSize {
            get {
                return ResourceManager.GetString("DialogDocumentCompressionCompressedSize", resourceCulture);
            }
        }
        
        internal static string DialogDocumentCompressionDescription {
            get {
                return ResourceManager.GetString("DialogDocumentCompressionDescription", resourceCulture);
            }
        }
        
        internal static string DialogDocumentCompressionOriginalSize {
            get {
                return ResourceManager.GetString("DialogDocumentCompressionOriginalSize", resourceCulture);
            }
        }
        
        internal static string DialogDocumentNotReadyForEditor {
            get {
                return ResourceManager.GetString("DialogDocumentNotReadyForEditor", resourceCulture);
            }
        }
        
        internal static string DialogDocumentPrintError_RangeSmallerThanMax {
            get {
                return ResourceManager.GetString("DialogDocumentPrintError_RangeSmallerThanMax", resourceCulture);
            }
        }
        
        internal static string DialogDocumentPrintErrorCopiesGreaterThanOne {
            get {
                return ResourceManager.GetString("DialogDocumentPrintErrorCopiesGreaterThanOne", resourceCulture);
            }
        }
        
        internal static string DialogDocumentPrintErrorRangeGreaterThanZero {
            get {
                return ResourceManager.GetString("DialogDocumentPrintErrorRangeGreaterThanZero", resourceCulture);
            }
        }
        
        internal static string DialogDocumentPrintErrorRangeNotPossible {
            get {
                return ResourceManager.GetString("DialogDocumentPrintErrorRangeNotPossible", resourceCulture);
            }
        }
        
        internal static string DialogDocumentPrintFromPage {
            get {
                return ResourceManager.GetString("DialogDocumentPrintFromPage", resourceCulture);
            }
        }
        
        internal static string DialogDocumentPrintToPage {
            get {
                return ResourceManager.GetString("DialogDocumentPrintToPage", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionErrorMasterPasswordNotRepeated {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionErrorMasterPasswordNotRepeated", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionErrorMasterPasswordNotValid {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionErrorMasterPasswordNotValid", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionErrorRepetitionNotTheSame {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionErrorRepetitionNotTheSame", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionErrorUserPasswordNotValid {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionErrorUserPasswordNotValid", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionMasterDescription {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionMasterDescription", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionMasterPassword {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionMasterPassword", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionMasterRepetition {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionMasterRepetition", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionPermitAccessibilityExtractContent {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionPermitAccessibilityExtractContent", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionPermitAnnotations {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionPermitAnnotations", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionPermitAssembleDocument {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionPermitAssembleDocument", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionPermitExtractContent {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionPermitExtractContent", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionPermitFormsFill {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionPermitFormsFill", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionPermitFullQualityPrint {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionPermitFullQualityPrint", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionPermitModifyDocument {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionPermitModifyDocument", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionPermitPrint {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionPermitPrint", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionUserDescription {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionUserDescription", resourceCulture);
            }
        }
        
        internal static string DialogDocumentProtectionUserPassword {
            get {
                return ResourceManager.GetString("DialogDocumentProtectionUserPassword", resourceCulture);
            }
        }
        
        internal static string DialogGeneralSettingsTitle {
            get {
                return ResourceManager.GetString("DialogGeneralSettingsTitle", resourceCulture);
            }
        }
        
        internal static string DialogLoadingPrinters {
            get {
                return ResourceManager.GetString("DialogLoadingPrinters", resourceCulture);
            }
        }
        
        internal static string DialogSavingOptionsNewDocument {
            get {
                return ResourceManager.GetString("DialogSavingOptionsNewDocument", resourceCulture);
            }
        }
        
        internal static string DialogSavingOptionsSameDocument {
            get {
                return ResourceManager.GetString("DialogSavingOptionsSameDocument", resourceCulture);
            }
        }
        
        internal static string DialogSavingOptionsTitle {
            get {
                return ResourceManager.GetString("DialogSavingOptionsTitle", resourceCulture);
            }
        }
        
        internal static string DocumentCompressionNoImagesToBeCompressed {
            get {
                return ResourceManager.GetString("DocumentCompressionNoImagesToBeCompressed", resourceCulture);
            }
        }
        
        internal static string DocumentFieldChangesFlattenMessage {
            get {
                return ResourceManager.GetString("DocumentFieldChangesFlattenMessage", resourceCulture);
            }
        }
        
        internal static string DocumentFieldChangesSaveOrRevertBeforeFlatten {
            get {
                return ResourceManager.GetString("DocumentFieldChangesSaveOrRevertBeforeFlatten", resourceCulture);
            }
        }
        
        internal static string DocumentFieldChangesUnsavedChangesWhenExiting {
            get {
                return ResourceManager.GetString("DocumentFieldChangesUnsavedChangesWhenExiting", resourceCulture);
            }
        }
        
        internal static string DocumentProtectionEncryptionNotSupported {
            get {
                return ResourceManager.GetString("DocumentProtectionEncryptionNotSupported", resourceCulture);
            }
        }
        
        internal static string DocumentProtectionUnprotectPasswordNotValid {
            get {
                return ResourceManager.GetString("DocumentProtectionUnprotectPasswordNotValid", resourceCulture);
            }
        }
        
        internal static string DocumentProtectionUnprotectPasswordRequest {
            get {
                return ResourceManager.GetString("DocumentProtectionUnprotectPasswordRequest", resourceCulture);
            }
        }
        
        internal static string EditInfoTabActionName {
            get {
                return ResourceManager.GetString("EditInfoTabActionName", resourceCulture);
            }
        }
        
        internal static string EditorExitMessage {
            get {
                return ResourceManager.GetString("EditorExitMessage", resourceCulture);
            }
        }
        
        internal static string EditorTabGroupName {
            get {
                return ResourceManager.GetString("EditorTabGroupName", resourceCulture);
            }
        }
        
        internal static string EditTabName {
            get {
                return ResourceManager.GetString("EditTabName", resourceCulture);
            }
        }
        
        internal static string ExtractImagesNoImagesToExtract {
            get {
                return ResourceManager.GetString("ExtractImagesNoImagesToExtract", resourceCulture);
            }
        }
        
        internal static string ExtractImagesTabActionName {
            get {
                return ResourceManager.GetString("ExtractImagesTabActionName", resourceCulture);
            }
        }
        
        internal static string ExtractionTabGroupName {
            get {
                return ResourceManager.GetString("ExtractionTabGroupName", resourceCulture);
            }
        }
        
        internal static string FeedbackDefaultProgram {
            get {
                return ResourceManager.GetString("FeedbackDefaultProgram", resourceCulture);
            }
        }
        
        internal static string FeedbackPdfCouldNotBeOpened {
            get {
                return ResourceManager.GetString("FeedbackPdfCouldNotBeOpened", resourceCulture);
            }
        }
        
        internal static string FeedbackPdfCreated {
            get {
                return ResourceManager.GetString("FeedbackPdfCreated", resourceCulture);
            }
        }
        
        internal static string FeedbackPdfImagesSaved {
            get {
                return ResourceManager.GetString("FeedbackPdfImagesSaved", resourceCulture);
            }
        }
        
        internal static string FeedbackPdfProtected {
            get {
                return ResourceManager.GetString("FeedbackPdfProtected", resourceCulture);
            }
        }
        
        internal static string FeedbackPdfSaved {
            get {
                return ResourceManager.GetString("FeedbackPdfSaved", resourceCulture);
            }
        }
        
        internal static string FeedbackPdfUnprotected {
            get {
                return ResourceManager.GetString("FeedbackPdfUnprotected", resourceCulture);
            }
        }
        
        internal static string FileTabName {
            get {
                return ResourceManager.GetString("FileTabName", resourceCulture);
            }
        }
        
        internal static string FlattenPdfTabActionName {
            get {
                return ResourceManager.GetString("FlattenPdfTabActionName", resourceCulture);
            }
        }
        
        internal static string FullscreenTabGroupName {
            get {
                return ResourceManager.GetString("FullscreenTabGroupName", resourceCulture);
            }
        }
        
        internal static string GeneratedFile {
            get {
                return ResourceManager.GetString("GeneratedFile", resourceCulture);
            }
        }
        
        internal static string InfoTabGroupName {
            get {
                return ResourceManager.GetString("InfoTabGroupName", resourceCulture);
            }
        }
        
        internal static string MatchWidthTabActionName {
            get {
                return ResourceManager.GetString("MatchWidthTabActionName", resourceCulture);
            }
        }
        
        internal static string OpenEditorTabActionName {
            get {
                return ResourceManager.GetString("OpenEditorTabActionName", resourceCulture);
            }
        }
        
        internal static string OpenFullscreenTabActionName {
            get {
                return ResourceManager.GetString("OpenFullscreenTabActionName", resourceCulture);
            }
        }
        
        internal static string OpenPdfFromUrl {
            get {
                return ResourceManager.GetString("OpenPdfFromUrl", resourceCulture);
            }
        }
        
        internal static string OpenPdfTabActionName {
            get {
                return ResourceManager.GetString("OpenPdfTabActionName", resourceCulture);
            }
        }
        
        internal static string OpenProtectedDocumentMessage {
            get {
                return ResourceManager.GetString("OpenProtectedDocumentMessage", resourceCulture);
            }
        }
        
        internal static string OpenTabGroupName {
            get {
                return ResourceManager.GetString("OpenTabGroupName", resourceCulture);
            }
        }
        
        internal static string PdfFieldsTabGroupName {
            get {
                return ResourceManager.GetString("PdfFieldsTabGroupName", resourceCulture);
            }
        }
        
        internal static string PlaceholderCompressDocument {
            get {
                return ResourceManager.GetString("PlaceholderCompressDocument", resourceCulture);
            }
        }
        
        internal static string PlaceholderCopyDocument {
            get {
                return ResourceManager.GetString("PlaceholderCopyDocument", resourceCulture);
            }
        }
        
        internal static string PlaceholderCreateFromImages {
            get {
                return ResourceManager.GetString("PlaceholderCreateFromImages", resourceCulture);
            }
        }
        
        internal static string PlaceholderEditDocument {
            get {
                return ResourceManager.GetString("PlaceholderEditDocument", resourceCulture);
            }
        }
        
        internal static string PlaceholderExtractImages {
            get {
                return ResourceManager.GetString("PlaceholderExtractImages", resourceCulture);
            }
        }
        
        internal static string PlaceholderOpenDocuments {
            get {
                return ResourceManager.GetString("PlaceholderOpenDocuments", resourceCulture);
            }
        }
        
        internal static string PlaceholderProtectDocument {
            get {
                return ResourceManager.GetString("PlaceholderProtectDocument", resourceCulture);
            }
        }
        
        internal static string PlaceholderRemoveProtection {
            get {
                return ResourceManager.GetString("PlaceholderRemoveProtection", resourceCulture);
            }
        }
        
        internal static string PrintPdfTabActionName {
            get {
                return ResourceManager.GetString("PrintPdfTabActionName", resourceCulture);
            }
        }
        
        internal static string ProtectionTabGroupName {
            get {
                return ResourceManager.GetString("ProtectionTabGroupName", resourceCulture);
            }
        }
        
        internal static string ProtectPdfTabActionName {
            get {
                return ResourceManager.GetString("ProtectPdfTabActionName", resourceCulture);
            }
        }
        
        internal static string RedoChangesTabActionName {
            get {
                return ResourceManager.GetString("RedoChangesTabActionName", resourceCulture);
            }
        }
        
        internal static string RevertPdfFieldsTabActionName {
            get {
                return ResourceManager.GetString("RevertPdfFieldsTabActionName", resourceCulture);
            }
        }
        
        internal static string RotateAllLeftTabActionName {
            get {
                return ResourceManager.GetString("RotateAllLeftTabActionName", resourceCulture);
            }
        }
        
        internal static string RotateAllRightTabActionName {
            get {
                return ResourceManager.GetString("RotateAllRightTabActionName", resourceCulture);
            }
        }
        
        internal static string SaveAsJpegTabActionName {
            get {
                return ResourceManager.GetString("SaveAsJpegTabActionName", resourceCulture);
            }
        }
        
        internal static string SaveAsPdfTabActionName {
            get {
                return ResourceManager.GetString("SaveAsPdfTabActionName", resourceCulture);
            }
        }
        
        internal static string SaveAsPngTabActionName {
            get {
                return ResourceManager.GetString("SaveAsPngTabActionName", resourceCulture);
            }
        }
        
        internal static string SavePdfFieldsTabActionName {
            get {
                return ResourceManager.GetString("SavePdfFieldsTabActionName", resourceCulture);
            }
        }
        
        internal static string SaveTabGroupName {
            get {
                return ResourceManager.GetString("SaveTabGroupName", resourceCulture);
            }
        }
        
        internal static string SendEmailAttachmentError {
            get {
                return ResourceManager.GetString("SendEmailAttachmentError", resourceCulture);
            }
        }
        
        internal static string SendEmailNoClientFound {
            get {
                return ResourceManager.GetString("SendEmailNoClientFound", resourceCulture);
            }
        }
        
        internal static string SendEmailTabActionName {
            get {
                return ResourceManager.GetString("SendEmailTabActionName", resourceCulture);
            }
        }
        
        internal static string ShareTabGroupName {
            get {
                return ResourceManager.GetString("ShareTabGroupName", resourceCulture);
            }
        }
        
        internal static string UndoChangesTabActionName {
            get {
                return ResourceManager.GetString("UndoChangesTabActionName", resourceCulture);
            }
        }
        
        internal static string UnprotectPdfTabActionName {
            get {
                return ResourceManager.GetString("UnprotectPdfTabActionName", resourceCulture);
            }
        }
        
        internal static string ViewTabGroupName {
            get {
                return ResourceManager.GetString("ViewTabGroupName", resourceCulture);
            }
        }
        
        internal static string ViewTabName {
            get {
                return ResourceManager.GetString("ViewTabName", resourceCulture);
            }
        }
        
        internal static string WordAdd {
            get {
                return ResourceManager.GetString("WordAdd", resourceCulture);
            }
        }
        
        internal static string WordAdvanced {
            get {
                return ResourceManager.GetString("WordAdvanced", resourceCulture);
            }
        }
        
        internal static string WordAll {
            get {
                return ResourceManager.GetString("WordAll", resourceCulture);
            }
        }
        
        internal static string WordAuthor {
            get {
                return ResourceManager.GetString("WordAuthor", resourceCulture);
            }
        }
        
        internal static string WordCancel {
            get {
                return ResourceManager.GetString("WordCancel", resourceCulture);
            }
        }
        
        internal static string WordColor {
            get {
                return ResourceManager.GetString("WordColor", resourceCulture);
            }
        }
        
        internal static string WordCopies {
            get {
                return ResourceManager.GetString("WordCopies", resourceCulture);
            }
        }
        
        internal static string WordHeight {
            get {
                return ResourceManager.GetString("WordHeight", resourceCulture);
            }
        }
        
        internal static string WordKeywords {
            get {
                return ResourceManager.GetString("WordKeywords", resourceCulture);
            }
        }
        
        internal static string WordLanguage {
            get {
                return ResourceManager.GetString("WordLanguage", resourceCulture);
            }
        }
        
        internal static string WordLoading {
            get {
                return ResourceManager.GetString("WordLoading", resourceCulture);
            }
        }
        
        internal static string WordNo {
            get {
                return ResourceManager.GetString("WordNo", resourceCulture);
            }
        }
        
        internal static string WordOk {
            get {
                return ResourceManager.GetString("WordOk", resourceCulture);
            }
        }
        
        internal static string WordPaperSizes {
            get {
                return ResourceManager.GetString("WordPaperSizes", resourceCulture);
            }
        }
        
        internal static string WordPrint {
            get {
                return ResourceManager.GetString("WordPrint", resourceCulture);
            }
        }
        
        internal static string WordPrinter {
            get {
                return ResourceManager.GetString("WordPrinter", resourceCulture);
            }
        }
        
        internal static string WordRange {
            get {
                return ResourceManager.GetString("WordRange", resourceCulture);
            }
        }
        
        internal static string WordSave {
            get {
                return ResourceManager.GetString("WordSave", resourceCulture);
            }
        }
        
        internal static string WordSubject {
            get {
                return ResourceManager.GetString("WordSubject", resourceCulture);
            }
        }
        
        internal static string WordTitle {
            get {
                return ResourceManager.GetString("WordTitle", resourceCulture);
            }
        }
        
        internal static string WordWidth {
            get {
                return ResourceManager.GetString("WordWidth", resourceCulture);
            }
        }
        
        internal static string WordYes {
            get {
                return ResourceManager.GetString("WordYes", resourceCulture);
            }
        }
        
        internal static string ZoomTabGroupName {
            get {
                return ResourceManager.GetString("ZoomTabGroupName", resourceCulture);
            }
        }
    }
}
