/*
 * Links a business item, given by a type and a key, to a locate target, a layer feature and a set
 * of points, and serializes itself to a MARKER element and back. The center is computed lazily
 * from the points and cached until it is replaced. A single point is used as is, linear features
 * use a point on the line, and other types use the center of gravity. ToXML writes the center as
 * cx/cy and the points under POINTS and GLOWPOINTS. FromXML restores them and sets Center from
 * cx/cy instead of recomputing it. ListToXML and ListFromXML wrap the per-item methods in a
 * MARKERS element.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Welririx.GISLib;

namespace Welririx.GIS
{
    public class MapMarker : IGISMapMarker
    {
        /// <summary>
        /// Without these assignments the two auto-properties would start as null.
        /// </summary>
        public MapMarker()
        {
            this.WelririxType = "";
            this.WelririxKey = "";
        }

        /// <summary>
        /// Fields not passed here, such as Layer, FeatureID and Icon, keep their field-initializer
        /// defaults.
        /// </summary>
        public MapMarker(string p_sWelririxType, string p_sWelririxKey, string p_sLocateType, string p_sLocateKey, bool p_bNeedToLocate)
        {
            this.WelririxType = p_sWelririxType;
            this.WelririxKey = p_sWelririxKey;
            this.LocateType = p_sLocateType;
            this.LocateKey = p_sLocateKey;
            this.NeedToLocate = p_bNeedToLocate;
        }

        /// <summary>
        /// MapState.RemoveMarkersByIDs matches on this value, and ToXML writes it as markerid.
        /// </summary>
        public int MarkerID = 0;
        public bool NeedToLocate = true;
        public string WelririxType { get; set; }
        public string WelririxKey { get; set; }
        public string LocateType = "";
        public string LocateKey = "";
        public string Layer = "";
        public string FeatureID = "";
        public MapFeatureType FeatureType = MapFeatureType.point;
        public bool Selected = false;
        public int SelectionOrder = 0;
        public bool ShowInGrid = false;
        public bool HideWithLayer = false;
        public MapImage Icon = new MapImage();
        public string Text;

        /// <summary>
        /// Both setters accept null, but ToXML needs non-null lists because MapPoint.ListToXML
        /// enumerates them. The Center getter, by contrast, checks Points for null.
        /// </summary>
        private List<MapPoint> m_Points = new List<MapPoint>();
        private List<MapPoint> m_GlowPoints = new List<MapPoint>();

        /// <summary>
        /// Holds either an assigned center or the cached computed one. Its IsValid flag decides
        /// whether the getter recomputes.
        /// </summary>
        private MapPoint m_Center = new MapPoint();

        /// <summary>
        /// Get the center of the points.  For a multi point line, this is somewhere along the line,
        /// not necessarily centered.
        /// </summary>
        public MapPoint Center
        {
            get
            {
                // The center is recomputed only while the stored one is not valid and at least one
                // point exists. Once a valid center is stored, later changes to Points do not move
                // it.
                if (m_Center.IsValid == false && Points != null && Points.Count > 0)
                {
                    //this is not a line, so return the first point if there is 1 point
                    if (Points.Count == 1)
                    {
                        // This stores the list's own MapPoint object, so a change to Points[0]
                        // also changes the center.
                        m_Center = Points[0];
                    }
                    else if (this.FeatureType == MapFeatureType.linear)
                    {
                        // For this one exact pair of WelririxType and LocateType strings, the
                        // center comes from GlowPoints instead of Points, so GlowPoints must be
                        // filled for such markers.
                        if (this.WelririxType == "Welririx.WorkManagement.WorkOrder" && this.LocateType == "Welririx.AssetManagement.Roadway.Roadway")
                        {
                            // special case - highlight location found in points, but glow rest of the road
                            m_Center = MapUtils.GetCenterOfLine(GlowPoints);
                        }
                        else
                        {
                            m_Center = MapUtils.GetCenterOfLine(Points);
                        }
                    }
                    else
                    {
                        // Any non-linear feature with two or more points uses
                        // MapUtils.GetCenterOfGravity.
                        m_Center = MapUtils.GetCenterOfGravity(Points);
                    }

                }
                return m_Center;
            }
            set
            {
                m_Center = value;
            }
        }
        
        public List<MapPoint> Points
        {
            get
            {
                return m_Points;
            }
            set
            {
                m_Points = value;
            }
        }

        public List<MapPoint> GlowPoints
        {
            get
            {
                return m_GlowPoints;
            }
            set
            {
                m_GlowPoints = value;
            }
        }

        public string OverrideSymbologyPath { get; set; }

        public string Tag { get; set; }

		public string ToXML()
		{
			string r_sXML = "";
			string sMethodName = "MapMarker.ToXML";
			try 
			{
				StringBuilder strBuilder = new StringBuilder();
				StringWriter sw = new StringWriter(strBuilder);
				XmlTextWriter xw = new XmlTextWriter(sw);

				xw.WriteStartElement("MARKER");
				xw.WriteAttributeString("markerid", this.MarkerID.ToString());
				xw.WriteAttributeString("needtolocate", (this.NeedToLocate ? "1" : "0"));
				xw.WriteAttributeString("htype", this.WelririxType);
				xw.WriteAttributeString("hkey", this.WelririxKey);
				xw.WriteAttributeString("ltype", this.LocateType);
				xw.WriteAttributeString("lkey", this.LocateKey);
				xw.WriteAttributeString("layer", this.Layer);
				xw.WriteAttributeString("fid", this.FeatureID.ToString());
				xw.WriteAttributeString("featuretype", this.FeatureType.ToString());
				xw.WriteAttributeString("selected", (this.Selected ? "1" : "0"));
				xw.WriteAttributeString("selectionorder", this.SelectionOrder.ToString());
				xw.WriteAttributeString("showingrid", (this.ShowInGrid ? "1" : "0"));
				xw.WriteAttributeString("withlayer", (this.HideWithLayer ? "1" : "0"));
				// Reading Center here can trigger the center computation and cache the result, so
				// serializing may set m_Center as a side effect.
				xw.WriteAttributeString("cx", this.Center.X.ToString(CultureInfo.InvariantCulture));
				xw.WriteAttributeString("cy", this.Center.Y.ToString(CultureInfo.InvariantCulture));
                // Tag is written only when it has visible text. FromXML then reads an absent tag
                // as null.
                if (!String.IsNullOrWhiteSpace(this.Tag))
                {
                    xw.WriteAttributeString("tag", this.Tag);
                }

				// Points go under the default POINTS wrapper and GlowPoints under GLOWPOINTS, and
				// FromXML looks them up by those names.
				xw.WriteRaw(MapPoint.ListToXML(this.Points));
                xw.WriteRaw(MapPoint.ListToXML(this.GlowPoints, "GLOWPOINTS"));
                xw.WriteRaw(this.Icon.ToXML());
				xw.WriteEndElement();
		
				r_sXML = strBuilder.ToString();
			} 
			catch (System.Exception Ex) 
			{
				MapUtils.ThrowException("Exception in " + sMethodName, Ex);
			}
			return r_sXML;
		}

		public void FromXML(string p_sXML)
		{
			string sMethodName = "MapMarker.FromXML";
			try 
			{
				XmlDocument  xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(p_sXML);			
				XmlNode xnCurrent;
				xnCurrent = xmlDoc.DocumentElement;
				this.MarkerID = Welririx.GIS.XmlUtils.ExtractAttributeValueAsInt(xnCurrent, sMethodName, null, "markerid", false, 0);
				this.NeedToLocate = Welririx.GIS.XmlUtils.ExtractAttributeValueAsBool(xnCurrent, sMethodName, null, "needtolocate", "1");
				this.WelririxType = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "htype", false, "");
				this.WelririxKey = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "hkey", false, "");
				this.LocateType = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "ltype", false, "");
				this.LocateKey = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "lkey", false, "");
				this.Layer = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "layer", false, "");
				this.FeatureID = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "fid", false, "");
				string sFeatureType = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "featuretype", false, "");
				// featuretype must name a MapFeatureType member, matched without regard to case.
				// An empty or unknown value throws and is passed on through
				// MapUtils.ThrowException.
				this.FeatureType = (MapFeatureType) Enum.Parse(typeof(MapFeatureType),sFeatureType,true);
				this.Selected = Welririx.GIS.XmlUtils.ExtractAttributeValueAsBool(xnCurrent, sMethodName, null, "selected", "1");
				this.SelectionOrder = Welririx.GIS.XmlUtils.ExtractAttributeValueAsInt(xnCurrent, sMethodName, null, "selectionorder");
				this.ShowInGrid = Welririx.GIS.XmlUtils.ExtractAttributeValueAsBool(xnCurrent, sMethodName, null, "showingrid", "1");
				this.HideWithLayer = Welririx.GIS.XmlUtils.ExtractAttributeValueAsBool(xnCurrent, sMethodName, null, "withlayer", "1");
				this.Tag = Welririx.GIS.XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "tag", false, null);

				// A missing POINTS or GLOWPOINTS element leaves that list untouched. A present one
				// replaces the list with newly parsed MapPoint objects.
				XmlNode xnPoints = XmlUtils.GetNode(xnCurrent, sMethodName, "POINTS", false);
				if (xnPoints != null)
				{
					this.Points = MapPoint.ListFromXML(xnPoints.OuterXml);
				}

				XmlNode xnGlowPoints = XmlUtils.GetNode(xnCurrent, sMethodName, "GLOWPOINTS", false);
				if (xnGlowPoints != null)
				{
					this.GlowPoints = MapPoint.ListFromXML(xnGlowPoints.OuterXml);
				}

				// The stored cx/cy replace any computed center. A marker read from XML therefore
				// keeps the center it was written with, as long as that point counts as valid,
				// even if Points would give a different one.
				MapPoint cog = new MapPoint();
				cog.X = XmlUtils.ExtractAttributeValueAsDouble(xnCurrent, sMethodName, null, "cx", false, 0.0);
				cog.Y = XmlUtils.ExtractAttributeValueAsDouble(xnCurrent, sMethodName, null, "cy", false, 0.0);
				this.Center = cog;

				// IMAGE is optional; without it, Icon keeps the MapImage it already has.
				XmlNode xnImage = xmlDoc.DocumentElement.SelectSingleNode("IMAGE");
				if (xnImage != null)
				{
					this.Icon.FromXML(xnImage.OuterXml);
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
		public static string ListToXML(List<MapMarker> p_oItems)
		{
			string r_sXML = "";
			string sMethodName = "MapMarker.ListToXML";
			
			try 
			{
				// An empty list gives "<MARKERS></MARKERS>", and a null list throws inside the
				// try.
				r_sXML += "<MARKERS>";
				foreach (MapMarker item in p_oItems)
				{
					r_sXML += item.ToXML();
				}
				r_sXML += "</MARKERS>";
				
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
		public static List<MapMarker> ListFromXML(string p_sItems)

		{
			List<MapMarker> r_oItems = new List<MapMarker>();
			string sMethodName = "MapMarker.ListFromXML";

			try 
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(p_sItems);
			
				// Only direct MARKER children of the root are parsed, each from its own OuterXml
				// into a new MapMarker.
				XmlNodeList nlItems = xmlDoc.DocumentElement.SelectNodes("MARKER");
				
				MapMarker item;
				foreach (XmlNode xnItem in nlItems)
				{
					item = new MapMarker();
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
