using renriTix.Interfaces;
using renriTix.Models;
using renriTix.Services;
using renriTix.ViewModels.Commands.EditorCommands;
using GongSolutions.Wpf.DragDrop;
using org.pdfclown.bytes;
using org.pdfclown.documents;
using org.pdfclown.documents.contents;
using org.pdfclown.documents.contents.composition;
using org.pdfclown.documents.contents.entities;
using org.pdfclown.documents.contents.xObjects;
using org.pdfclown.files;
using org.pdfclown.tools;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using Document = renriTix.Models.Document;
using Image = System.Drawing.Image;
using ImagePage = renriTix.Models.ImagePage;
using Page = org.pdfclown.documents.Page;
using XImage = PdfSharp.Drawing.XImage;

namespace renriTix.ViewModels
{
    /// <summary>
    /// View model of the page editor. The order of ImagePages is the output order. Deletions are
    /// marks applied only when the document is generated.
    /// </summary>
    public class EditorViewModel : INotifyPropertyChanged, IViewModel, IDropTarget
    {
        #region Properties
        /// <summary>
        /// The same collection the caller passed in, not a copy.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<Document> OpenedDocuments { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<Document> Documents { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<ImagePage> ImagePages { get; set; }

        public AddDocumentsCommand AddDocumentsCommand { get; set; }
        public AddOpenedDocumentsCommand AddOpenedDocumentsCommand { get; set; }
        public AddImagesCommand AddImagesCommand { get; set; }
        public AddBlankPageCommand AddBlankPageCommand { get; set; }
        public SaveIndividualPageCommand SaveIndividualPageCommand { get; set; }
        public RotatePageLeftCommand RotatePageLeftCommand { get; set; }
        public RotatePageRightCommand RotatePageRightCommand { get; set; }
        public DeletePageCommand DeletePageCommand { get; set; }
        public MovePageCommand MovePageCommand { get; set; }
        public RotateAllPagesLeftCommand RotateAllPagesLeftCommand { get; set; }
        public RotateAllPagesRightCommand RotateAllPagesRightCommand { get; set; }
        public DeleteAllPagesCommand DeleteAllPagesCommand { get; set; }
        public GenerateDocumentCommand GenerateDocumentCommand { get; set; }
        public GenerateJpegImagesCommand GenerateJpegImagesCommand { get; set; }
        public GeneratePngImagesCommand GeneratePngImagesCommand { get; set; }
        public UndoCommand UndoCommand { get; set; }
        public RedoCommand RedoCommand { get; set; }
        public ExitCommand ExitCommand { get; set; }

        /// <summary>
        /// The last item is the most recent step, and the same holds for RedoStairs.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<EditorStep> UndoStairs { get; set; }           // Task done
        public System.Collections.ObjectModel.ObservableCollection<EditorStep> RedoStairs { get; set; }           // Task undone

        #endregion

        #region Actions

        public event Action<string> EditorCanBeClosed;
        public event Action NewImagePageAdded;
        #endregion

        /// <summary>
        /// An initial document is added without an undo step, since it becomes the first in
        /// Documents.
        /// </summary>
        public EditorViewModel(System.Collections.ObjectModel.ObservableCollection<Document> documents, Document document = null)
        {
            OpenedDocuments = documents;
            Documents = new System.Collections.ObjectModel.ObservableCollection<Document>();
            ImagePages = new System.Collections.ObjectModel.ObservableCollection<ImagePage>();
            
            CreateCommands();
            UndoStairs = new System.Collections.ObjectModel.ObservableCollection<EditorStep>();
            RedoStairs = new System.Collections.ObjectModel.ObservableCollection<EditorStep>();

            if (document != null)
            {
                AddDocumentAndPagesToEditor(document);
            }
        }
        #region General

        public void CreateCommands()
        {
            AddDocumentsCommand = new AddDocumentsCommand(this);
            AddOpenedDocumentsCommand = new AddOpenedDocumentsCommand(this);
            AddImagesCommand = new AddImagesCommand(this);
            AddBlankPageCommand = new AddBlankPageCommand(this);
            SaveIndividualPageCommand = new SaveIndividualPageCommand(this);
            RotatePageLeftCommand = new RotatePageLeftCommand(this);
            RotatePageRightCommand = new RotatePageRightCommand(this);
            DeletePageCommand = new DeletePageCommand(this);
            MovePageCommand = new MovePageCommand(this);
            RotateAllPagesLeftCommand = new RotateAllPagesLeftCommand(this);
            RotateAllPagesRightCommand = new RotateAllPagesRightCommand(this);
            DeleteAllPagesCommand = new DeleteAllPagesCommand(this);
            GenerateDocumentCommand = new GenerateDocumentCommand(this);
            GenerateJpegImagesCommand = new GenerateJpegImagesCommand(this);
            GeneratePngImagesCommand = new GeneratePngImagesCommand(this);
            UndoCommand = new UndoCommand(this);
            RedoCommand = new RedoCommand(this);
            ExitCommand = new ExitCommand(this);
        }

