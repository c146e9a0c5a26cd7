/*
 * Asks one question and reads a password from a masked box. The caller gets the text through
 * Answer after OK closes the window with a true result. Once the window has rendered, the box gets
 * focus with its content selected.
 */
using System;
using System.Windows;

namespace renriTix.Dialogs
{
    /// <summary>
    /// Lógica de interacción para SimplePasswordDialog.xaml
    /// </summary>
    public partial class SimplePasswordDialog : Window
    {
        public string Answer
        {
            get { return answer.Password; }
        }

        public SimplePasswordDialog(string question)
        {
            InitializeComponent();
            this.question.Content = question;
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            answer.SelectAll();
            answer.Focus();
        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
