/*
 * Shows a document's original size and its estimated size at a chosen compression quality, and
 * returns that quality. The caller passes a size array indexed by quality in steps of ten, and the
 * slider handler maps each slider position to one of those entries. Answer holds the selected
 * quality and is what the caller reads after the dialog closes.
 */
namespace renriTix.Dialogs
{
    using System;
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Annotations;
    using System.Windows.Annotations.Storage;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Ink;
    using System.Windows.Interop;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using System.Windows.Media.Media3D;
    using System.Windows.Media.TextFormatting;

    public partial class DocumentCompressionDialog : Window
    {
        private long[] sizes;
        private int answer;

        public long[] Sizes
        {
            get { return this.sizes; }
            set { this.sizes = value; }
        }

        public int Answer
        {
            get { return this.answer; }
            set { this.answer = value; }
        }

        /// <summary>
        /// The sizes array must hold at least eleven entries: index 0 is shown as the original size
        /// and index 10 as the starting compressed size, matching the slider start of 100.
        /// </summary>
        public DocumentCompressionDialog(string documentName, long[] sizes)
        {
            this.InitializeComponent();
            this.Title = documentName;
            this.Sizes = sizes;
            this.originalSize.Content = this.ConvertBytesToString(this.Sizes[0]);
            this.compressedSize.Content = this.ConvertBytesToString(this.Sizes[10]);
            this.qualitySlider.Value = 100.0;
            this.Answer = 100;
        }

        /// <summary>
        /// Divides by 1024 until the value drops below 1024 or the largest unit is reached, so 1536
        /// gives "1.5 KB" and 5 GiB gives "5120 MB".
        /// </summary>
        private string ConvertBytesToString(long bytes)
        {
            string[] units = new string[3] { "Bytes", "KB", "MB" };
            double size = bytes;
            int index = 0;
            while (size >= 1024.0 && index < units.Length - 1)
            {
                ++index;
                size /= 1024.0;
            }
            return string.Format("{0:0.#} {1}", size, units[index]);
        }

        private void qualitySlider_ValueChanged(
          object sender,
          RoutedPropertyChangedEventArgs<double> e)
        {
            // Truncating divides the slider into bands of ten, so 55 maps to index 5 and 100 maps
            // to index 10.
            int index = (int)(this.qualitySlider.Value / 10.0);
            // An index past the array end or a missing array leaves the label unchanged, but
            // Answer is still updated.
            if (this.Sizes != null && index < this.Sizes.Length)
                this.compressedSize.Content = this.ConvertBytesToString(this.Sizes[index]);
            this.Answer = (int)this.qualitySlider.Value;
        }

        private void okButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
