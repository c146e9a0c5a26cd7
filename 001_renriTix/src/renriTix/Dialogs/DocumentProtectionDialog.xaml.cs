/*
 * Collects owner and user passwords for protecting a document and writes them into the
 * DocumentProtection passed in. The model is the binding source for the other fields. The password
 * boxes are read by hand in Save, because WPF's PasswordBox.Password cannot be bound. Save checks
 * the input in order, shows a localized message for the first problem, and leaves the dialog open.
 */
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

    public partial class DocumentProtectionDialog : Window
    {
        private DocumentProtection protection;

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

        /// <summary>
        /// Focus waits until the content is rendered so the owner password box can take keyboard
        /// input.
        /// </summary>
        private void Window_ContentRendered(object sender, EventArgs e)
        {
            this.OwnerPassword.Focus();
        }


        private void Save(object sender, System.Windows.RoutedEventArgs e)
        {
            // Whitespace-only input counts as missing.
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

            // A user password is required only in the advanced configuration. Otherwise an empty
            // user password is accepted and still copied below.
            if (this.Protection.AdvancedConfig && string.IsNullOrWhiteSpace(this.UserPassword.Password))
            {
                DialogService.OpenFeedbackDialog(renriTix.Tools.Language.Instance[TranslationConstants.INSERT_USER_PASSWORD_ADVISE], false);
                return;
            }

            // The model is changed only after every check passes, so a rejected Save leaves the
            // protection object as it was.
            this.Protection.OwnerPassword = this.OwnerPassword.Password;
            this.Protection.UserPassword = this.UserPassword.Password;

            this.DialogResult = true;
        }
    }
}
