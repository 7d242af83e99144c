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
    public class MapPoint : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised when X, Y or Z changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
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
			X = p_X; Y = p_Y; Z = p_Z;
		}

        /// <summary>
        /// Two arg Ctor.
        /// </summary>
        /// <param name="p_X">The x-value.</param>
        /// <param name="p_Y">The y-value.</param>
        public MapPoint (double p_X, double p_Y)
        {
            X = p_X; Y = p_Y;
        }

		/// <summary>
		/// Returns an xml element that represents the point (no schema).
		/// </summary>
		/// <returns></returns>
		public string ToXML()
		{
            StringBuilder oStringBuilder = new StringBuilder();

			string strXPath = "MapPoint.ToXML";
			
			try 
			{
                StringWriter oStringWriter = new StringWriter(oStringBuilder);
                XmlTextWriter oXMLWriter = new XmlTextWriter(oStringWriter);

                oXMLWriter.WriteStartElement("POINT");

                oXMLWriter.WriteAttributeString("x", X.ToString());
                oXMLWriter.WriteAttributeString("y", Y.ToString());

                oXMLWriter.WriteEndElement();
            }
			catch (System.Exception p_oException)
            {
				MapUtils.ThrowException("Exception in " + strXPath, p_oException);
			}

			return(oStringBuilder.ToString());
		}
        /// <summary>
        /// Sets this point with data from an XML string.
        /// </summary>
        /// <param name="p_sXML">The XML string.</param>
        public void FromXML(string p_sXML)
        {
            const string strXPath = "MapPoint.FromXML";

            XmlTextReader oXmlReader = null;

            try 
            { 
                oXmlReader = new XmlTextReader(new StringReader(p_sXML));
                oXmlReader.XmlResolver = null;
                while (oXmlReader.Read()) 
                {
                    switch (oXmlReader.Name) 
                    {
                        case ("POINT"):
                            this.X = XmlUtils.GetAttributeValueAsDouble(oXmlReader, "x", 0);
                            this.Y = XmlUtils.GetAttributeValueAsDouble(oXmlReader, "y", 0);
                            break;
                    }
                }
             }
             catch (System.Exception p_oException)
             {
                 MapUtils.ThrowException("Exception in " + strXPath, p_oException);
             }
            finally
            {
                if (oXmlReader != null)
                    oXmlReader.Close();
                }
        }
        /// <summary>
        /// Converts a list of MapPoint objects to XML.
        /// </summary>
        /// <param name="p_oPoints">The list of points to convert.</param>
        /// <returns></returns>
        public static string ListToXML(List<MapPoint> p_oPoints)
        {
            return (ListToXML(p_oPoints, null));
        }

        /// <summary>
        /// Converts a list of MapPoint objects to XML.
        /// </summary>
        /// <param name="p_oPoints">The list of points to convert.</param>
        /// <param name="p_sEleName">The element name to use (default = POINTS).</param>
        /// <returns></returns>
        public static string ListToXML(List<MapPoint> p_oPoints, string p_sEleName)
        {
            StringBuilder oStringBuilder = new StringBuilder();

            const string strXPath = "MapPoint.ListToXML";

            p_sEleName = (p_sEleName == null) ? "POINTS" : p_sEleName;

            try 
            { 
                oStringBuilder.Append("<" + p_sEleName + ">");
                foreach (MapPoint p_oMapPoint in p_oPoints)
                {
                    oStringBuilder.Append("<POINT x=\"" + p_oMapPoint.X + "\" y=\"" + p_oMapPoint.Y  + "\"/>");
                }
                oStringBuilder.Append("</" + p_sEleName + ">");
             }
             catch (System.Exception p_oException)
             {
                 MapUtils.ThrowException("Exception in " + strXPath, p_oException);
             }

            return (oStringBuilder.ToString());
        }

        /// <summary>
        /// Converts a list of MapPoint objects from XML.
        /// </summary>
        /// <param name="p_sPointsXML">The XML string containing the list of points.</param>
        /// <returns></returns>
        public static List<MapPoint> ListFromXML(string p_sPointsXML)
        {
            List<MapPoint> p_oPoints = new List<MapPoint>();

            const string strXPath = "MapPoint.ListFromXML";

            XmlTextReader oXmlReader = null;

            try 
            { 
                if (p_sPointsXML != null && p_sPointsXML.Length > 0)
                {
                    oXmlReader = new XmlTextReader(new StringReader(p_sPointsXML));
                    oXmlReader.XmlResolver = null;
                    while (oXmlReader.Read()) 
                    {
                        switch (oXmlReader.Name) 
                        {
                            case ("POINT"):
                                {
                                    p_oPoints.Add 
                                        (
                                        new MapPoint 
                                            (
                                            XmlUtils.GetAttributeValueAsDouble(oXmlReader, "x", 0), 
                                            XmlUtils.GetAttributeValueAsDouble(oXmlReader, "y", 0) 
                                            )
                                        );
                                }
                                break;
                        }
                    }
                }
             }
             catch (System.Exception p_oException)
             {
                 MapUtils.ThrowException("Exception in " + strXPath, p_oException);
             }
            finally
            {
                if (oXmlReader != null)
                    oXmlReader.Close();
                }

            return (p_oPoints);
        }
    }
}
