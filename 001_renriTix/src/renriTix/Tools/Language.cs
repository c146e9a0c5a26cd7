/*
 * Serves localized texts through one shared instance whose indexer reads the Strings resources in
 * Strings.Culture. Change swaps that culture and raises a change for the indexer, so texts bound
 * to it refresh.
 */
using renriTix.Resources;
using System.ComponentModel;
using System.Globalization;

namespace renriTix.Tools
{
    /// <summary>
    /// Gives the texts of Resources/Strings in the chosen language.
    /// </summary>
    public class Language : INotifyPropertyChanged
    {
        private static readonly Language instance = new Language();

        public static Language Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Looks the name up in the current culture; ResourceManager returns null for a name it
        /// lacks.
        /// </summary>
        public string this[string name]
        {
            get { return Strings.ResourceManager.GetString(name, Strings.Culture); }
        }

        public static void Change(AvailableLanguages language)
        {
            switch (language)
            {
                case AvailableLanguages.Deutsch:
                    Strings.Culture = new CultureInfo("de");
                    break;
                case AvailableLanguages.Español:
                    Strings.Culture = new CultureInfo("es");
                    break;
                // Any other value, English included, falls back to English.
                default:
                    Strings.Culture = new CultureInfo("en");
                    break;
            }
            // Item[] is the property name WPF bindings use for an indexer, so bindings to this
            // indexer read their texts again.
            instance.OnPropertyChanged("Item[]");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
