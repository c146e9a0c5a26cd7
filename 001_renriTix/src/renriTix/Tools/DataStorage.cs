/*
 * Keeps the application's settings and its list of opened document paths in a local SQLite file.
 * Every public method first calls CreateDataBaseIfNotExists, which creates the file and its tables
 * on first use. Each operation then opens its own connection through GetDataBaseConnection and
 * disposes it when done. Settings are stored as Type/Value rows, and each setter deletes the old
 * row for its type before inserting the new one. Getters fall back to a default when nothing is
 * stored or the stored text does not parse. The SQL text itself comes from SettingsResource.
 */
using renriTix.Services;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;

namespace renriTix.Tools
{
    /// <summary>
    /// Class to open and close Sqlite connection, query and store data in local storage
    /// </summary>
    public class DataStorage
    {
        /// <summary>
        /// Reads the DocumentPath column of each row returned by the query, in reader order.
        /// Returns an empty list when no rows come back.
        /// </summary>
        public static List<string> GetOpenedDocumentsPaths()
        {
            CreateDataBaseIfNotExists();

            var pathsList = new List<string>();

            using (var conn = GetDataBaseConnection())
            {
                using (var command = new SQLiteCommand(SettingsResource.GetOpenedDocumentsPathsQuery, conn))
                {
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            pathsList.Add(reader["DocumentPath"].ToString());
                        }
                    }
                }
            }
            return pathsList;
        }

        /// <summary>
        /// Replaces the stored paths by deleting the old ones and then inserting each entry of
        /// documentsPaths, so an empty list leaves no paths stored. The two steps open separate
        /// connections and use no shared transaction, so the delete has already taken effect when
        /// the inserts begin.
        /// </summary>
        public static void UpdateOpenedDocumentsPaths(List<string> documentsPaths)
        {
            CreateDataBaseIfNotExists();

            DeleteOpenedDocumentsPaths();
            SaveOpenedDocumentsPaths(documentsPaths);
        }

        /// <summary>
        /// Gets if language has been saved in the database
        /// </summary>
        /// <returns></returns>
        public static bool IsLanguageStored()
        {
            CreateDataBaseIfNotExists();

            string languageString = GetLanguageQuery();
            // The true argument makes parsing case-insensitive, so "english" and "English" both
            // succeed. Enum.TryParse also accepts a numeric string such as "7", even when no
            // member has that value.
            return languageString != null && Enum.TryParse(languageString, true, out AvailableLanguages language);
        }

        /// <summary>
        /// Gets language
        /// </summary>
        /// <returns></returns>
        public static AvailableLanguages GetLanguage()
        {
            CreateDataBaseIfNotExists();

            // English is the fallback when no language row exists or its value does not parse.
            AvailableLanguages language = AvailableLanguages.English;
            string languageString = GetLanguageQuery();
            if (languageString != null && Enum.TryParse(languageString, true, out AvailableLanguages storedLanguage))
            {
                language = storedLanguage;
            }
            return language;
        }

        /// <summary>
        /// Sets language
        /// </summary>
        /// <param name="language"></param>
        public static void SetLanguage(AvailableLanguages language)
        {
            CreateDataBaseIfNotExists();

            using (var conn = GetDataBaseConnection())
            {
                // Deleting before inserting leaves one Language row. GetLanguageQuery reads only
                // the first matching row, so this keeps it seeing the latest value. Both commands
                // run on the same connection.
                using (SQLiteCommand command = new SQLiteCommand(SettingsResource.DeleteLanguageQuery, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("type", "Language"));
                    command.ExecuteNonQuery();
                }
                using (SQLiteCommand command = new SQLiteCommand(SettingsResource.SetLanguageQuery, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("type", "Language"));
                    command.Parameters.Add(new SQLiteParameter("value", language));
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the Value of the first row whose type is "Language", or null when there is none.
        /// The loop returns on its first pass, so it acts as an if.
        /// </summary>
        private static string GetLanguageQuery()
        {
            using (var conn = GetDataBaseConnection())
            {
                using (var command = new SQLiteCommand(SettingsResource.GetLanguageQuery, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("type", "Language"));
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            return reader["Value"].ToString();
                        }
                        return null;
                    }
                }
            }
        }

        /// <summary>
        /// Gets automatic updates 
        /// </summary>
        /// <returns></returns>
        public static bool GetAutomaticUpdates()
        {
            CreateDataBaseIfNotExists();

            // Automatic updates default to on when no row exists or the stored text is not a
            // boolean.
            bool automaticUpdates = true;
            string booleanString = GetAutomaticUpdatesQuery();
            if (booleanString != null && bool.TryParse(booleanString, out bool storedBoolean))
            {
                automaticUpdates = storedBoolean;
            }
            return automaticUpdates;
        }

        /// <summary>
        /// Sets automatic updates
        /// </summary>
        /// <param name="automaticUpdates"></param>
        public static void SetAutomaticUpdates(bool automaticUpdates)
        {
            CreateDataBaseIfNotExists();

            using (var conn = GetDataBaseConnection())
            {
                // Like SetLanguage, this deletes the old row and then inserts the new one, so a
                // later read finds the current value first.
                using (SQLiteCommand command = new SQLiteCommand(SettingsResource.DeleteAutomaticUpdatesQuery, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("type", "AutomaticUpdates"));
                    command.ExecuteNonQuery();
                }
                using (SQLiteCommand command = new SQLiteCommand(SettingsResource.SetAutomaticUpdatesQuery, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("type", "AutomaticUpdates"));
                    // bool.ToString writes "True" or "False". bool.TryParse in GetAutomaticUpdates
                    // reads these back without regard to case.
                    command.Parameters.Add(new SQLiteParameter("value", automaticUpdates.ToString()));
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Same pattern as GetLanguageQuery, for the "AutomaticUpdates" type: the first row's
        /// Value, or null when there are no rows.
        /// </summary>
        private static string GetAutomaticUpdatesQuery()
        {
            using (var conn = GetDataBaseConnection())
            {
                using (var command = new SQLiteCommand(SettingsResource.GetAutomaticUpdatesQuery, conn))
                {
                    command.Parameters.Add(new SQLiteParameter("type", "AutomaticUpdates"));
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            return reader["Value"].ToString();
                        }
                        return null;
                    }
                }
            }
        }

        private static string GetDataBasePath()
        {
            // Directory.CreateDirectory returns the existing folder if it is already there. This
            // guarantees the folder exists before the file path is used.
            DirectoryInfo dirInfo = Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + @"\\Valsaren renriTix");
            return dirInfo.FullName + @"\Cache.db";
        }

        /// <summary>
        /// Gets the Sqlite conection
        /// </summary>
        /// <returns></returns>
        private static SQLiteConnection GetDataBaseConnection()
        {
            // Each call opens a new connection, and the caller owns it and must dispose it, as
            // every caller here does with using. "Version = 3" selects the SQLite 3 file format.
            var conn = new SQLiteConnection(string.Format("Data Source ={0}; Version = 3", GetDataBasePath()));
            conn.Open();
            return conn;
        }

        /// <summary>
        /// Creates database if it doesn't exists
        /// </summary>
        private static void CreateDataBaseIfNotExists()
        {
            // Only the file's existence is checked. Once the file exists, its tables are taken to
            // exist and the setup below is skipped.
            if (!File.Exists(Path.GetFullPath(GetDataBasePath())))
            {
                // Create database
                SQLiteConnection.CreateFile(GetDataBasePath());

                // Tables are created right after the empty file so that the first query made by
                // the calling method finds them.
                using (var conn = GetDataBaseConnection())
                {
                    // Settings
                    string SettingsQuery = "CREATE TABLE Settings (Type varchar(100), Value varchar(100))";
                    using (SQLiteCommand command = new SQLiteCommand(SettingsQuery, conn))
                    {
                        command.ExecuteNonQuery();
                    }

                    // Test database
                    string TestDatabaseQuery = "CREATE TABLE TestDatabase (Name varchar(20), Title varchar(20))";
                    using (SQLiteCommand command = new SQLiteCommand(TestDatabaseQuery, conn))
                    {
                        command.ExecuteNonQuery();
                    }

                    // Opened documents paths
                    using (SQLiteCommand command = new SQLiteCommand(SettingsResource.SetOpenedDocumentsPathsQuery, conn))
                    {
                        // Seeds an OpenedDocumentsPaths settings row with an empty value when the
                        // database is first created.
                        command.Parameters.Add(new SQLiteParameter("Type", "OpenedDocumentsPaths"));
                        command.Parameters.Add(new SQLiteParameter("value", ""));
                        command.ExecuteNonQuery();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes opened documents paths
        /// </summary>
        private static void DeleteOpenedDocumentsPaths()
        {
            // The delete query takes no parameters, so it removes whatever rows that query
            // selects, regardless of the list about to be saved.
            using (var conn = GetDataBaseConnection())
            {
                using (SQLiteCommand command = new SQLiteCommand(SettingsResource.DeleteOpenedDocumentsPathsQuery, conn))
                {
                    command.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Saves opened documents paths in local database
        /// </summary>
        /// <param name="documentsPaths"></param>
        private static void SaveOpenedDocumentsPaths(List<string> documentsPaths)
        {
            // With an empty list no connection is opened, so after a delete the stored path list
            // stays empty.
            if (documentsPaths.Count > 0)
            {
                using (var conn = GetDataBaseConnection())
                {
                    for (int i = 0; i < documentsPaths.Count; i++)
                    {
                        // A new command is built for each path on the shared connection. Each
                        // insert runs on its own, so if one path fails, the paths before it stay
                        // saved.
                        using (SQLiteCommand command = new SQLiteCommand(SettingsResource.SetDocumentPathQuery, conn))
                        {
                            command.Parameters.Add(new SQLiteParameter("documentPath", documentsPaths[i]));
                            command.ExecuteNonQuery();
                        }
                    }
                }
            }
        }
    }

}
