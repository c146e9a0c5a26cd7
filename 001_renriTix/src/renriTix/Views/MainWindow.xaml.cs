using renriTix.Models;
using renriTix.ViewModels;
using System.Windows;

namespace renriTix.Views
{
    /// <summary>
    /// The main window: the viewer of the opened documents; its DataContext is a MainViewModel.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }

        private void Viewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ViewerSettings viewerSettings = ((MainViewModel)DataContext).ViewerSettings;
            viewerSettings.ContainerWidth = e.NewSize.Width - SystemParameters.VerticalScrollBarWidth;
            viewerSettings.ContainerHeight = e.NewSize.Height;
        }
    }
}
