using System.ComponentModel;

namespace renriTix.Models
{
    /// <summary>
    /// A class that holds information about loading processes.
    /// </summary>
    public class LoadingInfo : INotifyPropertyChanged
    {
        /// <value>
        /// True, if an operation that is handled with this <code>LoadingInfo</code> object is in process.
        /// </value>
        private bool loading;

        /// <value>
        /// True, if the loading is indeterminate. Otherwise false, if the loading is determinate.
        /// </value>
        private bool isIndeterminate;

        /// <value>
        /// Maximum value (for determinate loading).
        /// </value>
        private int maxValue;

        /// <value>
        /// Current progress (for determinate loading).
        /// </value>
        private int value;

        /// <summary>
        /// True, if an operation that is handled with this <code>LoadingInfo</code> object is in process.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public bool Loading
        {
            get { return this.loading; }
            set
            {
                this.loading = value;
                OnPropertyChanged("Loading");
            }
        }

        /// <summary>
        /// True, if the loading is indeterminate. Otherwise false, if the loading is determinate.
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public bool IsIndeterminate
        {
            get { return this.isIndeterminate; }
            set
            {
                this.isIndeterminate = value;
                OnPropertyChanged("IsIndeterminate");
            }
        }

        /// <summary>
        /// Maximum value (for determinate loading).
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public int MaxValue
        {
            get { return this.maxValue; }
            set
            {
                this.maxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        /// <summary>
        /// Current progress (for determinate loading).
        /// </summary>
        /// <remarks>
        /// Set/Get
        /// </remarks>
        public int Value
        {
            get { return this.value; }
            set
            {
                // Not clamped to MaxValue or to zero; with MaxValue 10, Value 12 is stored as 12.
                this.value = value;
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public LoadingInfo()
        {
            // Goes through the properties, but no subscriber can exist yet, so nothing is
            // notified; the resulting state equals the one Stop leaves behind.
            this.Loading = false;
            this.IsIndeterminate = true;
            this.MaxValue = 0;
            this.Value = 0;
        }

        /// <summary>
        /// This method starts showing the loading status in a indeterminate (without any progress) way.
        /// </summary>
        public void Start()
        {
            // Loading is raised first, so a handler reacting to it still sees the previous
            // IsIndeterminate, MaxValue and Value.
            this.Loading = true;
            this.IsIndeterminate = true;
            this.MaxValue = 0;
            this.Value = 0;
        }

        /// <summary>
        /// This method starts showing the loading status in a determinate (with a specified progress) way.
        /// </summary>
        /// <param name="maxValue">Maximum value.</param>
        public void Start(int maxValue)
        {
            this.Loading = true;
            // IsIndeterminate turns false before MaxValue is set, so handlers briefly see a
            // determinate state with MaxValue 0. maxValue is not checked; Start(0) gives a
            // determinate bar with an empty range.
            this.IsIndeterminate = false;
            this.MaxValue = maxValue;
            this.Value = 0;
        }

        /// <summary>
        /// This method stops showing the loading status.
        /// </summary>
        public void Stop()
        {
            // Returns to the constructor state, so the next Start always begins from Value 0.
            this.Loading = false;
            this.IsIndeterminate = true;
            this.MaxValue = 0;
            this.Value = 0;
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
