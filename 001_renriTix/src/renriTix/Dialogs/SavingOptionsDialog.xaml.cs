/*
 * Asks what to do with a document's unsaved changes and reports the answer through
 * SelectedSavingOption. Each button carries the name of a SavingOptions value in its Tag. Clicking
 * any button parses that tag and closes the window with a true result.
 */
using renriTix.Tools;
using System.Windows;
using System.Windows.Controls;

namespace renriTix.Dialogs
{
    /// <summary>
    /// Lógica de interacción para SavingOptionsDialog.xaml
    /// </summary>
    public partial class SavingOptionsDialog : Window
    {
        private string documentName;
        private bool showCancelButton;
        private SavingOptions selectedSavingOption;

        public string DocumentName
        {
            get { return documentName; }
            set { documentName = value; }
        }

        public bool ShowCancelButton
        {
            get { return showCancelButton; }
            set { showCancelButton = value; }
        }

        public SavingOptions SelectedSavingOption
        {
            get { return selectedSavingOption; }
            set { selectedSavingOption = value; }
        }

        public SavingOptionsDialog(string documentName, bool showCancelButton = true)
        {
            InitializeComponent();
            DocumentName = documentName;
            ShowCancelButton = showCancelButton;
            // DoNotSave is the default, and it stays the answer if a tag does not parse or the
            // window is closed without a button.
            SelectedSavingOption = SavingOptions.DoNotSave;
            this.DataContext = this;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            SavingOptions value;
            // Parsing ignores case, so a tag of "save" or "Save" gives the same value; a failed
            // parse still closes the dialog.
            if (System.Enum.TryParse(((Button)sender).Tag.ToString(), true, out value))
            {
                SelectedSavingOption = value;
            }
            DialogResult = true;
        }
    }
}
