/*
 * Connects the editor window to an EditorViewModel, built from the main view model's opened
 * documents and current document and set as DataContext. Closing goes through the view model. A
 * close that the window starts is cancelled and turned into ExitCommand. Only the
 * EditorCanBeClosed event sets canBeClosed and really closes the window. A path passed with that
 * event then shows a saved-images feedback if it is a folder, or is otherwise opened as a
 * document, and null does neither.
 */
using renriTix.Tools;
using renriTix.ViewModels;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace renriTix.Views
{
    public partial class EditorWindow : Window
    {
        private readonly MainViewModel mainViewModel;
        private readonly EditorViewModel editorViewModel;
        private bool canBeClosed;

        public EditorWindow(MainViewModel mainViewModel)
        {
            InitializeComponent();
            this.mainViewModel = mainViewModel;
            editorViewModel = new EditorViewModel(mainViewModel.OpenedDocuments, mainViewModel.CurrentDocument);
            editorViewModel.NewImagePageAdded += EditorViewModel_NewImagePageAdded;
            editorViewModel.EditorCanBeClosed += EditorViewModel_EditorCanBeClosed;
            DataContext = editorViewModel;
        }

        private void EditorViewModel_NewImagePageAdded()
        {
            pagesScroller.ScrollToEnd();
        }

        private void EditorViewModel_EditorCanBeClosed(string path)
        {
            // Set before Close so that the Closing handler lets this close through, instead of
            // cancelling it and running ExitCommand again.
            canBeClosed = true;
            Close();
            if (path == null)
            {
                return;
            }
            if (Directory.Exists(path))
            {
                mainViewModel.ShowFeedback(FeedbackTypes.PdfImagesSaved, path);
            }
            else
            {
                mainViewModel.OpenDocument(path);
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!canBeClosed)
            {
                e.Cancel = true;
                // Deferred until Closing returns, because WPF refuses a Close call made while the
                // window is already closing, and the command could reach one through
                // EditorCanBeClosed.
                Dispatcher.BeginInvoke(new Action(() => editorViewModel.ExitCommand.Execute(null)));
            }
        }

        private void PageIndex_SourceUpdated(object sender, DataTransferEventArgs e)
        {
            editorViewModel.MovePageCommand.Execute(((TextBox)sender).DataContext);
        }

        private void PageIndex_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                ((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateSource();
            }
        }
    }
}
