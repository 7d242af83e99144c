namespace Welririx.GIS
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Represents a layer in a layer list.
    /// </summary>
    public class MapLayer
	{
	    /// <summary>
        /// The name of the layer.
	    /// </summary>
        public string Name;

    	/// <summary>
        /// The layer dataset in the layer.
	    /// </summary>
        public string Dataset;

        /// <summary>
        /// The visibility state of the layer.
        /// </summary>
        public MapObjectState State;

    	/// <summary>
        /// The previous state of the layer.
	    /// </summary>
        public MapObjectState PrevState;
    	
        /// <summary>
        /// Is the layer active?
        /// </summary>
        public bool Active;

        /// <summary>
        /// The type of the layer.
        /// </summary>
        public MapLayerType Type;

        /// <summary>
        /// Is the layer a feature layer?
        /// </summary>
        public bool IsFeature
        {
            get
            {
                // An empty or all-space LayerType counts as a feature layer. LayerType must not be
                // null, since Trim is called on it.
                if (LayerType.Trim().Length == 0)
                    return (true);

                // Otherwise "feature" must be one of the comma-separated tokens, so
                // "overlay,feature" is both a feature and an overlay layer.
                return (IsLayerType("feature"));
            }
        }

        /// <summary>
        /// True when "overlay" is one of the tokens. Unlike IsFeature, an empty LayerType is not an
        /// overlay.
        /// </summary>
        public bool IsOverlay
        {
            get
            {
                return IsLayerType("overlay");
            }
        }

        /// <summary>
        /// Tokens are trimmed and lowered before an exact match, so "Overlay, Feature" matches both
        /// "overlay" and "feature". checkType itself is not lowered, so callers must pass it in
        /// lower case.
        /// </summary>
        private bool IsLayerType(string checkType)
        {
            string[] parts = LayerType.Trim().ToLower().Split(',');
            foreach (string part in parts)
            {
                if (part.Trim() == checkType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if this layer is an overview label layer.
        /// </summary>
        public bool IsOverviewOnly
        {
            get
            {
                bool isOverview = false;

                //Checking for use of the flag "overview" 
                if (!String.IsNullOrEmpty(LayerType))
                {
                    var parts = LayerType.Split(',');

                    var oOverview =
                        from t in parts
                        where t.Trim().ToLower() == "overview"
                        select t;
                    
                    // True only when "overview" is the single token: "Overview" gives true, but
                    // "overview,overlay" gives false.
                    if (oOverview.Count() > 0 && parts.Count() == 1)
                    {
                        return true;
                    }
                }

                // Reached for null, empty or multi-token strings; isOverview is never changed, so
                // this is always false.
                return (isOverview);
            }
        }

        /// <summary>
        /// Returns an XML serialization of the layer.
        /// </summary>
        /// <returns></returns>
        public string ToXML()
        {
            string strXML = "";
            
            try
            {
                StringBuilder oStringBuilder = new StringBuilder();
                using ( StringWriter oStringWriter = new StringWriter(oStringBuilder) )
                {
                    // No WriteStartDocument call, so the result is a bare LAYER element with no
                    // XML declaration. ListToXML relies on this to concatenate several of them.
                    using ( XmlTextWriter oXMLWriter = new XmlTextWriter( oStringWriter ) )
                    {                        
                        oXMLWriter.WriteStartElement("LAYER");

                        oXMLWriter.WriteAttributeString("name", Name);
                        oXMLWriter.WriteAttributeString("dataset", Dataset);
                        oXMLWriter.WriteAttributeString("state", State.ToString());
                        oXMLWriter.WriteAttributeString("prevstate", PrevState.ToString());
                        // FromXML reads this back against "1".
                        oXMLWriter.WriteAttributeString("active", (Active) ? "1" : "0");
                        // Written in lower case; FromXML parses the enum ignoring case, so it
                        // round-trips.
                        oXMLWriter.WriteAttributeString("type", Type.ToString().ToLower());
                        oXMLWriter.WriteAttributeString("commandid", CommandID);
                        oXMLWriter.WriteAttributeString("layertype", LayerType);
                        // Invariant culture keeps "." as the decimal separator whatever the server
                        // culture.
                        oXMLWriter.WriteAttributeString("opacity", Opacity.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        oXMLWriter.WriteAttributeString("minzoom", MinZoom.ToString());
                        oXMLWriter.WriteAttributeString("maxzoom", MaxZoom.ToString());
                            
                        oXMLWriter.WriteEndElement();

                        strXML = oStringBuilder.ToString();
                    }
                }
            }
            catch (System.Exception p_oException)
            {
                MapUtils.ThrowException("Exception in MapLayer.ToXML", p_oException);
            }

            return (strXML);
        }

        /// <summary>
        /// Reads the layer from xml.
        /// </summary>
        /// <param name="p_sXML">The xml string.</param>
        public void FromXML(string p_sXML)
        {
            string sMethodName = "MapLayer.FromXML";
			
            try 
            {
                XmlDocument oXDoc = new XmlDocument();
                // With no resolver, external resources referenced by the document are not fetched
                // while loading.
                oXDoc.XmlResolver = null;
                oXDoc.LoadXml(p_sXML);
			
                Name = XmlUtils.ExtractAttributeValueAsString(oXDoc.DocumentElement, sMethodName, null, "name");
                Dataset = XmlUtils.ExtractAttributeValueAsString(oXDoc.DocumentElement, sMethodName, null, "dataset");
                
                string strReadState = XmlUtils.ExtractAttributeValueAsString(oXDoc.DocumentElement, sMethodName, null, "state");
				// state and prevstate are effectively required, because Enum.Parse throws on an
				// empty or unknown name. Case is ignored.
				State = (MapObjectState) Enum.Parse( typeof(MapObjectState), strReadState, true );
				
                string strReadPrevState = XmlUtils.ExtractAttributeValueAsString(oXDoc.DocumentElement, sMethodName, null, "prevstate");
			    PrevState = (MapObjectState) Enum.Parse( typeof(MapObjectState), strReadPrevState, true );

                // "1" is the value ToXML writes for true.
                Active = XmlUtils.ExtractAttributeValueAsBool(oXDoc.DocumentElement, sMethodName, null, "active", "1");

                string strType = XmlUtils.ExtractAttributeValueAsString(oXDoc.DocumentElement, sMethodName, null, "type");
				this.Type = (MapLayerType) Enum.Parse( typeof(MapLayerType), strType, true );
                CommandID = XmlUtils.ExtractAttributeValueAsString(oXDoc.DocumentElement, sMethodName, null, "commandid");

                // These attributes are optional. Missing ones fall back to zoom 0, layertype
                // "overlay" and opacity 1.0, the same defaults the fields start with.
                MinZoom = XmlUtils.ExtractAttributeValueAsInt( oXDoc.DocumentElement, sMethodName, null, "minzoom", false, 0 );
                MaxZoom = XmlUtils.ExtractAttributeValueAsInt( oXDoc.DocumentElement, sMethodName, null, "maxzoom", false, 0 );
                LayerType = XmlUtils.ExtractAttributeValueAsString(oXDoc.DocumentElement, sMethodName, null, "layertype", false, "overlay");
                Opacity = XmlUtils.ExtractAttributeValueAsDouble( oXDoc.DocumentElement, sMethodName, null, "opacity", false, 1.0 );
			}
			catch (System.Exception p_oException)
			{
				MapUtils.ThrowException("Exception in " + sMethodName, p_oException);
			}
		}

		/// <summary>
		/// Returns an XML string containing a list of serialization of the layers.
		/// </summary>
		/// <param name="p_oList">The list of layers to convert to XML.</param>
		/// <returns></returns>
		public static string ListToXML(List<MapLayer> p_oList)
		{
			// An empty list gives "<LAYERS></LAYERS>". The wrapper tags are added as raw text
			// around each layer's serialized element.
			string strXML = "";

			string sMethodName = "MapLayer.ListToXML";

			try 
			{
				strXML += "<LAYERS>";
				foreach (MapLayer oMapLayer in p_oList)
				{
					strXML += oMapLayer.ToXML();
				}
				strXML += "</LAYERS>";
			}
			catch (System.Exception p_oException)
			{
				MapUtils.ThrowException("Exception in " + sMethodName, p_oException);
			}

			return (strXML);
		}

		/// <summary>
		/// Returns a list of MapLayers from a given XML string.
		/// </summary>
		/// <param name="p_sXML">The XML string.</param>
		/// <returns></returns>
		public static List<MapLayer> ListFromXML(string p_sXML)
		{
			List<MapLayer> oItems = new List<MapLayer>();

			string sMethodName = "MapLayer.ListFromXML";

			try 
			{
				XmlDocument oXDoc = new XmlDocument();
				oXDoc.XmlResolver = null;
				oXDoc.LoadXml(p_sXML);

                // Only direct LAYER children of the root are read; the root element's own name is
                // not checked.
                XmlNodeList oNodes = oXDoc.DocumentElement.SelectNodes("LAYER");
				foreach (XmlNode oNode in oNodes)
				{
					MapLayer oLayer = new MapLayer();
					// Each node is re-parsed from its OuterXml so that FromXML sees it as the
					// document element.
					oLayer.FromXML(oNode.OuterXml);
					oItems.Add(oLayer);
				}
			}
			catch (System.Exception p_oException)
			{
				MapUtils.ThrowException("Exception in " + sMethodName, p_oException);
			}

			return (oItems);
		}

        /// <summary>
        /// The CommandID of the layer, if valid.
        /// </summary>
        public string CommandID;

        /// <summary>
        /// The layer-type (i.e. overlay, feature, overview).
        /// This is a comma seperated string, allowing multiple layer types.
        /// </summary>
        public string LayerType = "overlay";

        /// <summary>
        /// Gets/Sets the MinZoom for the layer.
        /// </summary>
        public int MinZoom;

        /// <summary>
        /// Gets/Sets the MaxZoom for the layer.
        /// </summary>
        public int MaxZoom;

        /// <summary>
        /// The percentage opacity for this layer from 0 to 1.
        /// </summary>
        public double Opacity = 1;
    }
}
