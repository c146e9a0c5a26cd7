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

    public class FeedbackDialog : Window, IComponentConnector
    {
        private bool cancelButtonVisible;
        internal Label question;
        private bool _contentLoaded;

        public bool showCancelButton
        {
            get { return this.cancelButtonVisible; }
            set { this.cancelButtonVisible = value; }
        }

        public FeedbackDialog(string question, bool showCancelButton = false)
        {
            this.InitializeComponent();

            this.question.Content = question;
            this.showCancelButton = showCancelButton;

            this.DataContext = this;
        }

        private void okButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            base.DialogResult = new bool?(true);
        }


        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
                return;
            this._contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new Uri("/renriTix;component/dialogs/feedback/feedbackdialog.xaml", UriKind.Relative));
        }


        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    this.question = (Label)target;
                    break;
                case 2:
                    ((System.Windows.Controls.Button)target).Click += new RoutedEventHandler(this.okButton_Click);
                    break;
                case 3:
                    ((System.Windows.Controls.Button)target).Click += new RoutedEventHandler(this.okButton_Click);
                    break;
                default:
                    this._contentLoaded = true;
                    break;
            }
        }
    }
}
