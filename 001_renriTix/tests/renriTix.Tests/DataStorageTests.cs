/*
 * Checks DataStorage against a fresh database. xUnit builds a new instance for each test: the
 * constructor points XDG_DATA_HOME at an empty temp folder, and Dispose deletes that folder, so no
 * test sees another's settings. One test checks that later writes replace earlier ones, and the
 * other checks the defaults of empty storage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using renriTix.Tools;
using Xunit;

namespace renriTix.Tests
{
    public class DataStorageTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), "renriTix-" + Guid.NewGuid().ToString("N"));

        public DataStorageTests()
        {
            // DataStorage keeps its database under LocalApplicationData, which is $XDG_DATA_HOME here.
            Directory.CreateDirectory(Path.Combine(folder, "home"));
            // The variable is process-wide, but xUnit runs the tests of one class one after
            // another, so it is not changed under a running test.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(folder, "home"));
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void KeepsLanguageAutomaticUpdatesAndOpenedDocumentsAcrossCalls()
        {
            DataStorage.SetLanguage(AvailableLanguages.Español);
            DataStorage.SetLanguage(AvailableLanguages.Deutsch);
            DataStorage.SetAutomaticUpdates(false);
            DataStorage.UpdateOpenedDocumentsPaths(new List<string> { "/docs/a.pdf", "/docs/b.pdf" });
            // The second list replaces the first, keeping its order and the path that contains a
            // space.
            DataStorage.UpdateOpenedDocumentsPaths(new List<string> { "/docs/c.pdf", "/docs/d e.pdf" });

            Assert.True(DataStorage.IsLanguageStored());
            Assert.Equal(AvailableLanguages.Deutsch, DataStorage.GetLanguage());
            Assert.False(DataStorage.GetAutomaticUpdates());
            Assert.Equal(new List<string> { "/docs/c.pdf", "/docs/d e.pdf" }, DataStorage.GetOpenedDocumentsPaths());
        }

        [Fact]
        public void NewStorageAnswersDefaultsAndNoOpenedDocuments()
        {
            Assert.False(DataStorage.IsLanguageStored());
            Assert.Equal(AvailableLanguages.English, DataStorage.GetLanguage());
            Assert.True(DataStorage.GetAutomaticUpdates());
            Assert.Empty(DataStorage.GetOpenedDocumentsPaths());

            DataStorage.UpdateOpenedDocumentsPaths(new List<string> { "/docs/a.pdf" });
            // An empty list clears the paths stored before.
            DataStorage.UpdateOpenedDocumentsPaths(new List<string>());
            Assert.Empty(DataStorage.GetOpenedDocumentsPaths());
        }
    }
}
