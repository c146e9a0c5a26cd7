/*
 * Offers to open a PDF named by a URL in a small window placed at the bottom-right of the primary
 * work area. The prompt shows the file name taken from the URL's path. A 20-second timer closes
 * the window if no button is pressed, and the timer is disposed when the window closes. Yes closes
 * the window and then hands the URL to MainViewModel.ProcessPdfFromUrl; No and the timeout only
 * close it.
 */
using renriTix.Tools;
using renriTix.ViewModels;
using System;
using System.IO;
using System.Timers;
using System.Windows;
using System.Windows.Controls;

namespace renriTix.Dialogs
{
    /// <summary>
    /// Lógica de interacción para OpenPdfFromUrlDialog.xaml
    /// </summary>
    public partial class OpenPdfFromUrlDialog : Window
    {
        private MainViewModel mainViewModel;
        private String url;

        public OpenPdfFromUrlDialog(MainViewModel mainViewModel, String url)
        {
            InitializeComponent();

            this.mainViewModel = mainViewModel;
            this.url = url;

            // A relative or malformed URL throws here, inside the constructor.
            Uri uri = new Uri(this.url);
            String filename = Path.GetFileName(uri.LocalPath);
            this.Text.Content = renriTix.Tools.Language.Instance["OpenPdfFromUrl"] + ". " + filename;

            System.Timers.Timer timer = new System.Timers.Timer(20000);
            timer.Elapsed += Timer_Elapsed;
            timer.Start();
            Closed += (sender, e) => timer.Dispose();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Alignment needed for dual monitors (problem if monitors have different size)
            Rect workArea = System.Windows.SystemParameters.WorkArea;
            this.Left = workArea.Right - this.Width;
            this.Top = workArea.Bottom - this.Height;
        }

        private void Timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed is raised on a thread-pool thread, so Close is marshalled onto the UI
            // dispatcher.
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                Close();
            }));
        }

        private void YesButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
            mainViewModel.ProcessPdfFromUrl(url);
        }

        private void NoButtonClick(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
