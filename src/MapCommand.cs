/*
 * Round-trips a map command through a flat XML element. ToXML writes each field as an attribute of
 * a COMMAND element, with optional FILTERS/FILTER children, and FromXML parses such a fragment
 * back onto the same instance. ListToXML and ListFromXML wrap these per-item methods for a
 * COMMANDS collection, so parsing a list means re-parsing each COMMAND node's OuterXml. Every
 * method passes its failures to MapUtils.ThrowException together with its method name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Data;
using System.IO;


namespace Welririx.GIS
{
	public class MapCommand
	{	
		public string ID = "";
		public MapCommandType Type;
		public string Text = "";
		public MapObjectState State;
		public string MapItems = "";
		public string Rule = "";
		public string MarkMoniker = "";
		public string AppletMoniker = "";
		public string QueryMoniker = "";
		/// <summary>
		/// FromXML appends to this list rather than replacing it, so parsing into an instance that
		/// already has filters keeps the old ones as well.
		/// </summary>
		public List<MapCommandFilter> Filters = new List<MapCommandFilter>(); 
		public string PopupMessage = "";
		public bool CloseMap = true;
		public Int32 MinimumFeatureCount = 0;
		 

		public MapCommand()
		{
		}

		/// <summary>
		/// Serializes the object to xml
		/// </summary>
		public string ToXML()
		{
			string r_sXML = "" ;

			try 
			{
				StringBuilder strBuilder = new StringBuilder();
				StringWriter sw = new StringWriter(strBuilder);
				// WriteStartDocument is never called, so the output has no XML declaration. That
				// lets ListToXML and MapStateConverter embed it with plain string concatenation or
				// WriteRaw.
				XmlTextWriter xw = new XmlTextWriter(sw);

				xw.WriteStartElement("COMMAND");

				xw.WriteAttributeString("id", this.ID);
				xw.WriteAttributeString("type", this.Type.ToString());
				xw.WriteAttributeString("text", this.Text);
				xw.WriteAttributeString("rule", this.Rule);
				xw.WriteAttributeString("markmoniker", this.MarkMoniker);
				xw.WriteAttributeString("appletmoniker", this.AppletMoniker);
				xw.WriteAttributeString("state", this.State.ToString());
				xw.WriteAttributeString("querymoniker", this.QueryMoniker);
				xw.WriteAttributeString("popupmessage", this.PopupMessage);
				// Booleans are encoded as "1" or "0" rather than "True" or "False".
				xw.WriteAttributeString("closemap", (this.CloseMap ? "1" : "0"));
				xw.WriteAttributeString("minimumfeaturecount", this.MinimumFeatureCount.ToString());

				// A null or empty Filters list writes no FILTERS element at all, and FromXML reads
				// that back as no filters.
				if (this.Filters != null && this.Filters.Count > 0)
				{
					xw.WriteStartElement("FILTERS");
					foreach (MapCommandFilter oFilter in this.Filters)
					{
						xw.WriteStartElement("FILTER");
						xw.WriteAttributeString("type", oFilter.FilterType.ToString());
						xw.WriteAttributeString("key", oFilter.Key);
						// Filter values pass through XmlUtils.XmlEscapeString before they are
						// written, and FromXML reverses this with XmlUnEscapeString.
						xw.WriteAttributeString("value", XmlUtils.XmlEscapeString(oFilter.Value));
						xw.WriteEndElement();
					}
					xw.WriteEndElement();
				}

				// LAST ITEM
				xw.WriteEndElement();
		
				r_sXML = strBuilder.ToString();
			} 
			catch (System.Exception Ex) 
			{
				MapUtils.ThrowException("Exception in MapCommand.ToXML", Ex);
			}
			return r_sXML;
		}

		/// <summary>
		/// Sets the values of the object from xml
		/// </summary>
		public void FromXML(string p_sXML)
		{
			string sMethodName = "MapCommand.FromXML";

			try 
			{
				XmlDocument xmlDoc = new XmlDocument();
				// With XmlResolver cleared, LoadXml does not fetch external DTDs or entities.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(p_sXML);			
				XmlNode xnCurrent;

				xnCurrent = xmlDoc.DocumentElement;
				this.ID = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "id");
				string sCmdType = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "type", false, "");
				// Enum.Parse ignores case here, so the name written by ToString parses back. An
				// empty or unknown name throws ArgumentException, which the catch passes to
				// MapUtils.ThrowException.
				this.Type = (MapCommandType)Enum.Parse(typeof(MapCommandType), sCmdType, true);
				this.Text = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "text", false, "");
				this.Rule = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "rule", false, "");
				this.MarkMoniker = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "markmoniker", false, "");
				this.AppletMoniker = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "appletmoniker", false, "");
				string sState = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "state", false, "");
				// The same rule applies to state: the text must name a MapObjectState member.
				this.State = (MapObjectState)Enum.Parse(typeof(MapObjectState), sState, true);
				this.QueryMoniker = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "querymoniker", false, "");
				this.PopupMessage = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "popupmessage", false, "");
				this.CloseMap = Welririx.GIS.XmlUtils.ExtractAttributeValueAsBool(xnCurrent, sMethodName, null, "closemap", "1");
				this.MinimumFeatureCount = Welririx.GIS.XmlUtils.ExtractAttributeValueAsInt(xnCurrent, sMethodName, null, "minimumfeaturecount", false, 0);

				XmlNodeList xList = xmlDoc.DocumentElement.SelectNodes("FILTERS/FILTER ");
				if (xList != null && xList.Count > 0)
				{
					MapCommandFilter oFilter;
					string sFilterType;

					foreach (XmlNode xnFiltersItem in xList)
					{
						oFilter = new MapCommandFilter();

						sFilterType = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnFiltersItem, sMethodName, null, "type");
						// Each filter's type must name a MapFilterType member, matched without
						// regard to case.
						oFilter.FilterType = (MapFilterType)Enum.Parse(typeof(MapFilterType), sFilterType, true);
						oFilter.Key = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnFiltersItem, sMethodName, null, "key", false, "");
						oFilter.Value = Welririx.GIS.XmlUtils.XmlUnEscapeString(Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnFiltersItem, sMethodName, null, "value", false, ""));
						this.Filters.Add(oFilter);
					}

				}

			}
			catch (System.Exception Ex) 
			{
				MapUtils.ThrowException("Exception in " + sMethodName, Ex);
			}
		}


		/// <summary>
		/// Serializes a generic list to xml
		/// </summary>
		public static string ListToXML(List<MapCommand> p_oItems)
		{
			string r_sXML = "";
			string sMethodName = "MapCommand.ListToXML";
			
			try 
			{
				// The XML is built by string concatenation. An empty list gives
				// "<COMMANDS></COMMANDS>", and a null list throws inside the try.
				r_sXML += "<COMMANDS>";
				foreach (MapCommand item in p_oItems)
				{
					r_sXML += item.ToXML();
				}
				r_sXML += "</COMMANDS>";
				
			} 
			catch (System.Exception Ex) 
			{
				MapUtils.ThrowException("Exception in " + sMethodName, Ex);
			}
		
			return r_sXML;
		}

		/// <summary>
		/// Sets the values of a generic list from xml
		/// </summary>
		public static List<MapCommand> ListFromXML(string p_sItems)
		{
			List<MapCommand> r_oItems = new List<MapCommand>();
			string sMethodName = "MapCommand.ListFromXML";

			try 
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(p_sItems);
			
				// Only direct COMMAND children of the root are taken, and the root's own name is
				// not checked. Each node is re-loaded into a fresh MapCommand, so every item
				// starts with an empty Filters list.
				XmlNodeList nlItems = xmlDoc.DocumentElement.SelectNodes("COMMAND");
				
				MapCommand item;
				foreach (XmlNode xnItem in nlItems)
				{
					item = new MapCommand();
					item.FromXML(xnItem.OuterXml);
					r_oItems.Add(item);
				}
			} 
			catch (System.Exception Ex) 
			{
				MapUtils.ThrowException("Exception in " + sMethodName, Ex);
			}
			return r_oItems;
		}
	}
}
