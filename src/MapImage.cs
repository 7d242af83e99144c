namespace Welririx.GIS
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.IO;
    using System.Xml;
    using System.Drawing;

    /// <summary>
    /// Represents an image, such as an icon that represents a layer on the client-side UI.
    /// </summary>
    public class MapImage
	{
        /// <summary>
        /// The width of the image in pixels.
        /// </summary>
        public int Width;
        /// <summary>
        /// The height of the image in pixels.
        /// </summary>
        public int Height;
        /// <summary>
        /// The image type (File or other).
        /// </summary>
        public MapImageType ImageType;
        /// <summary>
        /// The file path of the image.
        /// </summary>
        public string File = "";
        /// <summary>
        /// The label of the image.
        /// </summary>
        public string Label = "";

		/// <summary>
		/// The default ctor.
		/// </summary>
        public MapImage() { }

        /// <summary>
        /// The MapImage CTOR that takes a MapImageType.
        /// </summary>
        /// <param name="p_eImageType">The image type; e.g. MapImageType.file.</param>	
        public MapImage(MapImageType p_eImageType)
        {
            this.ImageType = p_eImageType;
            
            // Only the file type gets the default icon, 16 by 16 pixels, with the label NA. Other
            // types keep empty strings and zero sizes.
            if (p_eImageType == MapImageType.file)
            {
                File = "Icon.gif";
                Width = 16;
                Height = 16;
                Label = "NA"; 
            }
        }
        /// <summary>
        /// Returns an XML serialization of the image.
        /// </summary>
        /// <returns></returns>
        public string ToXML()
        {
            string strXML = "";
            
            try
            {
                StringBuilder oStringBuilder = new StringBuilder();
                StringWriter oStringWriter = new StringWriter(oStringBuilder);
                XmlTextWriter oXMLWriter = new XmlTextWriter(oStringWriter);

                oXMLWriter.WriteStartElement("IMAGE");

                oXMLWriter.WriteAttributeString("file", File);
                oXMLWriter.WriteAttributeString("width", Width.ToString());
                oXMLWriter.WriteAttributeString("height", Height.ToString());
                // XmlEscapeString runs on the label before the writer escapes the attribute text
                // itself. FromXML reverses this step with XmlUnEscapeString, so the two calls must
                // change together.
                oXMLWriter.WriteAttributeString("label", XmlUtils.XmlEscapeString(Label));
                
                oXMLWriter.WriteEndElement();

                strXML = oStringBuilder.ToString();
            }
            catch (System.Exception p_oException)
            {
                MapUtils.ThrowException("Exception in MapImage.ToXML", p_oException);
            }

            return (strXML);
        }
        /// <summary>
        /// Reads an image from xml.
        /// </summary>
        /// <param name="p_sXML">The xml string.</param>
        public void FromXML(string p_sXML)
        {
            string sMethodName = "MapImage.FromXML";
			
 			try 
			{			
				XmlDocument oXDoc = new XmlDocument();
				// A null resolver stops the loader from fetching external DTDs or entities.
				oXDoc.XmlResolver = null;
				oXDoc.LoadXml(p_sXML);
			
                XmlNode oNode = oXDoc.DocumentElement;

                File = XmlUtils.ExtractAttributeValueAsString(oNode, sMethodName, null, "file");
                Width = XmlUtils.ExtractAttributeValueAsInt(oNode, sMethodName, null, "width");
                Height = XmlUtils.ExtractAttributeValueAsInt(oNode, sMethodName, null, "height");
                Label = XmlUtils.XmlUnEscapeString(XmlUtils.ExtractAttributeValueAsString(oNode, sMethodName, null, "label"));
			}
			catch (System.Exception p_oException)
			{
				MapUtils.ThrowException("Exception in " + sMethodName, p_oException);
			}
		}

        /// <summary>
        /// Returns an XML string containing a list of images serialization of the layers.
        /// </summary>
        /// <param name="p_oItems">The list of images to convert to XML.</param>
        /// <returns></returns>
        public static string ListToXML(List<MapImage> p_oItems)
        {
            string strXML = "";

            string sMethodName = "MapImage.ListToXML";

            try 
            {
                strXML += "<IMAGES>";
                // A null list ends in the catch block. An empty list gives an empty IMAGES
                // element.
                foreach (MapImage oItem in p_oItems)
                {
                    strXML += oItem.ToXML();
                }
                strXML += "</IMAGES>";
            }
            catch (System.Exception p_oException)
            {
                MapUtils.ThrowException("Exception in " + sMethodName, p_oException);
            }

            return (strXML);
        }

        /// <summary>
        /// Returns a list of MapImage objects from a given XML string.
        /// </summary>
        /// <param name="p_sItems">The XML string.</param>
        /// <returns></returns>
        public static List<MapImage> ListFromXML(string p_sItems)
        {
            List<MapImage> oItems = new List<MapImage>();

            string sMethodName = "MapImage.ListFromXML";

            try 
            {
                XmlDocument oXDoc = new XmlDocument();
                oXDoc.XmlResolver = null;
                oXDoc.LoadXml(p_sItems);

                // Only IMAGE elements directly under the root are read, and any other children are
                // ignored.
                XmlNodeList oNodes = oXDoc.DocumentElement.SelectNodes("IMAGE");
                foreach (XmlNode oNode in oNodes)
                {
                    MapImage oItem = new MapImage();
                    // Each node is parsed again on its own, so FromXML sees it as the document
                    // root.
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
