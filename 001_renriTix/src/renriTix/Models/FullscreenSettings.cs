using System.ComponentModel;

namespace renriTix.Models
{
    /// <summary>
    /// A class that holds the user's fullscreen settings.
    /// </summary>
    public class FullscreenSettings : INotifyPropertyChanged
    {
        /// <value>
        /// True, when the fullscreen mode should show just one page. Otherwise false, when the fullscreen mode should show two pages.
        /// </value>
        private bool onePageMode;

        /// <summary>
        /// True, when the fullscreen mode should show just one page. Otherwise false, when the fullscreen mode should show two pages.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public bool OnePageMode
        {
            // Defaults to false, which means two-page mode until it is set.
            get { return this.onePageMode; }
            set
            {
                this.onePageMode = value;
                // Raised on every assignment, even when the value is unchanged.
                OnPropertyChanged("OnePageMode");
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
            // PropertyChanged is null while nobody subscribes; the check skips raising in that
            // case.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