        public static string DocumentPathWithSuffix(string path, string suffix)
        {
            // Swaps the extension for the suffix plus ".pdf", e.g. "C:\a\report.pdf" with
            // "_edited" gives "C:\a\report_edited.pdf". A path without an extension also ends in
            // ".pdf".
            return Path.ChangeExtension(Path.ChangeExtension(path, null) + suffix, ".pdf");
        }

        /// <summary>
        /// Opens a new PdfSharp instance of the document's file with its stored password on every
        /// call. The caller owns the returned document.
        /// </summary>
        public PdfDocument CloneDocument(Document document)
        {
            PdfDocument originalDocument = PdfReader.Open(document.ActualFile, document.Password, PdfDocumentOpenMode.Modify);
            return originalDocument;
        }
        private void UpdateAllImagePagesPosition()
        {
            for (int i = 0; i < ImagePages.Count; i++)
            {
                UpdateImagePagePosition(ImagePages[i]);
            }
        }
        private void UpdateImagePagePosition(ImagePage imagePage)
        {
            // EditorIndex is 1-based, so the first page shows 1. A page not in ImagePages gets 0,
            // because IndexOf returns -1. Each call searches the list, so renumbering every page
            // costs a search per page.
            imagePage.EditorIndex = ImagePages.IndexOf(imagePage) + 1;
        }
        #endregion General
        #region Documents
        public void AddOpenedDocuments()
        {
            bool close = DialogService.OpenOpenedDocumentsExplorer(OpenedDocuments);
            for (int i = 0; i < OpenedDocuments.Count; i++)
            {
                Document document = OpenedDocuments[i];
                // The flag is cleared on every marked document even when the dialog was cancelled,
                // so the next opening starts with nothing selected.
                if (document.ToBeAddedToEditor)
                {
                    document.ToBeAddedToEditor = false;
                    if (close)
                    {
                        AddDocumentAndPagesToEditor(document);
                    }
                }
            }
        }
        public async Task AddOtherDocuments()
        {
            // Null means the dialog was cancelled. Files are added one after another in the order
            // returned.
            string[] filenames = DialogService.OpenMultipleDocumentsExplorer();
            if (filenames != null)
            {
                foreach (string filename in filenames)
                {
                    await PrepareNotOpenedDocument(filename);
                }
            }
        }
        public async Task PrepareNotOpenedDocument(string filename)
        {
            // Opened in Import mode, and the stored password is empty, so CloneDocument later
            // reopens it without a password.
            PdfDocument document = PdfReader.Open(filename, PdfDocumentOpenMode.Import);
            string documentName = Path.GetFileName(document.FullPath);

            Document newDocument = new Document
            {
                File = document,
                Name = documentName,
                Password = "",
                Path = document.FullPath
            };             
            
            // Pages must be rendered first, because AddDocumentAndPagesToEditor refuses documents
            // with no image pages.
            await Tools.PdfTools.ConvertPdfToImagesAndFillArrayAsync(newDocument, null);
            AddDocumentAndPagesToEditor(newDocument);
        }

        public bool AddDocumentAndPagesToEditor(Document document)
        {          
            // A null document, or one whose pages were not rendered to images, is rejected with
            // false, and Documents is left unchanged.
            if (document != null && document.ImagePages.Count > 0)
            {                
                Documents.Add(document);

                // Clone the file for the editor to modify
                MemoryStream stream = new MemoryStream();                
                // The editor works on a copy saved to memory and reopened with PdfClown, so edits
                // never touch the file the document was opened from.
                CloneDocument(document).Save(stream);

                org.pdfclown.files.File clonedFile = new org.pdfclown.files.File(new org.pdfclown.bytes.Stream(stream));
                document.PdfClownFile = clonedFile;

                // Create a new observable collection
                System.Collections.ObjectModel.ObservableCollection<ImagePage> newPages = new System.Collections.ObjectModel.ObservableCollection<ImagePage>();

                // Raised before any page is appended, once per added document.
                NewImagePageAdded?.Invoke();

                for (int i = 0; i < document.ImagePages.Count; i++)
                {                                           
                    ImagePage newPage = new ImagePage
                    {
                        Image = document.ImagePages[i].Image,
                        Index = document.ImagePages[i].Index
                    };
                    // Pairs the i-th rendered image with the i-th page of the in-memory copy. This
                    // relies on both lists having the same order and count.
                    Page pdfclownPage = document.PdfClownFile.Document.Pages[i];
                    newPage.PdfClownPage = pdfclownPage;

                    ImagePages.Add(newPage);
                    UpdateImagePagePosition(newPage);

                    newPages.Add(newPage);                                            
                }

                // Only documents after the first one record an Add step. The first document forms
                // the base of the editor and cannot be undone away.
                if (Documents.Count > 1)
                {
                    CreateStep(Tools.EditorStepType.Add, newPages, 0, 0);
                }

                return true;
            }
            else
            {
                return false;
            }
            
        }
        #endregion Documents
        #region Images
        public void OpenAddImages()
        {            
            string[] filenames = DialogService.OpenImagesExplorer();
            
            if (filenames != null && filenames.Length > 0)
            {
                AddImages(filenames);
            }
        }

