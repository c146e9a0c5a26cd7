/*
 * Holds the viewer's layout state: maximum width and height, a zoom level and the container's
 * size. Each setter raises PropertyChanged with its own name. Zoom is clamped to the range -10 to
 * 10. The constructor writes the defaults straight into the fields, so creating an instance raises
 * no events.
 */
using System;
using System.ComponentModel;

namespace renriTix.Models
{
    public class ViewerSettings : INotifyPropertyChanged
    {
        private double maxWidth;

        public double MaxWidth
        {
            get { return maxWidth; }
            set
            {
                maxWidth = value;
                OnPropertyChanged("MaxWidth");
            }
        }
        private double maxHeight;

        public double MaxHeight
        {
            get { return maxHeight; }
            set
            {
                maxHeight = value;
                OnPropertyChanged("MaxHeight");
            }
        }

        private int zoom;

        public int Zoom
        {
            get { return zoom; }
            set {
                // Out-of-range values are clamped rather than rejected: 15 stores 10, -12 stores
                // -10, and 3 stores 3. The event fires in every case.
                if (value > 10)
                {
                    zoom = 10;
                }
                else if (value < -10)
                {
                    zoom = -10;
                }
                else
                {
                    zoom = value;
                }
                OnPropertyChanged("Zoom");
            }
        }

        private double containerWidth;

        public double ContainerWidth
        {
            get { return containerWidth; }
            set {
                containerWidth = value;
                OnPropertyChanged("ContainerWidth");
            }
        }
        private double containerHeight;

        public double ContainerHeight
        {
            get { return containerHeight; }
            set { 
                containerHeight = value;
                OnPropertyChanged("ContainerHeight");
            }
        }


        public ViewerSettings()
        {
            // Defaults: width capped at 1000, height at 9999, and zoom 0. The container sizes stay
            // 0 until they are set.
            this.maxWidth = 1000.00;
            this.maxHeight = 9999.00;
            this.zoom = 0; // no zoom
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this,
                    new PropertyChangedEventArgs(propertyName));
        }

    }
}
