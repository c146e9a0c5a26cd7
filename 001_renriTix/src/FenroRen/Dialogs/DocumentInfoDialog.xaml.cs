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

    public class DocumentInfoDialog : Window, IComponentConnector
    {
        private DocumentInfo info;
        internal TextBox Title;
        internal TextBox Author;
        internal TextBox Subject;
        internal TextBox Keywords;
        internal Button saveButton;
        private bool _contentLoaded;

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
            this.DialogResult = new bool?(true);
        }


        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
                return;
            this._contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new Uri("/renriTix;component/dialogs/documentinfo/documentinfodialog.xaml", UriKind.Relative));
        }


        [EditorBrowsable(EditorBrowsableState.Never)]
        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.Title = (TextBox)target;
                    break;
                case 2:
                    this.Author = (TextBox)target;
                    break;
                case 3:
                    this.Subject = (TextBox)target;
                    break;
                case 4:
                    this.Keywords = (TextBox)target;
                    break;
                case 5:
                    this.saveButton = (Button)target;
                    this.saveButton.Click += new RoutedEventHandler(this.Save);
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
