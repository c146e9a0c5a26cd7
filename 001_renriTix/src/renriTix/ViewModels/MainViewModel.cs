using renriTix.Interfaces;
using renriTix.Models;
using renriTix.Services;
using renriTix.Tools;
using renriTix.ViewModels.Commands;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.AcroForms;
using PdfSharp.Pdf.IO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace renriTix.ViewModels
{
    public class MainViewModel : INotifyPropertyChanged, IViewModel
    {
        #region Properties
        private Document currentDocument;
        private FeedbackMessage feedbackMessage;
        private bool fullscreen;
        private readonly double defaultMaxWidth;

        public ObservableCollection<Document> OpenedDocuments { get; set; }
        public ViewerSettings ViewerSettings { get; set; }
        public FullscreenSettings FullscreenSettings { get; set; }
        public GeneralSettings GeneralSettings { get; set; }
        public LoadingInfo LoadingInfo { get; set; }

        public Document CurrentDocument
        {
            get { return currentDocument; }
            set { currentDocument = value; OnPropertyChanged("CurrentDocument"); }
        }

        public FeedbackMessage FeedbackMessage
        {
            get { return feedbackMessage; }
            set { feedbackMessage = value; OnPropertyChanged("FeedbackMessage"); }
        }

        public bool Fullscreen
        {
            get { return fullscreen; }
            set { fullscreen = value; OnPropertyChanged("Fullscreen"); }
        }

        public RelayCommand OpenCommand { get; set; }
        public RelayCommand CloseCommand { get; set; }
        public RelayCommand PrintCommand { get; set; }
        public RelayCommand ProtectCommand { get; set; }
        public RelayCommand UnprotectCommand { get; set; }
        public RelayCommand CompressCommand { get; set; }
        public RelayCommand EditInfoCommand { get; set; }
        public RelayCommand ExtractImagesCommand { get; set; }
        public RelayCommand CreateFromImagesCommand { get; set; }
        public RelayCommand CreateCopyCommand { get; set; }
        public RelayCommand SettingsCommand { get; set; }
        public RelayCommand EditDocumentCommand { get; set; }
        public RelayCommand SavePdfFieldsCommand { get; set; }
        public RelayCommand RevertPdfFieldsCommand { get; set; }
        public RelayCommand ZoomInCommand { get; set; }
        public RelayCommand ZoomOutCommand { get; set; }
        public RelayCommand DefaultSizeCommand { get; set; }
        public RelayCommand MatchWidthCommand { get; set; }
        public RelayCommand ExitFullscreenCommand { get; set; }
        public RelayCommand PlaceholderCommand { get; set; }
        public RelayCommand OpenPathCommand { get; set; }
        public RelayCommand CloseFeedbackCommand { get; set; }
        #endregion

        public MainViewModel()
        {
            OpenedDocuments = new ObservableCollection<Document>();
            ViewerSettings = new ViewerSettings();
            defaultMaxWidth = ViewerSettings.MaxWidth;
            FullscreenSettings = new FullscreenSettings();
            LoadingInfo = new LoadingInfo();
            GeneralSettings = new GeneralSettings { SelectedLanguage = DataStorage.GetLanguage(), AutomaticUpdates = DataStorage.GetAutomaticUpdates() };
            CreateCommands();
        }

        #region General
        private void CreateCommands()
        {
            // These predicates read CurrentDocument at each requery, so which commands are enabled
            // follows the current document without extra notification.
            Func<bool> documentOpened = () => CurrentDocument != null;
            Func<bool> fieldsShown = () => CurrentDocument != null && CurrentDocument.HasPdfFields;
            // Opening uses the same picker flow as the placeholder buttons. OpenDocuments has no
            // case in the follow-up switch, so it only opens.
            OpenCommand = new RelayCommand(p => RunPlaceholderAction(PlaceholderActions.OpenDocuments));
            CloseCommand = new RelayCommand(p => CloseDocument(CurrentDocument), documentOpened);
            PrintCommand = new RelayCommand(p => PrintDocument(), documentOpened);
            ProtectCommand = new RelayCommand(p => ProtectDocument(), documentOpened);
            UnprotectCommand = new RelayCommand(p => UnprotectDocument(), documentOpened);
            CompressCommand = new RelayCommand(p => CompressDocument(), documentOpened);
            EditInfoCommand = new RelayCommand(p => EditDocumentInfo(), documentOpened);
            ExtractImagesCommand = new RelayCommand(p => ExtractImages(), documentOpened);
            CreateFromImagesCommand = new RelayCommand(p => CreateFromImages());
            CreateCopyCommand = new RelayCommand(p => CreateDocumentCopy(), documentOpened);
            SettingsCommand = new RelayCommand(p => OpenGeneralSettings());
            EditDocumentCommand = new RelayCommand(p => DialogService.OpenEditorWindow(this), documentOpened);
            SavePdfFieldsCommand = new RelayCommand(p => SavePdfFields(), fieldsShown);
            RevertPdfFieldsCommand = new RelayCommand(p => RevertPdfFields(), fieldsShown);
            // Zoom is an exponent, not a width. Each step scales the default width by 1.2.
            ZoomInCommand = new RelayCommand(p => Zoom(ViewerSettings.Zoom + 1));
            ZoomOutCommand = new RelayCommand(p => Zoom(ViewerSettings.Zoom - 1));
            DefaultSizeCommand = new RelayCommand(p => Zoom(0));
            // This sets the width directly and leaves Zoom as it is. The next zoom step recomputes
            // the width from the zoom level and drops this width.
            MatchWidthCommand = new RelayCommand(p => ViewerSettings.MaxWidth = ViewerSettings.ContainerWidth, documentOpened);
            ExitFullscreenCommand = new RelayCommand(p => Fullscreen = false);
            // The parameter must be a PlaceholderActions value, or the cast throws.
            PlaceholderCommand = new RelayCommand(p => RunPlaceholderAction((PlaceholderActions)p));
            // The parameter is a path string. Shell execute lets the operating system open the
            // file or folder with its associated program.
            OpenPathCommand = new RelayCommand(p => Process.Start(new ProcessStartInfo((string)p) { UseShellExecute = true }));
            CloseFeedbackCommand = new RelayCommand(p => FeedbackMessage = null);
        }

        /// <summary>
        /// Each call parses ActualFile into a separate PdfDocument, so changes made for saving stay
        /// off document.File.
        /// </summary>
        private static PdfDocument OpenCopy(Document document, string password)
        {
            return PdfReader.Open(document.ActualFile, password, PdfDocumentOpenMode.Modify);
        }

        /// <summary>
        /// Only image objects whose /Filter is a single /DCTDecode name match. A filter array is
        /// not a PdfName, so chained filters are skipped.
        /// </summary>
        private static IEnumerable<PdfDictionary> GetJpegImages(PdfDocument pdf)
        {
            return pdf.Internals.GetAllObjects().OfType<PdfDictionary>()
                .Where(o => o.Elements.GetName("/Subtype") == "/Image" && o.Elements["/Filter"] is PdfName filter && filter.Value == "/DCTDecode");
        }

        public async void RunPlaceholderAction(PlaceholderActions action)
        {
            // Creating a PDF from images uses its own image picker, so the PDF picker is skipped.
            if (action == PlaceholderActions.CreateFromImages)
            {
                CreateFromImages();
                return;
            }
            string[] paths = DialogService.OpenMultipleDocumentsExplorer();
            // Null means the picker was cancelled.
            if (paths == null)
                return;
            await OpenDocumentsAsync(paths);
            // Null here means nothing is open at all. Otherwise the action below runs on whatever
            // CurrentDocument now holds.
            if (CurrentDocument == null)
                return;
            switch (action)
            {
                case PlaceholderActions.CreateDocumentCopy: CreateDocumentCopy(); break;
                case PlaceholderActions.ProtectDocument: ProtectDocument(); break;
                case PlaceholderActions.UnprotectDocument: UnprotectDocument(); break;
                case PlaceholderActions.EditDocument: DialogService.OpenEditorWindow(this); break;
                case PlaceholderActions.CompressDocument: CompressDocument(); break;
                case PlaceholderActions.ExtractImages: ExtractImages(); break;
            }
        }
        #endregion General

        #region Open and close
        public void OpenDocument(string path)
        {
            OpenDocuments(new[] { path });
        }

        /// <summary>
        /// Fire-and-forget entry for callers that cannot await. Failures are handled per file
        /// inside OpenDocumentsAsync.
        /// </summary>
        public async void OpenDocuments(IEnumerable<string> paths)
        {
            await OpenDocumentsAsync(paths);
        }

        private async Task OpenDocumentsAsync(IEnumerable<string> paths)
        {
            // The loading indicator covers the whole batch, not each file.
            LoadingInfo.Start();
            foreach (string path in paths)
            {
                // Reopening a path that is already open replaces it. The old entry is unlocked and
                // removed before the file is read again.
                Document opened = OpenedDocuments.FirstOrDefault(d => d.Path == path);
                if (opened != null)
                    RemoveDocument(opened);
                Document document = new Document { Name = Path.GetFileName(path), Path = path, Password = "" };
                try
                {
                    // The callback runs only for a protected file. A cancelled password dialog
                    // returns null, which sets Abort.
                    document.File = PdfReader.Open(path, PdfDocumentOpenMode.Modify, args =>
                    {
                        document.Password = DialogService.OpenSimplePasswordDialog(Language.Instance["OpenProtectedDocumentMessage"]);
                        args.Password = document.Password;
                        args.Abort = document.Password == null;
                    });
                    // A null file means the password prompt was aborted. The document was never
                    // added, so it is skipped without feedback.
                    if (document.File == null)
                        continue;
                    // The document is added before its page images are produced. If conversion
                    // throws, the catch takes it out again.
                    OpenedDocuments.Add(document);
                    CurrentDocument = document;
                    await PdfTools.ConvertPdfToImagesAndFillArrayAsync(document, null);
                }
                catch (Exception)
                {
                    // This covers both a failed read and a failed conversion, with one feedback
                    // message per path.
                    RemoveDocument(document);
                    ShowFeedback(FeedbackTypes.PdfCouldNotBeOpened, path);
                }
            }
            LoadingInfo.Stop();
            // The stored list holds only the documents that stayed open.
            DataStorage.UpdateOpenedDocumentsPaths(OpenedDocuments.Select(d => d.Path).ToList());
        }

        public async void ProcessPdfFromUrl(string url)
        {
            // The temp file is named after the last segment of the URL path. Two downloads with
            // the same name write to the same file.
            string path = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(url).LocalPath));
            try
            {
                // A download failure and a write failure both show the same could-not-be-opened
                // feedback, carrying the URL.
                using (HttpClient client = new HttpClient())
                    File.WriteAllBytes(path, await client.GetByteArrayAsync(url));
            }
            catch (Exception)
            {
                ShowFeedback(FeedbackTypes.PdfCouldNotBeOpened, url);
                return;
            }
            OpenDocument(path);
        }

        public void CloseDocument(Document document)
        {
            // Unsaved field edits ask Yes/No/Cancel. Cancel keeps the document open. Yes keeps it
            // open if saving is abandoned. No drops the edits.
            if (document.AnyFieldValueInAnyPageChanged)
            {
                TripleInput input = DialogService.OpenTripleInputDialog(Language.Instance["DocumentFieldChangesUnsavedChangesWhenExiting"]);
                if (input == TripleInput.Cancel)
                    return;
                if (input == TripleInput.Yes && SaveDocument(document, WritePdfFields(document), "_edited", FeedbackTypes.PdfSaved) == null)
                    return;
            }
            RemoveDocument(document);
            DataStorage.UpdateOpenedDocumentsPaths(OpenedDocuments.Select(d => d.Path).ToList());
        }

        /// <summary>
        /// Every removal goes through here, so the file is unlocked before the entry is dropped.
        /// </summary>
        private void RemoveDocument(Document document)
        {
            PdfTools.UnlockFile(document);
            OpenedDocuments.Remove(document);
        }
        #endregion Open and close

        #region Saving
        /// <summary>
        /// Returns the saved path. Returns null when either the options dialog or the file dialog
        /// is cancelled.
        /// </summary>
        private string SaveDocument(Document document, PdfDocument pdf, string suffix, FeedbackTypes feedbackType)
        {
            SavingOptions option = DialogService.OpenSavingOptionsDialog(document.Name, true);
            string path = null;
            if (option == SavingOptions.SaveOnSame)
                path = document.Path;
            else if (option == SavingOptions.SaveOnNew)
                path = DialogService.SaveDocumentExplorer(EditorViewModel.DocumentPathWithSuffix(document.Path, suffix));
            if (string.IsNullOrWhiteSpace(path))
                return null;
            // Saving over the file open here needs it unlocked first. SaveAndOpen then reopens the
            // path, which replaces the old entry.
            if (path == document.Path)
                PdfTools.UnlockFile(document);
            pdf.Save(path);
            ShowFeedback(feedbackType, path);
            return path;
        }

        private void SaveAndOpen(Document document, PdfDocument pdf, string suffix, FeedbackTypes feedbackType)
        {
            string path = SaveDocument(document, pdf, suffix, feedbackType);
            if (path != null)
                OpenDocument(path);
        }

        public void ShowFeedback(FeedbackTypes type, string path)
        {
            // The message key is "Feedback" plus the enum name; for example, PdfSaved reads
            // "FeedbackPdfSaved". Clicking the message runs OpenPathCommand on the path.
            FeedbackMessage = new FeedbackMessage { Message = Language.Instance["Feedback" + type], Command = OpenPathCommand, CommandPath = path };
        }
        #endregion Saving

        #region Viewer
        private void Zoom(int zoom)
        {
            ViewerSettings.Zoom = zoom;
            // Width is default × 1.2^zoom. Zoom 2 gives 1.44 times the default, zoom −1 about
            // 0.83, and zoom 0 gives the default back. The zoom level has no bounds here.
            ViewerSettings.MaxWidth = defaultMaxWidth * Math.Pow(1.2, ViewerSettings.Zoom);
        }
        #endregion Viewer

        #region Form fields
        private static PdfDocument WritePdfFields(Document document)
        {
            // Only fields flagged as changed are written. Fields other than text and checkbox keep
            // their file values.
            foreach (PdfField field in document.ImagePages.SelectMany(p => p.PdfFields).Where(f => f.FieldValueChanged))
            {
                if (field.FieldType == PdfFieldType.Text)
                    ((PdfTextField)field.Field).Text = field.ValueText;
                else if (field.FieldType == PdfFieldType.CheckBox)
                    ((PdfCheckBoxField)field.Field).Checked = field.ValueBool;
            }
            // The values go into the open document's File itself, and that same object is saved.
            return document.File;
        }

        public void SavePdfFields()
        {
            SaveAndOpen(CurrentDocument, WritePdfFields(CurrentDocument), "_edited", FeedbackTypes.PdfSaved);
        }

        public void RevertPdfFields()
        {
            // Every field is reinitialised through PdfTools.SetTypeAndValue. The flag is then
            // cleared, so closing no longer asks about unsaved changes.
            foreach (PdfField field in CurrentDocument.ImagePages.SelectMany(p => p.PdfFields))
                PdfTools.SetTypeAndValue(field);
            CurrentDocument.AnyFieldValueInAnyPageChanged = false;
        }
        #endregion Form fields

        #region Print
        public void PrintDocument()
        {
            Document document = CurrentDocument;
            DocumentPrintInfo info = DialogService.OpenDocumentPrintDialog(document);
            if (info == null)
                return;
            // Pdfium loads the document from its path, so the lock is released for printing and
            // taken back afterwards.
            PdfTools.UnlockFile(document);
            using (PdfiumViewer.PdfDocument pdf = PdfiumViewer.PdfDocument.Load(document.Path, document.Password))
            using (PrintDocument printDocument = new PrintDocument { PrinterSettings = info.PrinterSettings, DefaultPageSettings = info.PageSettings })
            {
                // FromPage is 1-based and raised to at least 1, and page is the 0-based index of
                // the next page. A ToPage of 0 or less means through the last page. For example,
                // FromPage 2 and ToPage 3 print indexes 1 and 2.
                int page = Math.Max(info.FromPage, 1) - 1;
                int lastPage = info.ToPage > 0 ? info.ToPage : pdf.PageCount;
                printDocument.PrintPage += (sender, e) =>
                {
                    System.Drawing.SizeF size = pdf.PageSizes[page];
                    // Fits the page into the margin box and keeps its aspect ratio. For example, a
                    // 612×792 page in a 650×900 box scales by min(1.062, 1.136) = 1.062.
                    float scale = Math.Min(e.MarginBounds.Width / size.Width, e.MarginBounds.Height / size.Height);
                    int width = (int)(size.Width * scale), height = (int)(size.Height * scale);
                    // Renders at three times the drawn size and at 300 dpi, then draws the image
                    // at width × height for sharper output.
                    using (System.Drawing.Image image = pdf.Render(page, width * 3, height * 3, 300, 300, true))
                        e.Graphics.DrawImage(image, e.MarginBounds.X, e.MarginBounds.Y, width, height);
                    // Advances after each page and stops once the index reaches lastPage.
                    e.HasMorePages = ++page < lastPage;
                };
                printDocument.Print();
            }
            PdfTools.LockFile(document);
        }
        #endregion Print

        #region Protection
        /// <summary>
        /// The user password is set only in the advanced configuration. Otherwise only the owner
        /// password and the permissions apply, so opening the file needs no password.
        /// </summary>
        public static void Protect(PdfDocument pdf, DocumentProtection protection)
        {
            pdf.SecuritySettings.OwnerPassword = protection.OwnerPassword;
            if (protection.AdvancedConfig)
                pdf.SecuritySettings.UserPassword = protection.UserPassword;
            pdf.SecuritySettings.PermitAnnotations = protection.PermitAnnotations;
            pdf.SecuritySettings.PermitAssembleDocument = protection.PermitAssembleDocument;
            pdf.SecuritySettings.PermitExtractContent = protection.PermitExtractContent;
            pdf.SecuritySettings.PermitFormsFill = protection.PermitFormsFill;
            pdf.SecuritySettings.PermitFullQualityPrint = protection.PermitFullQualityPrint;
            pdf.SecuritySettings.PermitModifyDocument = protection.PermitModifyDocument;
            pdf.SecuritySettings.PermitPrint = protection.PermitPrint;
        }

        public void ProtectDocument()
        {
            Document document = CurrentDocument;
            DocumentProtection protection = new DocumentProtection { Name = document.Name };
            if (!DialogService.OpenDocumentProtectionDialog(protection))
                return;
            // The copy opens with the password used for viewing, and the protection goes only onto
            // this copy.
            PdfDocument pdf = OpenCopy(document, document.Password);
            Protect(pdf, protection);
            SaveAndOpen(document, pdf, "_protected", FeedbackTypes.PdfProtected);
        }

        public void UnprotectDocument()
        {
            Document document = CurrentDocument;
            string password = DialogService.OpenSimplePasswordDialog(Language.Instance["DocumentProtectionUnprotectPasswordRequest"]);
            if (password == null)
                return;
            PdfDocument pdf;
            try
            {
                // The password just entered opens the copy, not the stored one. A wrong password
                // throws PdfReaderException.
                pdf = OpenCopy(document, password);
            }
            catch (PdfReaderException)
            {
                DialogService.OpenFeedbackDialog(Language.Instance["DocumentProtectionUnprotectPasswordNotValid"], false);
                return;
            }
            SaveAndOpen(document, pdf, "_unprotected", FeedbackTypes.PdfUnprotected);
        }
        #endregion Protection

        #region Compression
        /// <summary>
        /// Re-encodes every matched JPEG at the given quality and returns how many were rewritten.
        /// Zero means there was nothing to compress.
        /// </summary>
        private static int CompressJpegImages(PdfDocument pdf, int quality)
        {
            ImageCodecInfo encoder = ImageCodecInfo.GetImageEncoders().First(c => c.MimeType == "image/jpeg");
            EncoderParameters encoderParameters = new EncoderParameters(1);
            encoderParameters.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, (long)quality);
            int count = 0;
            foreach (PdfDictionary image in GetJpegImages(pdf))
            {
                using (System.Drawing.Image bitmap = System.Drawing.Image.FromStream(new MemoryStream(image.Stream.Value)))
                using (MemoryStream stream = new MemoryStream())
                {
                    bitmap.Save(stream, encoder, encoderParameters);
                    image.Stream.Value = stream.ToArray();
                }
                // Each image is written as /DeviceRGB, whatever its colour space was before.
                image.Elements.SetName("/ColorSpace", "/DeviceRGB");
                count++;
            }
            return count;
        }

        private long[] GetCompressionSizes(Document document)
        {
            // Index 0 holds the original size, and index i holds the size at quality i × 10. For
            // example, sizes[3] is the size at quality 30.
            long[] sizes = new long[11];
            sizes[0] = document.ActualFile.Length;
            for (int i = 1; i <= 10; i++)
            {
                // Each quality level starts from a fresh copy, so recompression never stacks.
                PdfDocument pdf = OpenCopy(document, document.Password);
                // The image count is the same on every pass, so this returns on the first pass
                // when there are no JPEG images.
                if (CompressJpegImages(pdf, i * 10) == 0)
                    return null;
                using (MemoryStream stream = new MemoryStream())
                {
                    // The copy is saved to memory only to measure its size.
                    pdf.Save(stream, false);
                    sizes[i] = stream.Length;
                }
                // Progress runs from 1 to 10, matching LoadingInfo.Start(10).
                LoadingInfo.Value = i;
            }
            return sizes;
        }

        public async void CompressDocument()
        {
            Document document = CurrentDocument;
            LoadingInfo.Start(10);
            // Ten full recompressions run off the UI thread. LoadingInfo.Value is set from that
            // worker.
            long[] sizes = await Task.Run(() => GetCompressionSizes(document));
            LoadingInfo.Stop();
            if (sizes == null)
            {
                DialogService.OpenFeedbackDialog(Language.Instance["DocumentCompressionNoImagesToBeCompressed"], false);
                return;
            }
            int quality = DialogService.OpenDocumentCompressionDialog(document.Name, sizes);
            // Zero means the dialog was cancelled.
            if (quality == 0)
                return;
            // The chosen quality is applied once more to a new copy, not to one of the measured
            // ones.
            PdfDocument pdf = OpenCopy(document, document.Password);
            CompressJpegImages(pdf, quality);
            SaveAndOpen(document, pdf, "_compressed", FeedbackTypes.PdfSaved);
        }
        #endregion Compression

        #region Info and images
        public void EditDocumentInfo()
        {
            Document document = CurrentDocument;
            // Current values come from the open file. Edited values are written to a copy.
            PdfDocumentInformation fileInfo = document.File.Info;
            DocumentInfo info = new DocumentInfo { Name = document.Name, Title = fileInfo.Title, Author = fileInfo.Author, Subject = fileInfo.Subject, Keywords = fileInfo.Keywords };
            if (!DialogService.OpenDocumentInfoDialog(info))
                return;
            PdfDocument pdf = OpenCopy(document, document.Password);
            pdf.Info.Title = info.Title;
            pdf.Info.Author = info.Author;
            pdf.Info.Subject = info.Subject;
            pdf.Info.Keywords = info.Keywords;
            SaveAndOpen(document, pdf, "_edited", FeedbackTypes.PdfSaved);
        }

        public void ExtractImages()
        {
            Document document = CurrentDocument;
            // JPEG bytes are written unchanged, numbered from 0; for example, "report.pdf" gives
            // "report_0.jpg".
            List<PdfDictionary> images = GetJpegImages(document.File).ToList();
            if (images.Count == 0)
            {
                DialogService.OpenFeedbackDialog(Language.Instance["ExtractImagesNoImagesToExtract"], false);
                return;
            }
            string folder = DialogService.OpenFolderExplorer(Path.GetDirectoryName(document.Path));
            if (string.IsNullOrWhiteSpace(folder))
                return;
            for (int i = 0; i < images.Count; i++)
                File.WriteAllBytes(Path.Combine(folder, Path.GetFileNameWithoutExtension(document.Name) + "_" + i + ".jpg"), images[i].Stream.Value);
            ShowFeedback(FeedbackTypes.PdfImagesSaved, folder);
        }

        public static PdfDocument CreatePdfFromImages(string[] filenames)
        {
            // Each readable image becomes one page sized to the image in points, with the image
            // drawn at the origin.
            PdfDocument pdf = new PdfDocument();
            foreach (string filename in filenames)
            {
                XImage image;
                try
                {
                    image = XImage.FromFile(filename);
                }
                // Image formats PDFsharp does not read are left out
                catch (InvalidOperationException)
                {
                    continue;
                }
                PdfPage page = pdf.AddPage();
                page.Width = XUnit.FromPoint(image.PointWidth);
                page.Height = XUnit.FromPoint(image.PointHeight);
                using (XGraphics graphics = XGraphics.FromPdfPage(page))
                    graphics.DrawImage(image, 0, 0);
                image.Dispose();
            }
            return pdf;
        }

        public void CreateFromImages()
        {
            string[] filenames = DialogService.OpenImagesExplorer();
            if (filenames == null)
                return;
            PdfDocument pdf = CreatePdfFromImages(filenames);
            // Stops without feedback when none of the chosen files could be read.
            if (pdf.PageCount == 0)
                return;
            // The suggested name is the first image's path with a .pdf extension.
            string path = DialogService.SaveDocumentExplorer(Path.ChangeExtension(filenames[0], ".pdf"));
            if (string.IsNullOrWhiteSpace(path))
                return;
            pdf.Save(path);
            OpenDocument(path);
            ShowFeedback(FeedbackTypes.PdfCreated, path);
        }

        public void CreateDocumentCopy()
        {
            Document document = CurrentDocument;
            string path = DialogService.SaveDocumentExplorer(EditorViewModel.DocumentPathWithSuffix(document.Path, "_copy"));
            if (string.IsNullOrWhiteSpace(path))
                return;
            // Rewinds so the copy starts at byte 0, wherever earlier reads left the position.
            document.ActualFile.Position = 0;
            using (FileStream copy = File.Create(path))
                document.ActualFile.CopyTo(copy);
            ShowFeedback(FeedbackTypes.PdfCreated, path);
        }
        #endregion Info and images

        #region Settings
        public void OpenGeneralSettings()
        {
            GeneralSettings settings = DialogService.OpenGeneralSettingsDialog(GeneralSettings);
            // On cancel the saved language is applied again, so Language matches GeneralSettings.
            if (settings == null)
            {
                Language.Change(GeneralSettings.SelectedLanguage);
                return;
            }
            GeneralSettings = settings;
            DataStorage.SetLanguage(settings.SelectedLanguage);
            DataStorage.SetAutomaticUpdates(settings.AutomaticUpdates);
        }
        #endregion Settings

        #region Implementations
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion Implementations
    }
}