        public bool AddImages(string[] filenames)
        {
            if (filenames != null && filenames.Length > 0)
            {
                PdfDocument newDocument = new PdfDocument();
                org.pdfclown.files.File file = new org.pdfclown.files.File();

                List<BitmapImage> bitmaps = new List<BitmapImage>();

                // 1) Create new pdf based on image
                foreach (string filename in filenames)
                {
                    try
                    {
                        org.pdfclown.documents.contents.entities.Image image = Tools.PdfTools.LoadPdfClownImage(filename);   // Gets image as PDFClown                        
                        // Image
                        BitmapImage bitmap = new BitmapImage();
                        using (FileStream stream = System.IO.File.Open(filename, FileMode.Open))
                        {
                            bitmap.BeginInit();
                            // OnLoad decodes the whole image during EndInit, so the bitmap stays
                            // usable after the file stream is closed.
                            bitmap.CacheOption = BitmapCacheOption.OnLoad;
                            bitmap.StreamSource = stream;                       
                            bitmap.EndInit();

                            // Also create pdf pages | Pdfclown and PDFSharp Loading and converting images seems very unstable, so I manually convert to pdf
                            // Create a pdf page from image
                            XImage ximage = XImage.FromStream(stream);
                            PdfPage pdfPage = new PdfPage();
                            // The page is sized in points from the image, so drawing at 0,0 fills
                            // the page exactly.
                            pdfPage.Width = ximage.PointWidth;
                            pdfPage.Height = ximage.PointHeight;
                            newDocument.AddPage(pdfPage);
                            XGraphics xGraphics = XGraphics.FromPdfPage(pdfPage);
                            xGraphics.DrawImage(ximage, 0, 0);
                        }

                        // Pdfclown
                        // 2) Create the PdfClown page from the image
                        org.pdfclown.documents.contents.xObjects.XObject xObject = image.ToXObject(file.Document);
                        // The PdfClown page takes the image's own width and height, and the image
                        // is placed at its origin.
                        Page page = new Page(file.Document, new SizeF(image.Width, image.Height));
                        file.Document.Pages.Add(page);
                        PrimitiveComposer composer = new PrimitiveComposer(page);
                        composer.ShowXObject(xObject, new PointF(0, 0));     // Position of the image
                        composer.Flush();
                        // The bitmap is recorded last, so one entry exists for each image that got
                        // through both page builders. Index i in bitmaps, newDocument.Pages and
                        // file.Document.Pages then refers to the same image.
                        bitmaps.Add(bitmap);
                    }
                    // On some image formats
                    catch (NotSupportedException) { }
                    catch (FileNotFoundException) { }
                    catch (InvalidOperationException) { }
                }
                
                if (bitmaps.Count > 0)
                {
                    // Not clone version
                    using (var stream = new MemoryStream())
                    {
                        // Round-trips the new document through memory so its pages come from a
                        // document opened in Import mode, the same mode used for files read from
                        // disk.
                        newDocument.Save(stream);
                        newDocument = PdfReader.Open(stream, PdfDocumentOpenMode.Import);
                    }
                     
                    System.Collections.ObjectModel.ObservableCollection<ImagePage> newPages = new System.Collections.ObjectModel.ObservableCollection<ImagePage>();

                    // Raised once for the whole batch of images, before the pages are appended.
                    NewImagePageAdded?.Invoke();

                    for (int i = 0; i < bitmaps.Count; i++)
                    {
                        ImagePage newPage = new ImagePage
                        {
                            PdfPage = newDocument.Pages[i],
                            PdfClownPage = file.Document.Pages[i],
                            Image = bitmaps[i]
                        };
                        ImagePages.Add(newPage);
                        UpdateImagePagePosition(newPage);
                        newPages.Add(newPage);
                    }
                    CreateStep(Tools.EditorStepType.Add, newPages, 0, 0);                    

                    newDocument.Dispose();
                    file.Dispose();
                    return true;
                }
                else
                {
                    return false;
                } 
            }
            return false;
        }
        #endregion Images
        #region Page
        public void OpenAddBlankPage()
        {
            // Uses the last page's size as the dialog's default. This needs at least one page in
            // the editor.
            Page lastPage = ImagePages[ImagePages.Count - 1].PdfClownPage;
            System.Windows.Size newSize = DialogService.OpenBlankPageSizeDialog(new System.Windows.Size(lastPage.Size.Width, lastPage.Size.Height));
            // Success
            if (newSize.Width != 0 && newSize.Height != 0)
            {
                // Casting drops the fraction, e.g. 595.5 becomes 595.
                AddBlankPage((int)newSize.Width, (int)newSize.Height);
            }
        }

