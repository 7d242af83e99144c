/*
 * Serializes a map event, made of a name, request data and response data, to a MAPEVENT element
 * and back. The REQUEST child carries command, buffer and marker attributes and embeds raw XML for
 * the extent, the point and the custom data. RESPONSE carries a single value attribute. FromXML
 * mirrors this layout and fills the existing Request and Response objects in place instead of
 * creating new ones.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Text;
using System.IO;

namespace Welririx.GIS
{
	public class MapEvent
	{
		public string Name = "";
		public MapRequest Request = new MapRequest();
		public MapResponse Response = new MapResponse();

		public MapEvent()
		{
		}

		/// <summary>
		/// Serializes the object to xml
		/// </summary>
		public string ToXML()
		{
			string r_sXML = "" ;
			const string sMethodName = "MapEvent.ToXML";

			try 
			{
				StringBuilder strBuilder = new StringBuilder();
				StringWriter sw = new StringWriter(strBuilder);
				XmlTextWriter xw = new XmlTextWriter(sw);

				xw.WriteStartElement("MAPEVENT");
				xw.WriteAttributeString("name", this.Name);
					xw.WriteStartElement("REQUEST");
					xw.WriteAttributeString("commandid", this.Request.CommandID);
					xw.WriteAttributeString("buffertarget", this.Request.BufferTarget);
					// Invariant culture keeps the decimal separator a period, so 2.5 is written as
					// "2.5" whatever the server locale.
					xw.WriteAttributeString("bufferdistance", this.Request.BufferDistance.ToString(System.Globalization.CultureInfo.InvariantCulture));
					string sMarkerIDs = "";
					// Marker IDs are joined with commas, so ["7", "12"] becomes "7,12". An empty
					// list writes an empty attribute.
					foreach (string sMarkerID in this.Request.MarkerIDs)
					{
						sMarkerIDs += ((sMarkerIDs.Length > 0) ? "," : "");
						sMarkerIDs += sMarkerID;
					}
					xw.WriteAttributeString("markerids", sMarkerIDs);
					xw.WriteRaw(Request.Extent.ToXML());
					xw.WriteRaw(Request.Point.ToXML());
						if (this.Request.CustomData != null)
						{
							// CustomData is inserted unescaped through its ToString, so any markup
							// inside it becomes child nodes of CUSTDATA, and FromXML reads it back
							// as InnerXml. The default "" still writes an empty CUSTDATA element;
							// only null leaves it out.
							xw.WriteRaw(string.Format("<CUSTDATA>{0}</CUSTDATA>", this.Request.CustomData));
						}									
					xw.WriteEndElement();
					xw.WriteStartElement("RESPONSE");
					xw.WriteAttributeString("value", this.Response.Value);
					xw.WriteEndElement();
				xw.WriteEndElement();
		
				r_sXML = strBuilder.ToString();
			} 
			catch (System.Exception Ex) 
			{
				MapUtils.ThrowException("Exception in " + sMethodName, Ex);
			}
			return r_sXML;
		}
		
		/// <summary>
		/// Sets the values of the object from xml
		/// </summary>
		public void FromXML(string p_sXML)
		{
			const string sMethodName = "MapEvent.FromXML";
			try 
			{
				XmlDocument  xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(p_sXML);
				XmlNode xnCurrent;

				this.Name = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xmlDoc.DocumentElement, sMethodName, null, "name");
				// The REQUEST element must exist. If it is missing, xnCurrent is null, the later
				// xnCurrent.SelectSingleNode call throws, and the catch passes that on.
				xnCurrent = xmlDoc.DocumentElement.SelectSingleNode("REQUEST");
				this.Request.CommandID = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "commandid", false, "");
				this.Request.BufferTarget = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "buffertarget", false, "");
				this.Request.BufferDistance = Welririx.GIS.XmlUtils.ExtractAttributeValueAsDouble(xnCurrent, sMethodName, null, "bufferdistance", false, 0.0d);
				string sMarkerIDs = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "markerids", false, "");
				// RemoveEmptyEntries drops blanks, so "7,,12" yields two IDs and an empty
				// attribute yields none. The IDs are appended to whatever MarkerIDs already holds.
				string[] aMarkerIDs = sMarkerIDs.Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
				this.Request.MarkerIDs.AddRange(aMarkerIDs);
				// EXTENT, POINT and CUSTDATA are optional. When one is absent, the matching
				// Request member keeps its current value.
				XmlNode xnExtent = xnCurrent.SelectSingleNode("EXTENT");
				if (xnExtent != null)
				{
					this.Request.Extent.FromXML(xnExtent.OuterXml);
				}
				XmlNode xnPoint = xnCurrent.SelectSingleNode("POINT");
				if (xnPoint != null)
				{
					this.Request.Point.FromXML(xnPoint.OuterXml);
				}
				XmlNode xnCustData = xnCurrent.SelectSingleNode("CUSTDATA");
				if (xnCustData != null)
				{
					this.Request.CustomData = xnCustData.InnerXml;
				}
				XmlNode xnResponse = xmlDoc.DocumentElement.SelectSingleNode("RESPONSE");
				if (xnResponse != null)
				{
					this.Response.Value = XmlUtils.ExtractAttributeValueAsString(xnResponse, sMethodName, null, "value", false, "");
				}
			} 
			catch (System.Exception Ex) 
			{
				MapUtils.ThrowException("Exception in " + sMethodName, Ex);
			}
		}

		/// <summary>
		/// Every reference member starts non-null, so ToXML can read MarkerIDs, Extent and Point on
		/// a freshly built event.
		/// </summary>
		public class MapRequest
		{

			public double BufferDistance;
			public string CommandID = "";
			public List<string> MarkerIDs = new List<string>();
			public MapExtent Extent = new MapExtent();
			public MapPoint Point = new MapPoint();
			public string BufferTarget = "";
			public object CustomData = "";

			//carries a request from map when user clicks on Mark
			public class Mark
			{
				public string WelririxType = "";
				public string WelririxKey = "";
			}
		}

		/// <summary>
		/// ToXML writes only Value; ObjValue is never put into the XML.
		/// </summary>
		public class MapResponse
		{
			public string  Value = "";
			public object ObjValue;

		}


	}
}
