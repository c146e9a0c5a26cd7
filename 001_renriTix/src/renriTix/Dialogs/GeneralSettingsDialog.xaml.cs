/*
 * Lets the user change the language and automatic-update choices on a copy of the settings passed
 * in, so the caller's object is untouched unless it takes GeneralSettings after a true result. The
 * window binds to itself and shows the version of the running assembly. Picking a language applies
 * it to the application at once, before Save is pressed.
 */
using renriTix.Models;
using renriTix.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace renriTix.Dialogs
{
    /// <summary>
    /// Lógica de interacción para GeneralSettingsDialog.xaml
    /// </summary>
    public partial class GeneralSettingsDialog : Window
    {
        private GeneralSettings generalSettings;

        public IEnumerable<AvailableLanguages> LanguageOptions
        {
            // Lists every AvailableLanguages value, sorted by underlying value, and builds a new
            // sequence on each read.
            get { return Enum.GetValues(typeof(AvailableLanguages)).Cast<AvailableLanguages>(); }
        }

        public GeneralSettings GeneralSettings
        {
            get { return generalSettings; }
            set { generalSettings = value; }
        }

        public GeneralSettingsDialog(GeneralSettings generalSettings)
        {
            InitializeComponent();
            Version.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            GeneralSettings = new GeneralSettings { SelectedLanguage = generalSettings.SelectedLanguage, AutomaticUpdates = generalSettings.AutomaticUpdates };
            this.DataContext = this;
        }

        private void LanguageSelector_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            renriTix.Tools.Language.Change(GeneralSettings.SelectedLanguage);
        }
        private void Save(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
