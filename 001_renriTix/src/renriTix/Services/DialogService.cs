/*
 * Wraps every file picker and dialog window of the program. Each method builds the window and
 * shows it modally, except the URL offer. It turns the result into one value, with a fixed
 * fallback such as null, 0, false or DoNotSave when the user cancels or closes. Dialog windows get
 * the visible main window as owner through WithOwner, while the file pickers get no owner.
 */
using Microsoft.Win32;
using renriTix.Dialogs;
using renriTix.Models;
using renriTix.Tools;
using renriTix.ViewModels;
using renriTix.Views;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace renriTix.Services
{
    /// <summary>
    /// Opens every dialog and file explorer of the application.
    /// </summary>
    public static class DialogService
    {
        private const string PdfFilter = "PDF (*.pdf)|*.pdf";
        private const string ImagesFilter = "Images (*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff)|*.jpg;*.jpeg;*.png;*.bmp;*.gif;*.tif;*.tiff";

        /// <summary>
        /// WPF throws when a window owns itself or is owned by a window never shown. So the owner
        /// is set only when the main window exists, differs from this window and is visible.
        /// Dialogs shown before that stay ownerless.
        /// </summary>
        private static T WithOwner<T>(T window) where T : Window
        {
            Window owner = Application.Current?.MainWindow;
            if (owner != null && owner != window && owner.IsVisible)
            {
                window.Owner = owner;
            }
            return window;
        }

        #region Explorers
        public static string[] OpenMultipleDocumentsExplorer()
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = PdfFilter, Multiselect = true };
            // ShowDialog returns a nullable bool and only true counts, so closing the picker gives
            // null just as Cancel does.
            return dialog.ShowDialog() == true ? dialog.FileNames : null;
        }

        public static string[] OpenImagesExplorer()
        {
            OpenFileDialog dialog = new OpenFileDialog { Filter = ImagesFilter, Multiselect = true };
            return dialog.ShowDialog() == true ? dialog.FileNames : null;
        }

        public static string SaveDocumentExplorer(string suggestedPath)
        {
            // The suggested path is split, so for C:\docs\a.pdf the picker opens in C:\docs with
            // a.pdf filled in.
            SaveFileDialog dialog = new SaveFileDialog { Filter = PdfFilter, DefaultExt = ".pdf", InitialDirectory = Path.GetDirectoryName(suggestedPath), FileName = Path.GetFileName(suggestedPath) };
            return dialog.ShowDialog() == true ? dialog.FileName : null;
        }

        public static string OpenFolderExplorer(string initialFolder)
        {
            OpenFolderDialog dialog = new OpenFolderDialog { InitialDirectory = initialFolder };
            return dialog.ShowDialog() == true ? dialog.FolderName : null;
        }
        #endregion Explorers

        #region Dialogs
        public static bool OpenOpenedDocumentsExplorer(ObservableCollection<Document> openedDocuments)
        {
            return WithOwner(new OpenedDocumentSelector(openedDocuments)).ShowDialog() == true;
        }

        public static Size OpenBlankPageSizeDialog(Size defaultSize)
        {
            BlankPageSizeDialog dialog = WithOwner(new BlankPageSizeDialog(defaultSize));
            // Size(0, 0) is the cancel value, so a zero size must not be taken as a chosen page
            // size.
            return dialog.ShowDialog() == true ? dialog.SelectedSize : new Size(0, 0);
        }

        public static bool OpenFeedbackDialog(string message, bool showCancelButton)
        {
            return WithOwner(new FeedbackDialog(message, showCancelButton)).ShowDialog() == true;
        }

        public static SavingOptions OpenSavingOptionsDialog(string documentName, bool showCancelButton)
        {
            SavingOptionsDialog dialog = WithOwner(new SavingOptionsDialog(documentName, showCancelButton));
            // Closing the dialog gives DoNotSave even when a cancel button was shown.
            return dialog.ShowDialog() == true ? dialog.SelectedSavingOption : SavingOptions.DoNotSave;
        }

        /// <returns>The chosen quality (10..100), 0 when cancelled.</returns>
        public static int OpenDocumentCompressionDialog(string documentName, long[] sizes)
        {
            DocumentCompressionDialog dialog = WithOwner(new DocumentCompressionDialog(documentName, sizes));
            return dialog.ShowDialog() == true ? dialog.Answer : 0;
        }

        /// <returns>True when the edited info is to be saved.</returns>
        public static bool OpenDocumentInfoDialog(DocumentInfo info)
        {
            return WithOwner(new DocumentInfoDialog(info)).ShowDialog() == true;
        }

        /// <returns>True when the filled protection is to be applied.</returns>
        public static bool OpenDocumentProtectionDialog(DocumentProtection protection)
        {
            return WithOwner(new DocumentProtectionDialog(protection)).ShowDialog() == true;
        }

        public static TripleInput OpenTripleInputDialog(string message)
        {
            TripleInputDialog dialog = WithOwner(new TripleInputDialog(message));
            // The result of ShowDialog is ignored; whatever SelectedInput holds after closing is
            // returned, cancel included.
            dialog.ShowDialog();
            return dialog.SelectedInput;
        }

        /// <returns>The password, null when cancelled.</returns>
        public static string OpenSimplePasswordDialog(string question)
        {
            SimplePasswordDialog dialog = WithOwner(new SimplePasswordDialog(question));
            return dialog.ShowDialog() == true ? dialog.Answer : null;
        }

        /// <returns>The chosen printer, page settings and page range, null when cancelled.</returns>
        public static DocumentPrintInfo OpenDocumentPrintDialog(Document document)
        {
            DocumentPrintDialog dialog = WithOwner(new DocumentPrintDialog(document));
            return dialog.ShowDialog() == true ? dialog.DocumentPrintInfo : null;
        }

        /// <returns>The chosen settings, null when cancelled.</returns>
        public static GeneralSettings OpenGeneralSettingsDialog(GeneralSettings generalSettings)
        {
            GeneralSettingsDialog dialog = WithOwner(new GeneralSettingsDialog(generalSettings));
            return dialog.ShowDialog() == true ? dialog.GeneralSettings : null;
        }

        /// <summary>Shows the (non-modal) offer to open the PDF at url; its Yes calls mainViewModel.ProcessPdfFromUrl.</summary>
        public static void OpenPdfFromUrlDialog(MainViewModel mainViewModel, string url)
        {
            // Show returns at once and no owner is set, so the offer can stay open while the main
            // window is used, and each URL gets its own dialog.
            new OpenPdfFromUrlDialog(mainViewModel, url).Show();
        }

        public static void OpenEditorWindow(MainViewModel mainViewModel)
        {
            // Blocks until the editor window closes.
            WithOwner(new EditorWindow(mainViewModel)).ShowDialog();
        }
        #endregion Dialogs
    }
}
