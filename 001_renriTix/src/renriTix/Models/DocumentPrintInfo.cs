using System.ComponentModel;
using System.Drawing.Printing;

namespace renriTix.Models
{
    /// <summary>
    /// A class that holds the document's printing info.
    /// </summary>
    public class DocumentPrintInfo : INotifyPropertyChanged
    {
        /// <value>
        /// Component used (System.Drawing.Printing.PrinterSettings).
        /// </value>
        private PrinterSettings printerSettings;

        /// <value>
        /// Component used (System.Drawing.Printing.PageSettings).
        /// </value>
        private PageSettings pageSettings;

        /// <value>
        /// Component used (System.Drawing.Printing.PrinterSettings.PaperSizeCollection).
        /// </value>
        private PrinterSettings.PaperSizeCollection paperSizes;

        /// <summary>
        /// The document's printer settings.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public PrinterSettings PrinterSettings
        {
            get { return this.printerSettings; }
            set
            {
                this.printerSettings = value;
                OnPropertyChanged("PrinterSettings");
                // Dereferences the new value, so assigning null throws here, after the field is
                // already stored and "PrinterSettings" has been raised. Handlers of that first
                // notification still see the previous PaperSizes, because it is refreshed only
                // afterwards.
                this.paperSizes = this.printerSettings.PaperSizes;
                OnPropertyChanged("PaperSizes");
            }
        }

        /// <summary>
        /// The document's page settings.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public PageSettings PageSettings
        {
            get { return this.pageSettings; }
            set
            {
                this.pageSettings = value;
                OnPropertyChanged("PageSettings");
            }
        }

        /// <summary>
        /// The available paper sizes in the document's printer settings.
        /// </summary>
        public PrinterSettings.PaperSizeCollection PaperSizes
        {
            // Read-only; it changes only when PrinterSettings is assigned, and it keeps the
            // collection taken at that moment.
            get { return this.paperSizes; }
        }

        /// <summary>
        /// The printing FROM page.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public int FromPage
        {
            // FromPage and ToPage go straight to printerSettings, so they throw until
            // PrinterSettings is set. Assigning new PrinterSettings raises no notification for
            // them even though their values change.
            get { return this.printerSettings.FromPage; }
            set
            {
                // Written straight into the shared PrinterSettings object, so anyone else holding
                // that object sees the change.
                this.printerSettings.FromPage = value;
                OnPropertyChanged("FromPage");
            }
        }

        /// <summary>
        /// The printing TO page.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public int ToPage
        {
            get { return this.printerSettings.ToPage; }
            set
            {
                this.printerSettings.ToPage = value;
                OnPropertyChanged("ToPage");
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