        public bool AddBlankPage(int width, int height)
        {
            // Non-positive sizes are refused and nothing is added.
            if (width > 0 && height > 0)
            {
                PdfDocument newDocument = new PdfDocument();
                org.pdfclown.files.File file = new org.pdfclown.files.File();

                PdfPage newPdfPage = new PdfPage();
                newPdfPage.Width = width;
                newPdfPage.Height = height;
                newDocument.AddPage(newPdfPage);

                Page newPdfClownPage = new Page(file.Document, new SizeF(width, height));
                file.Document.Pages.Add(newPdfClownPage);

                BitmapImage bitmapImage = CreateBlankBitmapImage(width, height);

                NewImagePageAdded?.Invoke();

                ImagePage newPage = new ImagePage
                {
                    PdfPage = newDocument.Pages[0],
                    PdfClownPage = file.Document.Pages[0],
                    Image = bitmapImage
                };
                ImagePages.Add(newPage);
                UpdateImagePagePosition(newPage);
                CreateStep(Tools.EditorStepType.Add, new System.Collections.ObjectModel.ObservableCollection<ImagePage>() { newPage }, 0, 0);

                newDocument.Dispose();
                file.Dispose();
                return true;
            }
            return false;
        }

        private BitmapImage CreateBlankBitmapImage(int width, int height)
        {
            // The preview bitmap is created with one pixel per point of page size, filled white.
            var image = new Bitmap(width, height);
            using (var gr = Graphics.FromImage(image))
            {
                gr.Clear(Color.White);
            }

            var bitmapImage = new BitmapImage();
            using (MemoryStream memory = new MemoryStream())
            {
                // Encoded to BMP in memory, and OnLoad decodes it before the stream is disposed.
                image.Save(memory, ImageFormat.Bmp);
                bitmapImage.BeginInit();
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = memory;
                bitmapImage.EndInit();                
            }
            image.Dispose();
            return bitmapImage;
        }

        public void SaveIndividualPage(ImagePage imagePage)
        {
            if (imagePage.PdfClownPage != null)
            {
                // The suggested name comes from the first document, e.g. "report.pdf" with Index 3
                // gives "report_3.pdf".
                string filename = DialogService.SaveDocumentExplorer(DocumentPathWithSuffix(Documents[0].Path, "_" + imagePage.Index.ToString()));
                if (!string.IsNullOrWhiteSpace(filename))
                {
                    org.pdfclown.files.File clonedFile = new org.pdfclown.files.File();
                    org.pdfclown.documents.Document document = clonedFile.Document;
                    document.Information.Creator = "renriTix";
                    document.Information.Producer = "renriTix - http://anypdfonline.com/";

                    PageManager pageManager = new PageManager(document);
                    // Same temporary rotation as in document generation: apply RotationAngle, add
                    // the page, then put the original rotation back.
                    RotationEnum rotation = imagePage.PdfClownPage.Rotation;
                    imagePage.PdfClownPage.Rotation = ConvertDegreesToPdfClownRotation(rotation, imagePage.RotationAngle);
                    pageManager.Add(new List<Page>() { imagePage.PdfClownPage });
                    imagePage.PdfClownPage.Rotation = rotation;
                    clonedFile.Save(filename, SerializationModeEnum.Standard);
                    
                    DialogService.OpenFeedbackDialog(Path.GetFileName(filename) + Tools.Language.Instance["GeneratedFile"], false);
                }
            }
        }

        // Old way
        public void SaveIndividualPageOld(ImagePage imagePage)
        {
            PdfDocument document = new PdfDocument()
            {
                Version = Documents[0].File.Version,
                Info =
                {
                    Title = Documents[0].File.Info.Title,                    
                    Creator = Documents[0].File.Info.Creator                    
                }
            };
            PdfPage pdfPage = imagePage.PdfPage;
            pdfPage.Rotate += imagePage.RotationAngle;
            document.AddPage(pdfPage);
            string fileFullPath = Path.ChangeExtension(Documents[0].File.FullPath, null) + "_" + imagePage.Index.ToString() + ".pdf";
            document.Save(fileFullPath);
        }

        public bool RotatePageLeft(ImagePage imagePage, bool generateStep = true)
        {
            if (imagePage != null)
            {
                imagePage.rotateLeft();

                // Replays from Undo and Redo pass false so that reapplying a step records no new
                // one.
                if (generateStep)
                {
                    CreateStep(Tools.EditorStepType.RotateLeft, new System.Collections.ObjectModel.ObservableCollection<ImagePage>() { imagePage });
                }
                return true;
            }
            return false;            
        }

        public bool RotatePageRight(ImagePage imagePage, bool generateStep = true)
        {
            if (imagePage != null)
            {
                imagePage.rotateRight();
                if (generateStep)
                {
                    CreateStep(Tools.EditorStepType.RotateRight, new System.Collections.ObjectModel.ObservableCollection<ImagePage>() { imagePage });
                }
                return true;
            }
            return false;
        }

