namespace Welririx.GIS
{
	using System;
	using System.Xml;
	using System.Drawing;
	using System.Text;
	using System.IO;
    using System.Collections.Generic;
	
	/// <summary>
	/// A dataset containing the fullpath to the tile image as produced 
	/// by the tile export, it's min xy max zy extent if world coordinates, 
	/// the column in the quad tree and the row in the quad tree.
	/// </summary>
	public class MapTileDataset
	{
		/// <summary>
		/// Appends one tile image with the given path and extent. Duplicate paths are not checked.
		/// </summary>
		public void AddImage (string p_sPath, MapExtent p_oExtent)
		{
			MapTileImage image = new MapTileImage();
			image.Path = p_sPath;
			image.Extent = p_oExtent;
			TileImages.Add(image);
		}


		/// <summary>
		/// Returns an xml serialization of the dataset and its' collection of images,
		/// using the element name DATASET.
		/// </summary>
		/// <returns></returns>
        public string ToXML()
        {
            return ( ToXML(null) );
        }
        /// <summary>
        /// Returns an xml serialization of the dataset and its' collection of images.
        /// </summary>
        /// <param name="p_sEleName">The element name to use (if null = DATASET).</param>
        /// <returns></returns>
        public string ToXML(string p_sEleName)
		{
			string strXML = "";
			string sMethodName = "MapTileDataset.ToXML";

			try 
			{
				StringBuilder oStringBuilder = new StringBuilder();
				StringWriter oStringWriter = new StringWriter(oStringBuilder);
				XmlTextWriter oXMLWriter = new XmlTextWriter(oStringWriter);
				
                // Only null falls back to DATASET. Any other name is used as given, even one that
                // ListFromXML will not pick up.
                p_sEleName = (p_sEleName == null) ? "DATASET" : p_sEleName;
                oXMLWriter.WriteStartElement(p_sEleName);

				oXMLWriter.WriteAttributeString("name", this.Name);

				// IMAGES and its IMG children are written raw, whereas the name attribute above is
				// escaped by the writer.
				oXMLWriter.WriteRaw("<IMAGES>");
				foreach (MapTileImage oMapTileImage in this.TileImages)
				{
					// InvariantCulture keeps a dot as the decimal separator whatever the thread
					// culture, e.g. 1234.5 is never written as "1234,5".
					oXMLWriter.WriteRaw (string.Format (System.Globalization.CultureInfo.InvariantCulture, "<IMG path=\"{0}\" minx=\"{1}\" miny=\"{2}\" maxx=\"{3}\" maxy=\"{4}\" />", oMapTileImage.Path, oMapTileImage.Extent.Min.X, oMapTileImage.Extent.Min.Y, oMapTileImage.Extent.Max.X, oMapTileImage.Extent.Max.Y));
				}
				oXMLWriter.WriteRaw("</IMAGES>");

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
		/// Restores a mapTiledataset from a given XML string.
		/// </summary>
		/// <param name="p_sXML">The XML string.</param>
		public void FromXML(string p_sXML)
		{
			string sMethodName = "MapTileDataset.FromXML";

			try 
			{
				XmlDocument oXDoc = new XmlDocument();
				oXDoc.XmlResolver = null;
				oXDoc.LoadXml(p_sXML);
				
				XmlNode oNode = oXDoc.DocumentElement;

				Name = XmlUtils.ExtractAttributeValueAsString(oNode, sMethodName, null, "name");

				// The path is relative to the root, so only IMG elements directly under its IMAGES
				// child are read.
				XmlNodeList oNodes = XmlUtils.GetNodes(oNode, sMethodName, "IMAGES/IMG", false);
				foreach (XmlNode oTileImgNode in oNodes)
				{
					MapTileImage oMapTileImage = new MapTileImage();

					oMapTileImage.Path = XmlUtils.ExtractAttributeValueAsString(oTileImgNode, sMethodName, null, "path");

					oMapTileImage.Extent.Min.X = XmlUtils.ExtractAttributeValueAsDouble(oTileImgNode, sMethodName, null, "minx");
					oMapTileImage.Extent.Min.Y = XmlUtils.ExtractAttributeValueAsDouble(oTileImgNode, sMethodName, null, "miny");
					oMapTileImage.Extent.Max.X = XmlUtils.ExtractAttributeValueAsDouble(oTileImgNode, sMethodName, null, "maxx");
					oMapTileImage.Extent.Max.Y = XmlUtils.ExtractAttributeValueAsDouble(oTileImgNode, sMethodName, null, "maxy");

					// Images are appended, not replaced, so calling FromXML twice on one instance
					// duplicates them.
					TileImages.Add(oMapTileImage);
				}
			}
			catch (System.Exception p_oException)
			{
				MapUtils.ThrowException("Exception in " + sMethodName, p_oException);
			}
		}

		/// <summary>
		/// Returns an XML string containing a list of datasets.
		/// </summary>
		/// <param name="p_oList">The list of datesets.</param>
		/// <returns></returns>
		public static string ListToXML(List<MapTileDataset> p_oList)
		{
			string strXML = "";

			string sMethodName = "MapTileDataset.ListToXML";

			try 
			{
				// An empty list yields "<DATASETS></DATASETS>". A null list throws inside the try
				// and is rethrown wrapped.
				strXML += "<DATASETS>";
                foreach (MapTileDataset oItem in p_oList)
				{
					strXML += oItem.ToXML();
				}
				strXML += "</DATASETS>";
			}
			catch (System.Exception p_oException)
			{
				MapUtils.ThrowException("Exception in " + sMethodName, p_oException);
			}

			return (strXML);
		}
		
		/// <summary>
		/// Returns a list of MapTileDatasets from a given XML string.
		/// </summary>
		/// <param name="p_sXML">The XML string.</param>
		/// <returns></returns>
		public static List<MapTileDataset> ListFromXML(string p_sXML)
		{
			List<MapTileDataset> oItems = new List<MapTileDataset>();

			const string sMethodName = "MapTileDataset.ListFromXML";

			try 
			{
				XmlDocument oXDoc = new XmlDocument();
				oXDoc.XmlResolver = null;
				oXDoc.LoadXml(p_sXML);

                // Only direct children named DATASET are read, so datasets written under a custom
                // element name through ToXML(name) are skipped.
                XmlNodeList oNodes = oXDoc.DocumentElement.SelectNodes("DATASET");
				foreach (XmlNode oNode in oNodes)
				{
					MapTileDataset oItem = new MapTileDataset();
					// Each node is serialised back to text and parsed again by FromXML.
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
	
        // create an inner class that encapsulates each generated image, it's full path, and it's extent
        public class MapTileImage
        {
		    /// <summary>
		    /// The full path of the image.
		    /// </summary>
		    public string Path = "";

		    /// <summary>
		    /// Gets/Sets the extent.
		    /// </summary>
		    public MapExtent Extent = new MapExtent();
        }
		
        // the tiled export creates a collection of these image extent objects
		/// <summary>
		/// The collection of Image extents,they may not all be disjoint...
		/// </summary>
		public List<MapTileImage>	TileImages = new List<MapTileImage>();

		/// <summary>
		/// The Name of the dataset.
		/// </summary>
		public string Name = "";

		/// <summary>
		/// The default Ctor.
		/// </summary>
		public MapTileDataset()
		{
		}
	}
}
