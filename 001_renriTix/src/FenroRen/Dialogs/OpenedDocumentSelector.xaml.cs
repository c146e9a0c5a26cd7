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

    public class OpenedDocumentSelector : Window, IComponentConnector, IStyleConnector
    {
        internal Button saveButton;
        private bool _contentLoaded;

        public OpenedDocumentSelector(ObservableCollection<Models.Document> openedDocuments)
        {
            this.InitializeComponent();

            this.DataContext = openedDocuments;
        }

        private void ToggleSelection(object sender, System.Windows.RoutedEventArgs e)
        {
            var document = (Models.Document)((System.Windows.Controls.Button)sender).DataContext;
            document.ToBeAddedToEditor = !document.ToBeAddedToEditor;
        }

        private void Accept(object sender, System.Windows.RoutedEventArgs e)
        {
            this.DialogResult = true;
        }


        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
                return;
            this._contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new Uri("/renriTix;component/dialogs/openeddocumentselector.xaml", UriKind.Relative));
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            if (connectionId == 2)
            {
                this.saveButton = (Button)target;
                this.saveButton.Click += new RoutedEventHandler(this.Accept);
            }
            else
                this._contentLoaded = true;
        }


        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IStyleConnector.Connect(int connectionId, object target)
        {
            if (connectionId != 1)
                return;
            ((System.Windows.Controls.Button)target).Click += new RoutedEventHandler(this.ToggleSelection);
        }
    }
}