        public bool DeletePage(ImagePage imagePage, bool generateStep = true)
        {
            if (imagePage != null)
            {
                // Deleting only toggles a mark, so the same call both removes and restores. Undo
                // and Redo therefore both call it. Marked pages stay in the list until generation
                // skips them.
                imagePage.ToBeRemoved = !imagePage.ToBeRemoved;
                if (generateStep)
                {
                    CreateStep(Tools.EditorStepType.Remove, new System.Collections.ObjectModel.ObservableCollection<ImagePage>() { imagePage });
                }
                return true;
            }
            return false;
        }

        public void RotateAllPagesLeft()
        {
            for (int i = 0; i < ImagePages.Count; i++)
            {
                RotatePageLeft(ImagePages[i], false);
            }
            // The step holds the live ImagePages collection, not a snapshot. Undo turns whatever
            // pages are in the editor at that moment.
            CreateStep(Tools.EditorStepType.RotateLeft, ImagePages);
        }

        public void RotateAllPagesRight()
        {
            for (int i = 0; i < ImagePages.Count; i++)
            {
                RotatePageRight(ImagePages[i], false);
            }
            CreateStep(Tools.EditorStepType.RotateRight, ImagePages);
        }

        public void DeleteAllPages()
        {
            System.Collections.ObjectModel.ObservableCollection<ImagePage> removedPages = new System.Collections.ObjectModel.ObservableCollection<ImagePage>();
            for (int i = 0; i < ImagePages.Count; i++)
            {
                // Only pages not yet marked are toggled and recorded, so undoing restores just
                // those and leaves earlier deletions marked.
                if (!ImagePages[i].ToBeRemoved)
                {
                    DeletePage(ImagePages[i], false);
                    removedPages.Add(ImagePages[i]);
                }
            }
            CreateStep(Tools.EditorStepType.Remove, removedPages);
        }

        public void DragOver(IDropInfo dropInfo)
        {
            ImagePage sourcePage = dropInfo.Data as ImagePage;

            System.Collections.ObjectModel.ObservableCollection<ImagePage> targetPages = dropInfo.TargetCollection as System.Collections.ObjectModel.ObservableCollection<ImagePage>;
            if (sourcePage != null && targetPages != null)
            {
                dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
                dropInfo.Effects = DragDropEffects.Move;
            }
        }

        public void Drop(IDropInfo dropInfo)
        {
            ImagePage sourcePage = dropInfo.Data as ImagePage;

            int oldPosition = ((System.Collections.ObjectModel.ObservableCollection<ImagePage>)dropInfo.TargetCollection).IndexOf(sourcePage);
            int newPosition = dropInfo.InsertIndex;

            // InsertIndex counts gaps in the list before the dragged item is taken out. Moving an
            // item down shifts everything after it up by one. For example, an item at 1 dropped
            // before item 4 (InsertIndex 4) must end at index 3.
            if (newPosition > oldPosition)
                newPosition--;

            MovePage(sourcePage, oldPosition, newPosition);
        }

        public bool MovePage(ImagePage imagePage, int oldPosition, int newPosition, bool generateStep = true)
        {
            // Moves to the same position or outside the list are refused. They return false and
            // record no step.
            if (oldPosition != newPosition && oldPosition >= 0 && oldPosition < ImagePages.Count && newPosition >= 0 && newPosition < ImagePages.Count)
            {
                ImagePages.Move(oldPosition, newPosition);
                UpdateAllImagePagesPosition();
                if (generateStep)
                {
                    CreateStep(Tools.EditorStepType.Reorder, new System.Collections.ObjectModel.ObservableCollection<ImagePage>() { imagePage }, oldPosition, newPosition);                    
                    // Notifies the Undo command that its availability may have changed.
                    UndoCommand.RaiseCanExecuteChanged();
                }
                return true;
            }
            return false;
        }

        public bool MovePageToSpecifiedPosition(ImagePage imagePage)
        {
            int position = ImagePages.IndexOf(imagePage);
            // EditorIndex is the 1-based number shown to the user. An out-of-range or unchanged
            // value is not applied. The page's number is simply recomputed from its real position.
            int newPosition = imagePage.EditorIndex - 1;

            if (position != newPosition && newPosition >= 0 && newPosition < ImagePages.Count)
            {
                MovePage(imagePage, position, newPosition, true);
            }
            else
            {
                UpdateImagePagePosition(imagePage);
            }
            // Always reports success, even when the requested position was rejected and only the
            // number was reset.
            return true;
        }
        #endregion Page      
        #region Undo Redo
        /// <summary>
        /// Every new step empties the redo stack, so history stays linear.
        /// </summary>
        public void CreateStep(Tools.EditorStepType stepType, System.Collections.ObjectModel.ObservableCollection<ImagePage> affectedImagePages, int oldPosition = 0, int newPosition = 0)
        {
            EditorStep editorStep = new EditorStep
            {
                StepType = stepType,
                AffectedImagePages = affectedImagePages,
                OldPosition = oldPosition,
                NewPosition = newPosition
            };
            UndoStairs.Add(editorStep);
            RedoStairs.Clear();
        }

