namespace Welririx.GIS
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;
    using System.Xml;
    using System.ComponentModel;

    /// <summary>
    /// Represents a point in any coordinate system. 
    /// Also provides convenience methods to convert to/from string and xml formats.
    /// </summary>
    public partial class MapPoint : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when X, Y or Z changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            // Copied to a local so that a handler removed on another thread between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;

            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        private double m_dblX;
        /// <summary>
        /// The x-value.
        /// </summary>
        [Bindable(true)] 
        public double X
        {
            get
            {
                return(m_dblX);
            }
            set
            {
                m_dblX = value; 
                // Raised on every set, even when the value is unchanged; the same holds for Y and
                // Z.
                OnPropertyChanged("X");
            }
        }

        private double m_dblY;
        /// <summary>
        /// The y-value.
        /// </summary>
        [Bindable(true)] 
        public double Y
        {
            get
            {
                return(m_dblY);
            }
            set
            {
                m_dblY = value; 
                OnPropertyChanged("Y");
            }
        }

        private double m_dblZ;
        /// <summary>
        /// The z-value.
        /// </summary>
        [Bindable(true)] 
        public double Z
        {
            get
            {
                return(m_dblZ);
            }
            set
            {
                m_dblZ = value; 
                OnPropertyChanged("Z");
            }
        }

        /// <summary>
        /// Is the point valid?  Valid if at least one if the x, y, or z values
        /// are not 0.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // A point exactly at the origin counts as unset. MapMarker.Center and
                // FormatMarkersForDisplay rely on this to skip or recompute centers.
                bool bIsSet = ((X != 0) || (Y != 0) || (Z != 0));

                return (bIsSet);
            }
        }


        /// <summary>
        /// Default Ctor.
        /// </summary>
		public MapPoint()
        {

        }

        /// <summary>
        /// Three arg Ctor.
        /// </summary>
        /// <param name="p_X">The x-value.</param>
        /// <param name="p_Y">The y-value.</param>
        /// <param name="p_Z">The z-value.</param>
		public MapPoint (double p_X, double p_Y, double p_Z)
		{
			// Assigning through the properties raises PropertyChanged, but no handler can be
			// attached yet.
			X = p_X; Y = p_Y; Z = p_Z;
		}

        /// <summary>
        /// Two arg Ctor.
        /// </summary>
        /// <param name="p_X">The x-value.</param>
        /// <param name="p_Y">The y-value.</param>
        public MapPoint (double p_X, double p_Y)
        {
            // Z stays 0.
            X = p_X; Y = p_Y;
        }

    }
}
