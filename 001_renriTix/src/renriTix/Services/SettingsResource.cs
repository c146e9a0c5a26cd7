/*
 * Holds the SQL texts for a key-value Settings table. The language and automatic updates each use
 * a row keyed by @type. Open document paths take one row each under the type OpenedDocumentsPaths.
 * None of the inserts replaces a row, so keeping one current value needs the matching delete
 * first.
 */
namespace renriTix.Services
{
    /// <summary>
    /// SQL texts DataStorage runs over the table Settings (Type, Value)
    /// </summary>
    public static class SettingsResource
    {
        public const string GetLanguageQuery = "SELECT Value FROM Settings WHERE Type = @type";
        public const string SetLanguageQuery = "INSERT INTO Settings (Type, Value) VALUES (@type, @value)";
        public const string DeleteLanguageQuery = "DELETE FROM Settings WHERE Type = @type";

        public const string GetAutomaticUpdatesQuery = "SELECT Value FROM Settings WHERE Type = @type";
        public const string SetAutomaticUpdatesQuery = "INSERT INTO Settings (Type, Value) VALUES (@type, @value)";
        public const string DeleteAutomaticUpdatesQuery = "DELETE FROM Settings WHERE Type = @type";

        public const string SetOpenedDocumentsPathsQuery = "INSERT INTO Settings (Type, Value) VALUES (@Type, @value)";
        /// <summary>
        /// Rows whose path is empty are left out.
        /// </summary>
        public const string GetOpenedDocumentsPathsQuery = "SELECT Value AS DocumentPath FROM Settings WHERE Type = 'OpenedDocumentsPaths' AND Value <> ''";
        public const string DeleteOpenedDocumentsPathsQuery = "DELETE FROM Settings WHERE Type = 'OpenedDocumentsPaths'";
        public const string SetDocumentPathQuery = "INSERT INTO Settings (Type, Value) VALUES ('OpenedDocumentsPaths', @documentPath)";
    }
}
