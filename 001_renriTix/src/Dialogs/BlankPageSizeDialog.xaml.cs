/*
 * Lets the user pick a width and height for a blank page and previews a white image of that size.
 * The constructor seeds SelectedWidth and SelectedHeight from the given size, builds the preview,
 * then makes the dialog its own DataContext. Each text change rebuilds the preview from the
 * current width and height and puts it in ImageElement. Save turns the two integers back into
 * SelectedSize and closes with a true result.
 */
using System.Windows;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.IO;
using System.ComponentModel;

namespace renriTix.Dialogs
{
    /// <summary>
    /// Interaction logic for BlankPageSizeDialog.xaml
    /// </summary>
    public partial class BlankPageSizeDialog : Window
    {
        public System.Windows.Size SelectedSize { get; set; }
        public int SelectedWidth { get; set;}
        public int SelectedHeight { get; set; }

        private BitmapImage blankImage;

        public BitmapImage BlankImage
        {
            get { return blankImage; }
            set {
                blankImage = value;
                OnPropertyChanged("BlankImage");               
            }
        }

        public BlankPageSizeDialog(System.Windows.Size defaultSize)
        {
            this.InitializeComponent();
            this.SelectedSize = defaultSize;
            // The casts truncate, so a default of 595.5 by 842.0 becomes 595 by 842.
            this.SelectedWidth = (int)defaultSize.Width;
            this.SelectedHeight = (int)defaultSize.Height;
            this.GenerateBlankImage();
            this.DataContext = this;
        }

        private void TextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Space is blocked at the key stage so it never reaches the text, and every other key
            // passes through.
            e.Handled = e.Key == System.Windows.Input.Key.Space ? true : false;
        }

        private void TextBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
        {
            var regex = new Regex("[^0-9]+"); //regex that matches disallowed text
            // isOnlyNumeric is true when the typed text holds any non-digit. tooLong is true once
            // the box already holds four or more characters, so "123" still accepts a digit but
            // "1234" does not.
            var isOnlyNumeric = regex.IsMatch(e.Text);
            bool tooLong = ((TextBox)sender).Text.Length > 3;
            e.Handled = isOnlyNumeric || tooLong;
        }

        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            this.GenerateBlankImage();
            this.ImageElement.Source = this.BlankImage;
        }

        private void Save(object sender, RoutedEventArgs e)
        {
            this.SelectedSize = new System.Windows.Size((double)this.SelectedWidth, (double)this.SelectedHeight);
            this.DialogResult = true;
        }

        private void GenerateBlankImage()
        {
            // SelectedWidth and SelectedHeight must both be positive here, because Bitmap throws
            // ArgumentException for a zero or negative dimension.
            Bitmap newImage = new Bitmap(this.SelectedWidth, this.SelectedHeight);
            using(Graphics gfx = Graphics.FromImage(newImage))
            {
                gfx.Clear(System.Drawing.Color.White);
            }
            BitmapImage bitmapImage = new BitmapImage();
            using (var memory = new MemoryStream())
            {
                newImage.Save(memory, System.Drawing.Imaging.ImageFormat.Bmp);
                bitmapImage.BeginInit();
                // OnLoad decodes the stream during EndInit, so the MemoryStream can be disposed
                // right after while the BitmapImage stays usable.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = memory;
                bitmapImage.EndInit();
            }
            newImage.Dispose();

            BlankImage = bitmapImage;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
        }
    }
}
