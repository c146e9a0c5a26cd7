/*
 * Lets the user mark which opened documents should be added to the editor. The caller's collection
 * is the binding source. Each item's button toggles the ToBeAddedToEditor flag directly on that
 * Document, and the caller reads the flags afterward.
 */
namespace renriTix.Dialogs
{
    using System;
    using System.CodeDom.Compiler;
    using System.Collections.ObjectModel;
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

    public partial class OpenedDocumentSelector : Window
    {
        public OpenedDocumentSelector(ObservableCollection<Models.Document> openedDocuments)
        {
            this.InitializeComponent();

            this.DataContext = openedDocuments;
        }

        private void ToggleSelection(object sender, System.Windows.RoutedEventArgs e)
        {
            // The button's DataContext is the Document item it was generated for, inherited from
            // the list binding.
            var document = (Models.Document)((System.Windows.Controls.Button)sender).DataContext;
            // The flag changes at once, so it stays changed even if the dialog is later closed
            // without Accept.
            document.ToBeAddedToEditor = !document.ToBeAddedToEditor;
        }

        private void Accept(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