        public void Undo()
        {
            if (CanUndo())
            {
                // The last entry is the most recent step.
                EditorStep editorStep = UndoStairs[UndoStairs.Count - 1];
                for (int i = 0; i < editorStep.AffectedImagePages.Count; i++)
                {
                    ImagePage imagePage = editorStep.AffectedImagePages[i];
                    switch (editorStep.StepType)
                    {
                        case Tools.EditorStepType.Add:
                            // Undoing an Add takes the pages out of the editor but keeps them in
                            // the step. Redo appends them again at the end.
                            ImagePages.Remove(imagePage);
                            break;
                        case Tools.EditorStepType.RotateLeft:
                            RotatePageRight(imagePage, false);
                            break;
                        case Tools.EditorStepType.RotateRight:
                            RotatePageLeft(imagePage, false);
                            break;
                        case Tools.EditorStepType.Remove:
                            DeletePage(imagePage, false);
                            break;
                        case Tools.EditorStepType.Reorder:
                            // A reorder is undone by moving from the new position back to the old
                            // one.
                            this.MovePage(imagePage, editorStep.NewPosition, editorStep.OldPosition, false);
                            break;
                        default:
                            break;
                    }
                }
                
                // The step changes stacks only after all its pages were processed.
                UndoStairs.Remove(editorStep);
                RedoStairs.Add(editorStep);
            }
        }

        public void Redo()
        {
            if (CanRedo())
            {
                EditorStep editorStep = RedoStairs[RedoStairs.Count - 1];
                for (int i = 0; i < editorStep.AffectedImagePages.Count; i++)
                {
                    ImagePage imagePage = editorStep.AffectedImagePages[i];
                    switch (editorStep.StepType)
                    {
                        case Tools.EditorStepType.Add:
                            ImagePages.Add(imagePage);
                            break;
                        case Tools.EditorStepType.RotateLeft:
                            RotatePageLeft(imagePage, false);
                            break;
                        case Tools.EditorStepType.RotateRight:
                            RotatePageRight(imagePage, false);
                            break;
                        case Tools.EditorStepType.Remove:
                            DeletePage(imagePage, false);
                            break;
                        case Tools.EditorStepType.Reorder:
                            this.MovePage(imagePage, editorStep.OldPosition, editorStep.NewPosition, false);
                            break;
                        default:
                            break;
                    }
                }

                RedoStairs.Remove(editorStep);
                UndoStairs.Add(editorStep);
            }
        }

        public bool CanUndo()
        {
            return UndoStairs.Count > 0;
        }

        public bool CanRedo()
        {
            return RedoStairs.Count > 0;
        }

