/*
 * Holds the settings for protecting a PDF document: a name, owner and user passwords, an
 * advanced-configuration flag, and one boolean per permission. It only stores these values;
 * nothing here applies them to a document.
 */
namespace renriTix.Models
{
    public class DocumentProtection
    {
        public string Name { get; set; }
        public string OwnerPassword { get; set; }



        public bool AdvancedConfig {  get; set; }
        public string UserPassword { get; set; }
        public bool PermitAccessibilityExtractContent { get; set; }
        public bool PermitAnnotations { get; set; }
        public bool PermitAssembleDocument { get; set; }
        public bool PermitExtractContent { get; set; }
        public bool PermitFormsFill { get; set; }
        public bool PermitFullQualityPrint { get; set; }
        public bool PermitModifyDocument { get; set; }
        public bool PermitPrint { get; set; }


    }
}
