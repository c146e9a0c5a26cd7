/*
 * Asks the user to choose among TripleInput values and stores the choice in SelectedInput. Each
 * button carries a TripleInput name in its Tag. One shared click handler parses that name and
 * closes the dialog.
 */
namespace renriTix.Dialogs
{
    using renriTix.Services;
    using renriTix.Tools;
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

    public partial class TripleInputDialog : Window
    {
        private string message;
        private TripleInput selectedInput;

        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        public TripleInput SelectedInput
        {
            get { return this.selectedInput; }
            set { this.selectedInput = value; }
        }

        public TripleInputDialog(string message = "")
        {
            this.InitializeComponent();

            this.Message = message;
            // Defaults to Cancel so that closing the window without a button reports Cancel.
            this.SelectedInput = TripleInput.Cancel;

            this.DataContext = this;
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The Tag is parsed case-insensitively. If the text does not parse, the previous
            // selection is kept. DialogResult is true for every button, so callers must check
            // SelectedInput rather than the result.
            if (Enum.TryParse<TripleInput>((sender as System.Windows.Controls.Button).Tag.ToString(), true, out TripleInput selectedInput))
                this.SelectedInput = selectedInput;
            this.DialogResult = true;
        }
    }
}
