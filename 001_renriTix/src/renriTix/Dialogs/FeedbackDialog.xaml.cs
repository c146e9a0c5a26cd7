/*
 * Shows a message with an OK button and optionally a Cancel button. The dialog itself is the
 * binding source, so the markup can read showCancelButton. Only OK sets DialogResult. Any other
 * way of closing makes ShowDialog return false.
 */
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

    public partial class FeedbackDialog : Window
    {
        private bool cancelButtonVisible;

        public bool showCancelButton
        {
            get { return this.cancelButtonVisible; }
            set { this.cancelButtonVisible = value; }
        }

        public FeedbackDialog(string question, bool showCancelButton = false)
        {
            this.InitializeComponent();

            this.question.Content = question;
            // Set before DataContext is assigned, because the property raises no change
            // notification and the binding only reads it when the context is attached.
            this.showCancelButton = showCancelButton;

            this.DataContext = this;
        }

        private void okButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            base.DialogResult = true;
        }
    }
}
