using PdfSharp.Pdf;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Security.Cryptography;
using System.Windows;
using org.pdfclown.files;

namespace renriTix.Models
{
    /// <summary>
    /// A class that represents the viewed document. A document consists of multiple image pages.
    /// </summary>
    public class Document : INotifyPropertyChanged
    {
        #region FIELDS_DECLARATIONS ================================================================

        /// <value>
        /// True, if the document is to be added to the editor tile view for a merging process. Otherwise false.
        /// </value>
        private bool toBeAddedToEditor;

        /// <value>
        /// True, if the value of a field has been changed in any page. Otherwise false.
        /// </value>
        private bool anyFieldValueInAnyPageChanged = false;

        /// <value>
        /// The document, represented as PdfDocument.
        /// </value>
        private PdfDocument file;

        /// <value>
        /// The actual file of the document on the hard-disk. Is only filled, when the MainViewer tried to open a file but had to open the password dialog to enter the required password.
        /// </value>
        private FileStream actualFile;

        // PdfClown File.
        private org.pdfclown.files.File pdfClownFile;

        /// <value>
        /// The documents name.
        /// </value>
        private string name;

        /// <value>
        /// The documents owner password.
        /// </value>
        private string password;

        /// <value>
        /// The documents user password.
        /// </value>
        private string userPassword;

        /// <value>
        /// The full path of the document in the file system.
        /// </value>
        private string path;

        private ObservableCollection<ImagePage> imagePages;

        private ImagePage currentImagePage;

        #endregion FIELDS_DECLARATIONS =============================================================



        #region PUBLIC_PROPERTIES ==================================================================

        /// <summary>
        /// The document, represented as PdfDocument.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public PdfDocument File
        {
            get { return this.file; }
            set { this.file = value; }
        }

        /// <summary>
        /// The actual file of the document on the hard-disk. 
        /// </summary>
        /// <remarks>
        /// Only filled, when the MainViewer tried to open a file but had to open the password dialog to enter the required password.
        /// </remarks>
        public FileStream ActualFile
        {
            // This class never closes or disposes the stream; whoever assigns it keeps
            // responsibility for it.
            get { return this.actualFile; }
            set { this.actualFile = value; }
        }

        // PdfClown File.
        public org.pdfclown.files.File PdfClownFile
        {
            get { return this.pdfClownFile; }
            set { this.pdfClownFile = value; }
        }

        /// <summary>
        /// The documents name.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public string Name
        {
            get { return this.name; }
            set { this.name = value; }
        }

        /// <summary>
        /// The documents owner password.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public string Password
        {
            get { return this.password; }
            set { this.password = value; }
        }

        /// <summary>
        /// The documents user password.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public string UserPassword
        {
            get { return this.userPassword; }
            set { this.userPassword = value; }
        }

        /// <summary>
        /// The full path of the document in the file system.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public string Path
        {
            get { return this.path; }
            set { this.path = value; }
        }

        /// <summary>
        /// Image pages the document includes.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public ObservableCollection<ImagePage> ImagePages
        {
            get { return this.imagePages; }
            // Replacing the collection does not subscribe to its pages and raises no notification,
            // so field changes in those pages never reach AnyFieldValueInAnyPageChanged.
            set { this.imagePages = value; }
        }

        /// <summary>
        /// The currently selected image page.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public ImagePage CurrentImagePage
        {
            get { return this.currentImagePage; }
            // No change notification, so bindings do not see a new current page set through this
            // property.
            set { this.currentImagePage = value; }
        }

        /// <summary>
        /// True, if the document is to be added to the editor tile view for a merging process. Otherwise false.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public bool ToBeAddedToEditor
        {
            get { return this.toBeAddedToEditor; }
            set
            {
                this.toBeAddedToEditor = value;
                // Raised on every assignment, even when the value is unchanged.
                OnPropertyChanged("ToBeAddedToEditor");
            }
        }

        /// <summary>
        /// True, if the value of a field has been changed in any page. Otherwise false.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public bool AnyFieldValueInAnyPageChanged
        {
            get { return this.anyFieldValueInAnyPageChanged; }
            set
            {
                this.anyFieldValueInAnyPageChanged = value;
                OnPropertyChanged("AnyFieldValueInAnyPageChanged");
            }
        }

        /// <summary>
        /// True, if the Document has interactive PDF form fields. Otherwise false.
        /// </summary>
        public bool HasPdfFields
        {
            // Reads the catalog of File, so File must be set first or this throws
            // NullReferenceException. Only the presence of the /AcroForm key is tested; a form
            // dictionary with no fields in it still counts as true.
            get { return this.File.Internals.Catalog.Elements.ContainsKey("/AcroForm"); }
        }

        #endregion PUBLIC_PROPERTIES ===============================================================

        /// <summary>
        /// Constructor
        /// </summary>
        public Document()
        {
            // Created here so AddImagePage can add without a null check.
            this.imagePages = new ObservableCollection<ImagePage>();
        }

        /// <summary>
        /// This method adds an image page to the document.
        /// </summary>
        /// <param name="imagePage">Image page to be added.</param>
        public void AddImagePage(ImagePage imagePage)
        {
            // The handler is never detached in this class, so a page removed from ImagePages still
            // reports into this document. Adding the same page twice adds it twice and subscribes
            // twice.
            imagePage.PropertyChanged += OnPagePropertyChanged;
            this.ImagePages.Add(imagePage);
        }

        /// <summary>
        /// This method is invoked when a ImagePage is property was changed.
        /// </summary>
        /// <param name="sender">The sender object.</param>
        /// <param name="e">The event arguments.</param>
        private void OnPagePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Matched by property name string, so this only works while the page raises exactly
            // "AnyFieldValueChanged". The flag is only ever set to true here; this class never
            // resets it.
            if (e.PropertyName == "AnyFieldValueChanged")
            {
                this.AnyFieldValueInAnyPageChanged = true;
            }
        }

        /// <summary>
        /// An event that is raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of property that changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
