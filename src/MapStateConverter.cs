/*
 * A TypeConverter that turns a MapState into a MAP XML string and parses such a string back.
 * ConvertTo writes the scalar settings as attributes. It then appends child elements by calling
 * each member type's ToXML or ListToXML, and adds LODS, GROUPS and SELGROUP built with LINQ to XML
 * into the same writer. ConvertFrom builds a new MapState, reads the attributes, and hands each
 * child element to the matching FromXML or ListFromXML. Children are found by name, so their order
 * does not matter when reading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;

namespace Welririx.GIS
{
	public class MapStateConverter:TypeConverter
	{
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			// This is true when a string can be assigned to sourceType, which covers string itself
			// and object.
			return sourceType.IsAssignableFrom(typeof(string));
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			// String is sealed, so only a string destination passes.
			return typeof(string).IsAssignableFrom(destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			MapState objState = null;
			// GetType runs before the try block, so a null value throws NullReferenceException
			// directly. Any other non-string source throws NotSupportedException.
			if (this.CanConvertFrom(context, value.GetType()))
			{
				try
				{
					objState = new MapState();
		
					string sXML = value as string;
					XmlDocument xmlDoc = new XmlDocument();
					xmlDoc.XmlResolver = null;
					xmlDoc.LoadXml(sXML);
				
					XmlNode xnCurrent;

					xnCurrent = xmlDoc.DocumentElement;
					objState.MapDrawerID = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "mapdrawerid");
					objState.MapDrawerItemID = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "mapdraweritemid");
					objState.MapID = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "mapid");
					objState.Title = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "title", false, "Map");
					objState.TileCacheURL = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "tilecacheurl", false, "http://localhost/mapservices/tilecache");
					objState.JsMixin = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "jsmixin", false, "");
					objState.JsLoad = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "jsload", false, "");
					objState.JsLoaded = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "jsloaded", false, "");
					objState.JsReady = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "jsready", false, "");
					objState.MapEngine = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "enginetype", false, "esri");
					objState.GeometryService = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "geometryservice", false, "");
					objState.SpatialReference = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "spatialreference", false, "3857");
					objState.GoogleMapsKey = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "googlemapskey", false, "");
					objState.BingMapsKey = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "bingmapskey", false, "");
					objState.TileExtension = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "tileextension", false, "gif");
					objState.MaxZoom = XmlUtils.ExtractAttributeValueAsInt(xnCurrent, "MapState.ConvertFrom", null, "maxzoom", false, 7);
					objState.LinearUnit = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "linearunit", false, "Feet");
					objState.MapImage = XmlUtils.ExtractAttributeValueAsString(xnCurrent, "MapState.ConvertFrom", null, "mapimage", false, "");
				
					// MapExtent.FromXML ignores the root element's name, so CURRENTEXTENT and
					// FULLEXTENT only decide which extent gets filled.
					XmlNode currentExtent = xmlDoc.DocumentElement.SelectSingleNode("CURRENTEXTENT");
					if (currentExtent != null)
					{
						objState.CurrentExtent.FromXML(currentExtent.OuterXml);
					}
				
					XmlNode fullExtent = xmlDoc.DocumentElement.SelectSingleNode("FULLEXTENT");
					if (fullExtent != null)
					{
						objState.FullExtent.FromXML(fullExtent.OuterXml);
					}
				
					XmlNode xLayer = xmlDoc.DocumentElement.SelectSingleNode("LAYERS");
					if (xLayer != null)
					{
						objState.Layers = MapLayer.ListFromXML(xLayer.OuterXml);
					}
				
					XmlNode xDatasets = xmlDoc.DocumentElement.SelectSingleNode("DATASETS");
					if (xDatasets != null)
					{
						objState.Datasets = MapDataset.ListFromXML(xDatasets.OuterXml);
					}

					XmlNode xMarkers = xmlDoc.DocumentElement.SelectSingleNode("MARKERS");
					if (xMarkers != null)
					{
						// Markers are passed to AddMarkers instead of being assigned, unlike the
						// other lists.
						objState.AddMarkers(MapMarker.ListFromXML(xMarkers.OuterXml), true);
					}
				
					XmlNode xCommands = xmlDoc.DocumentElement.SelectSingleNode("COMMANDS");
					if (xCommands != null)
					{
						objState.Commands = MapCommand.ListFromXML(xCommands.OuterXml);
					}
				
					XmlNode xImages = xmlDoc.DocumentElement.SelectSingleNode("IMAGES");
					if (xImages != null)
					{
						objState.Images = MapImage.ListFromXML(xImages.OuterXml);
					}
				
					// MAPEVENT is the one required child: if it is missing, xnEvent is null,
					// reading OuterXml throws, and the catch passes that on. The other children
					// are optional, and when one is absent the new MapState keeps its own value.
					XmlNode xnEvent = xmlDoc.DocumentElement.SelectSingleNode("MAPEVENT");
					objState.Event.FromXML(xnEvent.OuterXml);

					XmlNode xOverlays = xmlDoc.DocumentElement.SelectSingleNode("OVERLAYS");
					if (xOverlays != null)
					{
						objState.Overlays = MapOverlay.ListFromXML(xOverlays.OuterXml);
					}

					XmlNode xnSelGroup = xmlDoc.DocumentElement.SelectSingleNode("SELGROUP");
					if (xnSelGroup != null)
					{
						// This undoes GroupsToXML, which escapes the group name with
						// XmlUtils.XmlEscapeString before writing it as element text.
						objState.SelectedGroup = XmlUtils.XmlUnEscapeString(xnSelGroup.InnerText);
					}
				
				}
				catch (System.Exception oError)
				{
					MapUtils.ThrowException(string.Format("Exception in {0}","MapState.ConvertFrom"), oError);
				}
			}
			else
			{
				throw new NotSupportedException();
			}
			return objState;
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			string r_sXML = null;
			if (this.CanConvertTo(context, destinationType))
			{
				try
				{
					// A value that is not a MapState becomes null here. The first attribute write
					// then throws inside the try, and the error surfaces through
					// MapUtils.ThrowException.
					MapState oState = value as MapState;

					StringBuilder strBuilder = new StringBuilder();
					StringWriter sw = new StringWriter(strBuilder);
					XmlTextWriter xw = new XmlTextWriter(sw);
					xw.WriteStartElement("MAP");
					// attributes
					xw.WriteAttributeString("mapdrawerid", oState.MapDrawerID);
					xw.WriteAttributeString("mapdraweritemid", oState.MapDrawerItemID);
					xw.WriteAttributeString("mapid", oState.MapID);
					xw.WriteAttributeString("title", oState.Title);
					xw.WriteAttributeString("tilecacheurl", oState.TileCacheURL);
					xw.WriteAttributeString("tileextension", oState.TileExtension);
					xw.WriteAttributeString("jsmixin", oState.JsMixin);
					xw.WriteAttributeString("jsload", oState.JsLoad);
					xw.WriteAttributeString("jsloaded", oState.JsLoaded);
					xw.WriteAttributeString("jsready", oState.JsReady);
					xw.WriteAttributeString("enginetype", oState.MapEngine);
					xw.WriteAttributeString("geometryservice", oState.GeometryService);
					xw.WriteAttributeString("spatialreference", oState.SpatialReference);
					xw.WriteAttributeString("googlemapskey", oState.GoogleMapsKey);
					xw.WriteAttributeString("bingmapskey", oState.BingMapsKey);
					xw.WriteAttributeString("maxzoom",oState.MaxZoom.ToString());
					xw.WriteAttributeString("linearunit", oState.LinearUnit);
					xw.WriteAttributeString("mapimage", oState.MapImage);
					// preevents and postevents are written only when non-empty, as comma-joined
					// lists, so ["a", "b"] becomes "a,b".
					if (oState.PreEvents.Count > 0)
					{
						xw.WriteAttributeString("preevents", string.Join(",", oState.PreEvents.ToArray()));
					}
					if (oState.PostEvents.Count > 0)
					{
						xw.WriteAttributeString("postevents", string.Join(",", oState.PostEvents.ToArray()));
					}
					// elements
					xw.WriteRaw(oState.CurrentExtent.ToXML("CURRENTEXTENT"));
					xw.WriteRaw(oState.FullExtent.ToXML("FULLEXTENT"));
					// WriteRaw inserts each member type's fragment as is, so every one of those
					// ToXML methods must produce well-formed XML without a declaration.
					xw.WriteRaw(MapLayer.ListToXML(oState.Layers));
					xw.WriteRaw(MapDataset.ListToXML(oState.Datasets));
					// Markers are written from FormatMarkersForDisplay() rather than from the
					// Markers list directly.
					xw.WriteRaw(MapMarker.ListToXML(oState.FormatMarkersForDisplay()));

					// Both helpers write through the same XmlTextWriter, which places GROUPS,
					// SELGROUP and LODS between the markers and the commands.
					GroupsToXML(oState, xw);
					LevelOfDetailsToXML(oState, xw);

					xw.WriteRaw(MapCommand.ListToXML(oState.Commands));					
					xw.WriteRaw(MapImage.ListToXML(oState.Images));
					xw.WriteRaw(oState.Event.ToXML());
					xw.WriteRaw(MapOverlay.ListToXML(oState.Overlays));

					xw.WriteEndElement();
		
					r_sXML = strBuilder.ToString();
				} 
				catch (System.Exception Ex) 
				{
					MapUtils.ThrowException("Exception in MapState.ConvertTo() ", Ex);
				}
			}
			else
			{
				throw new NotSupportedException();
			}
			return r_sXML;
		}

		// <LODS>
		// 	<LOD id="" resolution="" scale="" />
		// </LODS>
		private void LevelOfDetailsToXML(MapState oState, XmlTextWriter xw)
		{
			System.Xml.Linq.XElement xeLODS = null;
			// An empty LevelsOfDetail list writes nothing, so no LODS element appears.
			if (oState.LevelsOfDetail.Count > 0)
			{				
				var data = oState.LevelsOfDetail.Select((LevelOfDetail lod) =>
				{
					// Each LevelOfDetail becomes one LOD element: Level 3, Resolution 0.5 and
					// Scale 1000 give id="3" resolution="0.5" scale="1000". XAttribute formats the
					// decimals without regard to the current culture.
					return new System.Xml.Linq.XElement("LOD", new System.Xml.Linq.XAttribute("id", lod.Level), new System.Xml.Linq.XAttribute("resolution", lod.Resolution), new System.Xml.Linq.XAttribute("scale", lod.Scale));
				});

				xeLODS = new System.Xml.Linq.XElement("LODS", data);
				// WriteTo emits the element through the outer XmlTextWriter at its current
				// position.
				xeLODS.WriteTo(xw);
			}
		}

		// <GROUPS> <GROUP id display /> </GROUPS>
		// <SELGROUP>LayerGroup</SELGROUP>
		private void GroupsToXML(MapState oState, XmlTextWriter xw)
		{
			// WriteLayerGroups returns null for an empty dictionary, and GROUPS is then left out.
			System.Xml.Linq.XElement xeGroups = this.WriteLayerGroups(oState.LayerGroups);
			if (xeGroups != null)
			{
				xeGroups.WriteTo(xw);
			}

			// SELGROUP is written only when the selected group has visible text.
			if (!string.IsNullOrWhiteSpace(oState.SelectedGroup))
			{				
				// The name is escaped by XmlUtils.XmlEscapeString before XElement stores it as
				// text. ConvertFrom undoes that step with XmlUnEscapeString.
				var xeSelGroup = new System.Xml.Linq.XElement("SELGROUP", XmlUtils.XmlEscapeString(oState.SelectedGroup));
				xeSelGroup.WriteTo(xw);
			}
		}

		private System.Xml.Linq.XElement WriteLayerGroups(Dictionary<string, string> layerGroups)
		{
			System.Xml.Linq.XElement xelay = null;
			if (layerGroups.Count > 0)
			{
				// Each key/value pair becomes a GROUP with the key as id and the value as display,
				// both passed through XmlUtils.XmlEscapeString. The pairs follow the dictionary's
				// enumeration order.
				var data = layerGroups.Select((KeyValuePair<string,string> keyValue) =>
				{
					return new System.Xml.Linq.XElement("GROUP", new System.Xml.Linq.XAttribute("id", XmlUtils.XmlEscapeString(keyValue.Key)), new System.Xml.Linq.XAttribute("display", XmlUtils.XmlEscapeString(keyValue.Value)));
				});
				xelay = new System.Xml.Linq.XElement("GROUPS", data);
			}
			return xelay;
		}
	}
}
