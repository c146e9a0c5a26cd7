/*
 * Collects print options for one document in a window that binds to itself. The constructor builds
 * the two page-range choices, then creates print settings for the default printer. Choosing a
 * printer replaces those settings and resets paper, color, copies and the range choice. Installed
 * printers are read on a worker task once the window has rendered, with Loading raised around the
 * read. Key and text handlers filter what can be typed into the number boxes, and Save checks
 * copies and the page range against the document's page count before closing with a true result.
 */
using renriTix.Models;
using renriTix.Services;
using renriTix.Tools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace renriTix.Dialogs
{
    /// <summary>
    /// Lógica de interacción para DocumentPrintDialog.xaml
    /// </summary>
    public partial class DocumentPrintDialog : Window, INotifyPropertyChanged
    {
        private Document document;
        private bool loading = false;
        /// <summary>
        /// Stays null until the window has rendered; LoadConnectedPrinters then fills it from a
        /// worker task.
        /// </summary>
        private System.Drawing.Printing.PrinterSettings.StringCollection connectedPrinters;
        private List<PrintDocumentPageRangeObject> printDocumentPageRangeOptions;
        private PrintDocumentPageRangeObject selectedPrintDocumentPageRange;
        private DocumentPrintInfo documentPrintInfo;

        public Document Document
        {
            get { return document; }
            set { document = value; }
        }

        /// <summary>
        /// Raises PropertyChanged so bound controls can follow the printer read; it is set true
        /// before the task starts and false when the read ends.
        /// </summary>
        public bool Loading
        {
            get { return loading; }
            set { loading = value; OnPropertyChanged(nameof(Loading)); }
        }

        public System.Drawing.Printing.PrinterSettings.StringCollection ConnectedPrinters
        {
            get { return connectedPrinters; }
            set { connectedPrinters = value; OnPropertyChanged(nameof(ConnectedPrinters)); }
        }

        /// <summary>
        /// Built once in the constructor with All at index 0 and Range at index 1;
        /// UpdateConfigAfterSelectingPrinter relies on index 0 being All.
        /// </summary>
        public List<PrintDocumentPageRangeObject> PrintDocumentPageRangeOptions
        {
            get { return printDocumentPageRangeOptions; }
            set { printDocumentPageRangeOptions = value; }
        }

        /// <summary>
        /// The setter raises no change notification, so assigning it in code does not by itself
        /// refresh bound controls.
        /// </summary>
        public PrintDocumentPageRangeObject SelectedPrintDocumentPageRange
        {
            get { return selectedPrintDocumentPageRange; }
            set { selectedPrintDocumentPageRange = value; }
        }

        /// <summary>
        /// Created once and kept across printer changes; only its PrinterSettings and PageSettings
        /// are replaced when a printer is chosen.
        /// </summary>
        public DocumentPrintInfo DocumentPrintInfo
        {
            get { return documentPrintInfo; }
            set { documentPrintInfo = value; }
        }

        public DocumentPrintDialog(Document document)
        {
            InitializeComponent();
            Document = document;
            // The ranges must exist before SetDocumentPrintInfo runs, because its last step reads
            // PrintDocumentPageRangeOptions[0].
            SetPrintPageRanges();
            SetDocumentPrintInfo();
            // DataContext is set last, so bindings first read values that are already filled in.
            this.DataContext = this;
        }

        // Events
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            // The printer read runs after the window is first drawn, so the dialog appears before
            // the list is ready.
            LoadConnectedPrinters();
        }

        private void PrinterSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only a single newly added printer rebuilds the settings; a change that adds nothing,
            // such as clearing the selection, leaves the current settings in place.
            if (e.AddedItems.Count == 1)
            {
                SetDocumentPrintInfo((string)e.AddedItems[0]);
            }
        }

        private void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Blocks the space key at key-down, so a space never reaches the box, whatever the
            // text-input filter allows.
            e.Handled = e.Key == Key.Space;
        }

        private void NumberOfCopiesSelector_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9]+");
            // Rejects typed text holding any non-digit, so "7" passes while "-" or "a" is blocked.
            e.Handled = regex.IsMatch(e.Text);
        }

        private void NumberOfCopiesSelector_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox textBox = ((TextBox)sender);
            int value;
            // Text that does not parse, such as an empty box or a number beyond Int32 range, is
            // left as typed.
            if (Int32.TryParse(textBox.Text, out value)) // No error
            {
                // "0" becomes "1", and a value above the printer's MaximumCopies becomes that
                // maximum. Writing Text raises this handler again, but the new value is in range,
                // so it stops there.
                if (value < 1)
                {
                    textBox.Text = "1"; // Min number of copies
                }
                else if (value > DocumentPrintInfo.PrinterSettings.MaximumCopies)
                {
                    int maxCopies = DocumentPrintInfo.PrinterSettings.MaximumCopies;
                    textBox.Text = maxCopies.ToString(); // Max number of copies
                }
            }
        }

        private void PageRangeSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            UpdateFromPageToPageSelectors();
        }

        private void FromPageSelector_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Digits and the minus sign are allowed here; Save later refuses page numbers below
            // one.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9-]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void FromPageSelector_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void ToPageSelector_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9-]+");
            e.Handled = regex.IsMatch(e.Text);
        }

        private void ToPageSelector_TextChanged(object sender, TextChangedEventArgs e)
        {
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            // The checks run in order, and the first failure shows a localized message and keeps
            // the dialog open.
            if (DocumentPrintInfo.PrinterSettings.Copies <= 0)
            {
                DialogService.OpenFeedbackDialog(renriTix.Tools.Language.Instance["DialogDocumentPrintErrorCopiesGreaterThanOne"], false);
                return;
            }

            if (SelectedPrintDocumentPageRange.Range == PrintDocumentPageRange.Range) // Range
            {
                // All three range checks apply only to the Range option; both bounds must be at
                // least one.
                if (DocumentPrintInfo.FromPage < 1 || DocumentPrintInfo.ToPage < 1)
                {
                    DialogService.OpenFeedbackDialog(renriTix.Tools.Language.Instance["DialogDocumentPrintErrorRangeGreaterThanZero"], false);
                    return;
                }
            }

            if (SelectedPrintDocumentPageRange.Range == PrintDocumentPageRange.Range) // Range
            {
                // With a 5-page document, From 2 To 7 fails here, and the message ends with the
                // count, 5.
                if (DocumentPrintInfo.FromPage > Document.ImagePages.Count || DocumentPrintInfo.ToPage > Document.ImagePages.Count)
                {
                    DialogService.OpenFeedbackDialog(renriTix.Tools.Language.Instance["DialogDocumentPrintError_RangeSmallerThanMax"] + " " + Document.ImagePages.Count.ToString(), false);
                    return;
                }
            }

            // From 4 To 2 is refused; equal bounds such as 3 and 3 pass.
            if (SelectedPrintDocumentPageRange.Range == PrintDocumentPageRange.Range && DocumentPrintInfo.FromPage > DocumentPrintInfo.ToPage)
            {
                DialogService.OpenFeedbackDialog(renriTix.Tools.Language.Instance["DialogDocumentPrintErrorRangeNotPossible"], false);
                return;
            }

            // Setting DialogResult closes the modal window, leaving the chosen values on
            // DocumentPrintInfo and SelectedPrintDocumentPageRange.
            DialogResult = true;
        }

        // Custom methods
        private void SetPrintPageRanges()
        {
            // Option names come from the localized strings, so they follow the language active
            // when the dialog opens.
            List<PrintDocumentPageRangeObject> ranges = new List<PrintDocumentPageRangeObject>();
            ranges.Add(new PrintDocumentPageRangeObject { Range = PrintDocumentPageRange.All, Name = renriTix.Tools.Language.Instance["WordAll"] });
            ranges.Add(new PrintDocumentPageRangeObject { Range = PrintDocumentPageRange.Range, Name = renriTix.Tools.Language.Instance["WordRange"] });

            PrintDocumentPageRangeOptions = ranges;
        }

        /// <summary>
        /// An empty or whitespace name means the system default printer; the printer selector
        /// passes a chosen name.
        /// </summary>
        private void SetDocumentPrintInfo(string printerName = "")
        {
            // Reused across calls, so the object created at startup remains the same instance
            // after each printer change.
            if (DocumentPrintInfo == null)
            {
                DocumentPrintInfo = new DocumentPrintInfo();
            }

            if (String.IsNullOrWhiteSpace(printerName))
            {
                DocumentPrintInfo.PrinterSettings = new System.Drawing.Printing.PrinterSettings();
            }
            else
            {
                DocumentPrintInfo.PrinterSettings = new System.Drawing.Printing.PrinterSettings { PrinterName = printerName };
            }

            UpdateConfigAfterSelectingPrinter();
        }

        private void UpdateConfigAfterSelectingPrinter()
        {
            // Built from the new printer settings, so its color default follows the chosen
            // printer.
            DocumentPrintInfo.PageSettings = new System.Drawing.Printing.PageSettings(DocumentPrintInfo.PrinterSettings);

            PaperSizeSelector.ItemsSource = DocumentPrintInfo.PaperSizes;
            // The loop keeps scanning after a match, so if several entries are named A4 the last
            // one is selected; if none is, this loop selects nothing.
            for (int i = 0; i < DocumentPrintInfo.PaperSizes.Count; i++)
            {
                if (DocumentPrintInfo.PaperSizes[i].PaperName == "A4")
                {
                    PaperSizeSelector.SelectedItem = DocumentPrintInfo.PaperSizes[i];
                }
            }

            ColorSelector.IsChecked = DocumentPrintInfo.PageSettings.Color;
            // The color box shows the page's default and is disabled when the printer cannot print
            // in color.
            ColorSelector.IsEnabled = DocumentPrintInfo.PrinterSettings.SupportsColor;
            NumberOfCopiesSelector.Text = DocumentPrintInfo.PrinterSettings.Copies.ToString();

            // Every printer change resets the range choice to All.
            SelectedPrintDocumentPageRange = PrintDocumentPageRangeOptions[0];
        }

        private void UpdateFromPageToPageSelectors()
        {
            // Each change of range option resets the bounds to the whole document, e.g. 1 to 12
            // for a 12-page document.
            DocumentPrintInfo.FromPage = 1;
            DocumentPrintInfo.ToPage = Document.ImagePages.Count;
            FromPageSelector.Text = DocumentPrintInfo.PrinterSettings.FromPage.ToString();
            ToPageSelector.Text = DocumentPrintInfo.PrinterSettings.ToPage.ToString();

            // All hides the from/to fields and returns; Range shows them.
            if (SelectedPrintDocumentPageRange.Range == PrintDocumentPageRange.All) // All
            {
                FromPageToPageSelectorsContainer.Visibility = Visibility.Collapsed;
                return;
            }


            if (SelectedPrintDocumentPageRange.Range == PrintDocumentPageRange.Range) // Range
            {
                FromPageToPageSelectorsContainer.Visibility = Visibility.Visible;
            }
        }

        // On property changed
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        // Tasks
        private void LoadConnectedPrinters()
        {
            // Loading is set before the task starts and cleared when the read ends, and both steps
            // raise PropertyChanged.
            Loading = true;
            Task.Run(() =>
            {
                ConnectedPrinters = System.Drawing.Printing.PrinterSettings.InstalledPrinters;
                Loading = false;
            });
        }
    }
}
