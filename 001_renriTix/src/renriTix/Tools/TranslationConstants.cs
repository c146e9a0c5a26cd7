/*
 * Resource names for the password errors of the protection dialog, kept as text for lookups such
 * as Language's indexer.
 */
namespace renriTix.Tools
{
    public static class TranslationConstants
    {
        public const string INSERT_OWNER_PASSWORD_ADVISE = "DialogDocumentProtectionErrorMasterPasswordNotValid";
        public const string REPEAT_OWNER_PASSWORD_ADVISE = "DialogDocumentProtectionErrorMasterPasswordNotRepeated";
        public const string OWNER_PASSWORDS_NOT_MATCHING = "DialogDocumentProtectionErrorRepetitionNotTheSame";
        public const string INSERT_USER_PASSWORD_ADVISE = "DialogDocumentProtectionErrorUserPasswordNotValid";
    }
}
