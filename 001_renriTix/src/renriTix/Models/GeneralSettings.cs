using System.ComponentModel;
using renriTix.Tools;

namespace renriTix.Models
{
    /// <summary>
    /// A class that holds the user's general settings.
    /// </summary>
    public class GeneralSettings : INotifyPropertyChanged
    {
        /// <value>
        /// Available languages
        /// </value>
        private AvailableLanguages selectedLanguage;

        /// <value>
        /// True, if automatic updates are enabled.
        /// </value>
        private bool automaticUpdates = true;

        /// <summary>
        /// Available languages
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public AvailableLanguages SelectedLanguage
        {
            // Until set, this holds the AvailableLanguages member whose value is 0.
            get { return this.selectedLanguage; }
            set
            {
                this.selectedLanguage = value;
                OnPropertyChanged("SelectedLanguage");
            }
        }

        /// <summary>
        /// True, if automatic updates are enabled.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public bool AutomaticUpdates
        {
            // Initialised to true, so automatic updates stay on unless turned off.
            get { return this.automaticUpdates; }
            set
            {
                this.automaticUpdates = value;
                // Raised on every assignment, even when the value is unchanged.
                OnPropertyChanged("AutomaticUpdates");
            }
        }

        /// <summary>
        /// An event that is raised when a property changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This method raises the PropertyChanged event.
        /// </summary>
        /// <param name="propertyName">Name of property that changed.</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
