/*
 * Holds a message to show the user, with an optional command and a string named CommandPath. Every
 * setter stores the value and raises PropertyChanged with that property's name so bound views
 * refresh. The event fires even when the new value equals the old one.
 */
using System.ComponentModel;
using System.Windows.Input;

namespace renriTix.Models
{
    public class FeedbackMessage : INotifyPropertyChanged
    {
        private string message;

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                OnPropertyChanged("Message");
            }
        }
        private ICommand command;

        public ICommand Command
        {
            get { return command; }
            set
            {
                command = value;
                OnPropertyChanged("Command");
            }
        }
        private string commandPath;

        public string CommandPath
        {
            get { return commandPath; }
            set
            {
                commandPath = value;
                OnPropertyChanged("CommandPath");
            }
        } 

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The name passed must match the property name exactly, because bindings look up the
        /// changed property by that string.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
        }
     }
}
