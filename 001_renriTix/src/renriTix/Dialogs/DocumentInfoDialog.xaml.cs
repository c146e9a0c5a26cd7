/*
 * Lets the user view or edit a document's information through data binding, and reports whether
 * they confirmed. The DocumentInfo passed in becomes the binding source. Save only closes the
 * dialog with a true result, so the caller decides what to do with the object.
 */
namespace renriTix.Dialogs
{
    using Models;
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

    public partial class DocumentInfoDialog : Window
    {
        private DocumentInfo info;

        public DocumentInfo Info
        {
            get { return this.info; }
            set { this.info = value; }
        }

        public DocumentInfoDialog(DocumentInfo info)
        {
            this.InitializeComponent();

            this.Info = info;

            this.DataContext = this.Info;
        }

        private void Save(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
