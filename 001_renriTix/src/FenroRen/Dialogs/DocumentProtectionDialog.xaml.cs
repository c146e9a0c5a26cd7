namespace renriTix.Dialogs
{
    using Models;
    using Services;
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
    using Tools;

    public class DocumentProtectionDialog : Window, IComponentConnector
    {
        private DocumentProtection protection;
        internal PasswordBox OwnerPassword;
        internal PasswordBox OwnerPasswordRepeat;
        internal CheckBox AdvancedConfig;
        internal PasswordBox UserPassword;
        internal CheckBox PermitAccessibilityExtractContent;
        internal CheckBox PermitAnnotations;
        internal CheckBox PermitAssembleDocument;
        internal CheckBox PermitExtractContent;
        internal CheckBox PermitFormsFill;
        internal CheckBox PermitFullQualityPrint;
        internal CheckBox PermitModifyDocument;
        internal CheckBox PermitPrint;
        internal Button saveButton;
        private bool _contentLoaded;

        public DocumentProtection Protection
        {
            get { return this.protection; }
            set { this.protection = value; }
        }

        public DocumentProtectionDialog(DocumentProtection protection)
        {
            this.InitializeComponent();

            this.Protection = protection;

            this.DataContext = this.Protection;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            this.OwnerPassword.Focus();
        }


        private void Save(object sender, System.Windows.RoutedEventArgs e)
        {
            if (string.IsNullOrWhiteSpace(this.OwnerPassword.Password))
            {
                DialogService.OpenFeedbackDialog(renriTix.Tools.Language.Instance[TranslationConstants.INSERT_OWNER_PASSWORD_ADVISE], false);
                return;
            }

            if (string.IsNullOrWhiteSpace(this.OwnerPasswordRepeat.Password))
            {
                DialogService.OpenFeedbackDialog(renriTix.Tools.Language.Instance[TranslationConstants.REPEAT_OWNER_PASSWORD_ADVISE], false);
                return;
            }

            if (this.OwnerPassword.Password != this.OwnerPasswordRepeat.Password)
            {
                DialogService.OpenFeedbackDialog(renriTix.Tools.Language.Instance[TranslationConstants.OWNER_PASSWORDS_NOT_MATCHING], false);
                return;
            }

            if (this.Protection.AdvancedConfig && string.IsNullOrWhiteSpace(this.UserPassword.Password))
            {
                DialogService.OpenFeedbackDialog(renriTix.Tools.Language.Instance[TranslationConstants.INSERT_USER_PASSWORD_ADVISE], false);
                return;
            }

            this.Protection.OwnerPassword = this.OwnerPassword.Password;
            this.Protection.UserPassword = this.UserPassword.Password;

            this.DialogResult = new bool?(true);
        }


        [DebuggerNonUserCode]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
                return;
            this._contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new Uri("/renriTix;component/dialogs/documentprotection/documentprotectiondialog.xaml", UriKind.Relative));
        }


        [DebuggerNonUserCode]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        void IComponentConnector.Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    ((DocumentProtectionDialog)target).ContentRendered += new EventHandler(this.Window_ContentRendered);
                    break;
                case 2:
                    this.OwnerPassword = (PasswordBox)target;
                    break;
                case 3:
                    this.OwnerPasswordRepeat = (PasswordBox)target;
                    break;
                case 4:
                    this.AdvancedConfig = (CheckBox)target;
                    break;
                case 5:
                    this.UserPassword = (PasswordBox)target;
                    break;
                case 6:
                    this.PermitAccessibilityExtractContent = (CheckBox)target;
                    break;
                case 7:
                    this.PermitAnnotations = (CheckBox)target;
                    break;
                case 8:
                    this.PermitAssembleDocument = (CheckBox)target;
                    break;
                case 9:
                    this.PermitExtractContent = (CheckBox)target;
                    break;
                case 10:
                    this.PermitFormsFill = (CheckBox)target;
                    break;
                case 11:
                    this.PermitFullQualityPrint = (CheckBox)target;
                    break;
                case 12:
                    this.PermitModifyDocument = (CheckBox)target;
                    break;
                case 13:
                    this.PermitPrint = (CheckBox)target;
                    break;
                case 14:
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
