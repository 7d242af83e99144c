namespace Welririx.GIS
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Represents an overlay. I.e. polygons, lines, points.
    /// </summary>
    public class MapOverlay
	{
		/// <summary>
		/// The feature type of this overlay.
		/// </summary>
		public MapFeatureType FeatureType;

        /// <summary>
        /// The overlay CTor.
        /// </summary>
        public MapOverlay() : this("", MapFeatureType.none, new List<MapPoint>()) { }
	    /// <summary>
        /// The overlay contains one list of MapPoint objects.
        /// </summary>
        public List<MapPoint> Points = new List<MapPoint>();
		/// <summary>
		/// The name of the overlay (arbitrary).
		/// </summary>
		public string Name = "";
		/// <summary>
        /// The MapOverlay overloaded Ctor.
		/// </summary>
		/// <param name="p_sName">The name of the overlay.</param>
		/// <param name="p_oFeatureType">The feature type to use.</param>
        /// <param name="p_oPoints">The points collection to use in the new overlay.</param>
        public MapOverlay(string p_sName, MapFeatureType p_oFeatureType, List<MapPoint> p_oPoints)
		{
			Name = p_sName;
            // Keeps the caller's list reference, not a copy, so later changes to that list show in
            // this overlay.
            Points = p_oPoints;
			FeatureType = p_oFeatureType;
		}
			/// <summary>
		/// Returns an XML serialization of the overlay.
		/// </summary>
		/// <returns></returns>
		public string ToXML()
		{
			string strXML = "";

			string sMethodName = "MapOverlay.ToXML";

			try 
			{
				StringBuilder oStringBuilder = new StringBuilder();
				StringWriter oStringWriter = new StringWriter(oStringBuilder);
				// No WriteStartDocument call, so the output is a bare OVERLAY element that
				// ListToXML can concatenate.
				XmlTextWriter oXMLWriter = new XmlTextWriter(oStringWriter);

				
				oXMLWriter.WriteStartElement("OVERLAY");

				oXMLWriter.WriteAttributeString("name", this.Name);

				// Written with the enum's own casing; FromXML parses it ignoring case.
				oXMLWriter.WriteAttributeString("type", this.FeatureType.ToString());

				// WriteRaw inserts the points XML unescaped as a child element that FromXML reads
				// back as POINTS.
				oXMLWriter.WriteRaw(MapPoint.ListToXML(this.Points));

				oXMLWriter.WriteEndElement();

				strXML = oStringBuilder.ToString();

			}
			catch (System.Exception p_oException)
			{
				MapUtils.ThrowException("Exception in " + sMethodName, p_oException);
			}

			return (strXML);
		}
		/// <summary>
		/// Reads the overly from an XML string.
		/// </summary>
		/// <param name="p_sXML">The XML string.</param>
		public void FromXML(string p_sXML)
		{
			string sMethodName = "MapOverlay.FromXML";

			try 
			{
				XmlDocument oXDoc = new XmlDocument();
				oXDoc.XmlResolver = null;
				oXDoc.LoadXml(p_sXML);

				this.Name = XmlUtils.ExtractAttributeValueAsString(oXDoc.DocumentElement, sMethodName, null, "name", false, "");

				string sType = XmlUtils.ExtractAttributeValueAsString(oXDoc.DocumentElement, sMethodName, null, "type", false, "");
				
				// An empty or unknown type makes Enum.Parse throw, so type is effectively
				// required.
				this.FeatureType = (MapFeatureType) Enum.Parse( typeof(MapFeatureType), sType, true );

				// The OVERLAY element is expected to contain a POINTS child, because its OuterXml
				// is read directly.
				XmlNode oNode = XmlUtils.GetNode(oXDoc.DocumentElement, sMethodName, "POINTS", false );

				// Replaces the whole Points list rather than adding to it.
				Points = MapPoint.ListFromXML(oNode.OuterXml);
			}
			catch (System.Exception p_oException)
			{
				MapUtils.ThrowException("Exception in " + sMethodName, p_oException);
			}
		}

		/// <summary>
		/// Returns an XML string containing the list of overlays.
		/// </summary>
		/// <param name="p_oOverlays">The list of overlays.</param>
		/// <returns></returns>
		public static string ListToXML(List<MapOverlay> p_oOverlays)
		{
			string strXML = "";

			string sMethodName = "MapOverlay.ListToXML";

			try 
			{
				// An empty list gives "<OVERLAYS></OVERLAYS>".
				strXML += "<OVERLAYS>";
				foreach (MapOverlay oItem in p_oOverlays)
				{
					strXML += oItem.ToXML();
				}
				strXML += "</OVERLAYS>";
			}
			catch (System.Exception p_oException)
			{
				MapUtils.ThrowException("Exception in " + sMethodName, p_oException);
			}

			return (strXML);
		}
		
		/// <summary>
		/// Returns a list of overlays from a given XML string.
		/// </summary>
		/// <param name="p_sXML">The XML string.</param>
		/// <returns></returns>
		public static List<MapOverlay> ListFromXML(string p_sXML)
		{
			List<MapOverlay> oItems = new List<MapOverlay>();

			const string sMethodName = "MapOverlay.ListFromXML";

			try 
			{
                XmlDocument oXDoc = new XmlDocument();
				oXDoc.XmlResolver = null;
				oXDoc.LoadXml(p_sXML);

                // Only direct OVERLAY children are read. Each is re-parsed on its own after the
                // default constructor sets type none.
                XmlNodeList oNodes = oXDoc.DocumentElement.SelectNodes("OVERLAY");
				foreach (XmlNode oNode in oNodes)
				{
					MapOverlay oItem = new MapOverlay();
					oItem.FromXML(oNode.OuterXml);
					oItems.Add(oItem);
				}
			}
			catch (System.Exception p_oException)
			{
				MapUtils.ThrowException("Exception in " + sMethodName, p_oException);
			}

			return (oItems);
		}
    }
}