        /// <summary>
        /// Generation needs at least one page that is not marked for removal and has a PdfClown
        /// page.
        /// </summary>
        public bool CanGenerate()
        {
            for(int i = 0; i< ImagePages.Count; i++)
            {
                if (!ImagePages[i].ToBeRemoved && ImagePages[i].PdfClownPage != null)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion Undo Redo
        #region Exit
        public void GenerateDocument()
        {
            Tools.SavingOptions option = DialogService.OpenSavingOptionsDialog(null, true);

            // The document is composed with PdfClown, then converted to PdfSharp so metadata and
            // password protection can be applied before saving.
            org.pdfclown.files.File pdfClownFile = CreatePdfClownDocument();
            PdfDocument pdfSharpDocument = ConvertPdfClownToPdfSharp(pdfClownFile);


            // The first document is the base: its title, author, password and permissions carry
            // over, and its path is used for saving.
            ApplyInfoAndProtection(pdfSharpDocument, Documents[0]);

            if (option == Tools.SavingOptions.SaveOnSame)
            {
                // The source file is unlocked before it is overwritten in place.
                Tools.PdfTools.UnlockFile(Documents[0]);
                pdfSharpDocument.Save(Documents[0].Path);
                CleanChangesOnExit();
                EditorCanBeClosed?.Invoke(Documents[0].Path);
            }
            else if (option == Tools.SavingOptions.SaveOnNew)
            {
                string filename = DialogService.SaveDocumentExplorer(DocumentPathWithSuffix(Documents[0].Path, "_edited"));
                if (!string.IsNullOrWhiteSpace(filename))
                {
                    pdfSharpDocument.Save(filename);
                    CleanChangesOnExit();
                    EditorCanBeClosed?.Invoke(filename);
                }
            }
        }

        private org.pdfclown.files.File CreatePdfClownDocument()
        {
            org.pdfclown.files.File pdfClownFile = new org.pdfclown.files.File();
            org.pdfclown.documents.Document document = pdfClownFile.Document;
            document.Information.Title = Documents[0].File.Info.Title;
            document.Information.Creator = "renriTix";
            document.Information.Producer = document.Information.Producer = "renriTix - http://anypdfonline.com/";

            org.pdfclown.tools.PageManager pageManager = new org.pdfclown.tools.PageManager(document);

            for (int i = 0; i < ImagePages.Count; i++)
            {
                ImagePage pageInfo = ImagePages[i];
                if (!pageInfo.ToBeRemoved)
                {                                        
                    // The user's turns are folded into the page's rotation only while it is handed
                    // to the PageManager. The old value is restored right after, so the editor's
                    // page keeps its starting rotation and RotationAngle stays the only record of
                    // the turns. Generating twice therefore does not add the angle twice.
                    RotationEnum rotation = pageInfo.PdfClownPage.Rotation;
                    pageInfo.PdfClownPage.Rotation = ConvertDegreesToPdfClownRotation(rotation, pageInfo.RotationAngle);
                    pageManager.Add(new List<Page>() { pageInfo.PdfClownPage });
                    pageInfo.PdfClownPage.Rotation = rotation;
                }
            }

            return pdfClownFile;
        }

        private PdfDocument ConvertPdfClownToPdfSharp(org.pdfclown.files.File pdfClownFile)
        {
            using (var stream = new org.pdfclown.bytes.Stream(new MemoryStream()))
            {
                // PdfSharp reads from a separate byte copy of the PdfClown output.
                pdfClownFile.Save(stream, SerializationModeEnum.Standard);
                using (MemoryStream memoryStream = new MemoryStream(stream.ToByteArray()))
                {
                    return PdfReader.Open(memoryStream);
                }
            }
        }

        private void ApplyInfoAndProtection(PdfDocument pdfSharpDocument, Document originalDocument)
        {
            pdfSharpDocument.Info.Creator = "renriTix - http://anypdfonline.com/";
            pdfSharpDocument.Info.Title = originalDocument.File.Info.Title;
            pdfSharpDocument.Info.Author = originalDocument.File.Info.Author;
            pdfSharpDocument.Info.Subject = originalDocument.File.Info.Subject;
            pdfSharpDocument.Info.Keywords = originalDocument.File.Info.Keywords;

            // Protection is copied only when the first document had a password. It becomes both
            // the owner and the user password, with the original permissions.
            if (!string.IsNullOrWhiteSpace(originalDocument.Password))
            {
                pdfSharpDocument.SecuritySettings.OwnerPassword = originalDocument.Password;
                pdfSharpDocument.SecuritySettings.UserPassword = originalDocument.Password;
                pdfSharpDocument.SecuritySettings.PermitAnnotations = originalDocument.File.SecuritySettings.PermitAnnotations;
                pdfSharpDocument.SecuritySettings.PermitAssembleDocument = originalDocument.File.SecuritySettings.PermitAssembleDocument;
                pdfSharpDocument.SecuritySettings.PermitExtractContent = originalDocument.File.SecuritySettings.PermitExtractContent;
                pdfSharpDocument.SecuritySettings.PermitFormsFill = originalDocument.File.SecuritySettings.PermitFormsFill;
                pdfSharpDocument.SecuritySettings.PermitFullQualityPrint = originalDocument.File.SecuritySettings.PermitFullQualityPrint;
                pdfSharpDocument.SecuritySettings.PermitModifyDocument = originalDocument.File.SecuritySettings.PermitModifyDocument;
                pdfSharpDocument.SecuritySettings.PermitPrint = originalDocument.File.SecuritySettings.PermitPrint;
            }
        }

        public void GenerateImages(Tools.EditorImageFormats imageFormat)
        {
            string folderName = DialogService.OpenFolderExplorer(Path.GetDirectoryName(Documents[0].Path));
            if (!string.IsNullOrWhiteSpace(folderName))
            {
                // Images go into a new folder named after the first document plus "_splitIn".
                string newFolder = Path.Combine(folderName, Documents[0].Name + "_splitIn");
                Directory.CreateDirectory(newFolder);

                for (int i = 0; i < ImagePages.Count; i++)
                {
                    ImagePage currentImagePage = ImagePages[i];

                    // Numbers come from the position in the editor and count removed pages too.
                    // With pages 0, 1 and 2 where 1 is removed, the files are _0 and _2.
                    string fileFullPath = newFolder + @"\" + Documents[0].Name + "_" + i.ToString() + ".jpg";
                    if (imageFormat == Tools.EditorImageFormats.Png)
                    {
                        fileFullPath = newFolder + @"\" + Documents[0].Name + "_" + i.ToString() + ".png";
                    }

                    if (!currentImagePage.ToBeRemoved)
                    {
                        // Any format other than Jpeg is written as PNG.
                        BitmapEncoder encoder = imageFormat == Tools.EditorImageFormats.Jpeg ? new JpegBitmapEncoder() : new PngBitmapEncoder();
                        encoder.Frames.Add(BitmapFrame.Create(currentImagePage.Image));
                        using (FileStream stream = new FileStream(fileFullPath, FileMode.Create))
                        {
                            encoder.Save(stream);
                        }
                    }
                }
                // Editor-only page state is reset before the close event is raised.
                CleanChangesOnExit();
                EditorCanBeClosed?.Invoke(newFolder);
            }
        }

        public RotationEnum ConvertDegreesToPdfClownRotation(RotationEnum startingRotation, int degreesToAdd)
        {
            int startingRotationInDegrees = (int)startingRotation;
            // C# % keeps the sign of the left operand, so turning left from 0 gives -90 here. The
            // next step maps it to 270. A start of 270 plus 180 gives 450 % 360 = 90. The result
            // always lies in 0..359.
            int newRotationInDegrees = (startingRotationInDegrees + degreesToAdd) % 360;

            if (newRotationInDegrees < 0)
            {
                newRotationInDegrees = 360 + newRotationInDegrees;
            }

            // The cast is unchecked, so a sum that matches no RotationEnum member becomes an
            // unnamed enum value rather than an error.
            return (RotationEnum)newRotationInDegrees;
        }

        public void GenerateDocumentOld()
        {
            org.pdfclown.files.File clonedFile = new org.pdfclown.files.File();
            org.pdfclown.documents.Document document = clonedFile.Document;
            document.Information.Title = Documents[0].File.Info.Title;
            document.Information.Creator = "renriTix - http://anypdfonline.com/";

            org.pdfclown.tools.PageManager pageManager = new org.pdfclown.tools.PageManager(document);

            for (int i = 0; i < ImagePages.Count; i++)
            {
                ImagePage pageInfo = ImagePages[i];
                if (!pageInfo.ToBeRemoved)
                {
                    pageInfo.PdfClownPage.Rotation = ConvertDegreesToPdfClownRotation(pageInfo.PdfClownPage.Rotation, pageInfo.RotationAngle);
                    pageManager.Add(new List<Page>() { pageInfo.PdfClownPage });
                }
            }

            // Create full path and filename
            string filename = Path.ChangeExtension(Documents[0].File.FullPath, null) + "_edited" + ".pdf";

            // Save the clonedFile to the specified path
            clonedFile.Save(filename, SerializationModeEnum.Standard);
            EditorCanBeClosed?.Invoke(filename);
        }

        public void GenerateDocumentOldOld()
        {
            PdfDocument generatedDocument = new PdfDocument();
            generatedDocument.Version = Documents[0].File.Version;
            generatedDocument.Info.Title = Documents[0].File.Info.Title;            
            generatedDocument.Info.Creator = "renriTix";

            for (int i = 0; i < ImagePages.Count; i++)
            {
                ImagePage pageInfo = ImagePages[i];
                if (!pageInfo.ToBeRemoved)
                {
                    PdfPage pageToSave = pageInfo.PdfPage;
                    pageToSave.Rotate += pageInfo.RotationAngle;
                    generatedDocument.AddPage(pageToSave);
                }
            }
            string fileFullPath = Path.ChangeExtension(Documents[0].File.FullPath, null) + "_edited" + ".pdf";
            generatedDocument.Save(fileFullPath);            
            EditorCanBeClosed?.Invoke(fileFullPath);
        }

        public void GenerateImagesOld(Tools.EditorImageFormats imageFormat)
        {
            string folderName = Path.GetDirectoryName(Documents[0].Path);
            string newFolder = Path.ChangeExtension(Documents[0].File.FullPath, null);

            if (!Directory.Exists(newFolder))
            {
                Directory.CreateDirectory(newFolder);
            }

            for (int i = 0; i < ImagePages.Count; i++)
            {
                ImagePage currentImagePage = ImagePages[i];
                string fileFullPath = newFolder + @"\" + Documents[0].Name + "_" + i.ToString() + ".pdf";
                if (imageFormat == Tools.EditorImageFormats.Png)
                {
                    fileFullPath = newFolder + @"\" + Documents[0].Name + "_" + i.ToString() + ".png";
                }

                if (!currentImagePage.ToBeRemoved)
                {
                    BitmapEncoder encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(currentImagePage.Image));
                    using (FileStream stream = new FileStream(fileFullPath, FileMode.Create))
                    {
                        encoder.Save(stream);
                    }
                }
            }
            CleanChangesOnExit();
            EditorCanBeClosed?.Invoke(newFolder);
        }

        public void Exit()
        {
            // The editor closes only if the user confirms.
            if (DialogService.OpenFeedbackDialog(Tools.Language.Instance["EditorExitMessage"], true))
            {
                CleanChangesOnExit();
                EditorCanBeClosed?.Invoke(null);
            }
        }

        /// <summary>
        /// Clears rotation, removal marks and shown numbers on every page currently in the editor.
        /// </summary>
        public void CleanChangesOnExit()
        {
            for (int i = 0; i < ImagePages.Count; i++)
            {
                ImagePage imagePage = ImagePages[i];
                imagePage.RotationAngle = 0;
                imagePage.ToBeRemoved = false;
                imagePage.EditorIndex = 0;
            }
        }
        #endregion Exit      
        #region Implementations
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion Implementations
    }
}
