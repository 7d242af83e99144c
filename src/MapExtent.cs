using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;

namespace Welririx.GIS
{
	public partial class MapPoint
	{
		/// <summary>
		/// SpatialRef is stored as given. If it is null or blank, ToXML leaves it out.
		/// </summary>
		public MapPoint(double X, double Y, string SpatialRef)
		{
			this.X = X;
			this.Y = Y;
			this.SpatialRef = SpatialRef;
		}

		public string SpatialRef
		{
			get;
			set;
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
				XmlTextWriter xw = new XmlTextWriter(sw);

				xw.WriteStartElement("POINT");
				// Invariant culture keeps '.' as the decimal separator, so the same numbers read
				// back under any locale.
				xw.WriteAttributeString("x", this.X.ToString(CultureInfo.InvariantCulture));
				xw.WriteAttributeString("y", this.Y.ToString(CultureInfo.InvariantCulture));
				if (!String.IsNullOrWhiteSpace(this.SpatialRef))
					xw.WriteAttributeString("spatialref", this.SpatialRef);			
				xw.WriteEndElement();
		
				r_sXML = strBuilder.ToString();
			} 
			catch (System.Exception Ex) 
			{
				MapUtils.ThrowException("Exception in MapPoint.ToXML", Ex);
			}
			return r_sXML;
		}
		
		/// <summary>
		/// Sets the values of the object from xml
		/// </summary>
		public void FromXML(string p_sXML)
		{
			string sMethodName = "MapPoint.FromXML";
			try 
			{
				XmlDocument  xmlDoc = new XmlDocument();
				// A null resolver stops the loader from fetching external DTDs or entities.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(p_sXML);			
				XmlNode xnCurrent;

				xnCurrent = xmlDoc.DocumentElement;
				this.X = XmlUtils.ExtractAttributeValueAsDouble(xnCurrent, sMethodName, null, "x", false, 0.0d);
				this.Y = XmlUtils.ExtractAttributeValueAsDouble(xnCurrent, sMethodName, null, "y", false, 0.0d);
				this.SpatialRef = XmlUtils.ExtractAttributeValueAsString(xnCurrent, sMethodName, null, "spatialref", false, null);
			}
			catch (System.Exception Ex) 
			{
				MapUtils.ThrowException("Exception in " + sMethodName, Ex);
			}
		}

		/// <summary>
		/// Serializes a generic list to xml
		/// </summary>
		public static string ListToXML(List<MapPoint> p_oItems, string groupParentElement = "POINTS")
		{
			string r_sXML = "";
			string sMethodName = "MapPoint.ListToXML";
				
			try 
			{
				r_sXML += "<" + groupParentElement + ">";
				// A null list throws inside the try and is passed to MapUtils.ThrowException. An
				// empty list yields only the open and close tags.
				foreach (MapPoint item in p_oItems)
				{
					r_sXML += item.ToXML();
				}
				r_sXML += "</" + groupParentElement + ">";
				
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
		public static List<MapPoint> ListFromXML(string p_sItems)
		{
			List<MapPoint> r_oItems = new List<MapPoint>();
			string sMethodName = "MapPoint.ListFromXML";

			try 
			{
				XmlDocument xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(p_sItems);
				
				// Only POINT elements that are direct children of the root are read. Each one is
				// parsed again from its own OuterXml.
				XmlNodeList nlItems = xmlDoc.DocumentElement.SelectNodes("POINT");
				
				MapPoint item;
				foreach (XmlNode xnItem in nlItems)
				{
					item = new MapPoint();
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

	public partial class MapExtent
	{
		public MapExtent()
		{}

		/// <summary>
		/// Minima and Maxima are created by their field initializers before this body runs, so they
		/// are never null here.
		/// </summary>
		public MapExtent(double XMin, double YMin, double XMax, double YMax)
		{
			this.Minima.X = XMin;
			this.Minima.Y = YMin;
			this.Maxima.X = XMax;
			this.Maxima.Y = YMax;
		}

		public double Height
		{
			get
			{
				// This is negative when the extent is inverted; the same holds for Width.
				return (Maxima.Y - Minima.Y);
			}
		}

		public double Width
		{
			get
			{
				return (Maxima.X - Minima.X);
			}
		}

		public double Resolution { get; set; }

		public MapPoint Minima = new MapPoint();
		public MapPoint Maxima = new MapPoint();
		public ExtentValidity Validity = new ExtentValidity();

		public string ToXML(){
			return this.ToXML(null);
		}

		/// <summary>
		/// Serializes the object to xml
		/// </summary>
		public string ToXML(string outerElement)
		{
			string r_sXML = "" ;
			string sMethodName = "MapExtent.ToXML";

			try 
			{
				StringBuilder strBuilder = new StringBuilder();
				StringWriter sw = new StringWriter(strBuilder);
				XmlTextWriter xw = new XmlTextWriter(sw);

				// A null outerElement gives EXTENT. WriteRaw inserts the child XML without
				// escaping, so each child's ToXML must return well-formed XML.
				xw.WriteStartElement(outerElement ?? "EXTENT");
				xw.WriteRaw(this.Minima.ToXML());
				xw.WriteRaw(this.Maxima.ToXML());
				xw.WriteRaw(this.Validity.ToXML());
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
			string sMethodName = "MapExtent.FromXML";
			try 
			{
				XmlDocument  xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(p_sXML);		

				XmlNode xnCurrent = xmlDoc.DocumentElement;
				// Named Minima and Maxima elements take precedence. Otherwise the first and second
				// POINT children are used, which is the order ToXML writes them in. A missing
				// VALIDITY element ends in the catch block.
				XmlNode xMin = XmlUtils.GetNode(xnCurrent, sMethodName, "Minima", false);
				XmlNode xMax = XmlUtils.GetNode(xnCurrent, sMethodName, "Maxima", false);
				if (xMin == null)
					xMin = xmlDoc.DocumentElement.SelectSingleNode("POINT[1]");
				if (xMax == null)
					xMax = xmlDoc.DocumentElement.SelectSingleNode("POINT[2]");

				this.Minima.FromXML(xMin.OuterXml);
				this.Maxima.FromXML(xMax.OuterXml);
				this.Validity.FromXML(xmlDoc.DocumentElement.SelectSingleNode("VALIDITY").OuterXml);
			}
			catch (System.Exception Ex) 
			{
				MapUtils.ThrowException("Exception in " + sMethodName, Ex);
			}
		}

		/// <summary>
		/// Zooms out the current extent and returns the new
		/// extent. This doesn't modify the extent of this instance.
		/// </summary>
		/// <param name="percentZoom"></param>
		/// <returns></returns>
		public MapExtent ZoomOut(int percentZoom)
		{
			//you can zoom in up to about 16
			if (this.Validity.Level < 16 && this.Validity.Level > 12)
			{
				// Levels 13 to 15 ignore percentZoom and widen through Zoom with a negative
				// percent. Integer division applies: level 13 gives -50 / 3 = -16, level 14 gives
				// -25 and level 15 gives -50. At level 16 and above this same instance comes back,
				// not a copy.
				return Zoom(-50/(16 - this.Validity.Level));
			}
			
			//prevent more out from this level
			if (this.Validity.Level >= 16)
				return this;
			
			double maxY = this.Maxima.Y;
			double maxX = this.Maxima.X;
			double minX = this.Minima.X;
			double minY = this.Minima.Y;
			
			//get the diff between the outer boundaries of the current view
			double diffX = maxX - minX;
			double diffY = maxY - minY;
			
			//calculate the distance to each boundary based on the percentZoom.
			double offSetX = ((diffX * (percentZoom/100d))/100);
			// percentZoom is divided by 100 twice, so each side moves by percentZoom / 100 percent
			// of the span. Example: a span of 1000 and percentZoom 50 give 1000 * 0.5 / 100 = 5
			// per side.
			double offSetY = ((diffY * (percentZoom/100d))/100);

			MapExtent newExtent = new MapExtent((minX - offSetX),(minY - offSetY),(maxX + offSetX),(maxY + offSetY));

			return newExtent;
		}

		/// <summary>
		/// Zooms in the current extent and returns the new
		/// extent. This doesn't modify the extent of this instance.
		/// </summary>
		/// <param name="percentZoom"></param>
		/// <returns></returns>
		public MapExtent ZoomIn(int percentZoom)
		{
			//dont' zoom in if current view is already as close as they can get it
			if (this.Validity.Level >= 16)
				return this;

			// At level 16 and above the same instance was returned rather than a copy, so changes
			// to it affect this extent.
			double maxY = this.Maxima.Y;
			double maxX = this.Maxima.X;
			double minX = this.Minima.X;
			double minY = this.Minima.Y;
			
			//get the diff between the outer boundaries of the current view
			double diffX = maxX - minX;
			double diffY = maxY - minY;
			
			//calculate the distance to each boundary based on the percentZoom.
			double offSetX = ((diffX * (percentZoom/100d))/100);
			double offSetY = ((diffY * (percentZoom/100d))/100);

			// Every edge moves inward. At percentZoom 5000 both pairs of edges meet at the center.
			MapExtent newExtent = new MapExtent((minX + offSetX),(minY + offSetY),(maxX - offSetX),(maxY - offSetY));

			return newExtent;
		}

		/// <summary>
		/// Zooms the current extent and returns the new
		/// extent. This doesn't modify the extent of this instance.
		/// </summary>
		/// <param name="percentZoom"></param>
		/// <returns></returns>
		public MapExtent Zoom(int percentZoom)
		{
			//you can zoom in up to about 16
			if (this.Validity.Level <= 12)
			{
				// At level 12 and below the argument is ignored and every side moves in by 1% of
				// the span. Example: a span of 1000 gives 10 per side.
				percentZoom = 100;
			}

			double maxY = this.Maxima.Y;
			double maxX = this.Maxima.X;
			double minX = this.Minima.X;
			double minY = this.Minima.Y;
			
			//get the diff between the outer boundaries of the current view
			double diffX = maxX - minX;
			double diffY = maxY - minY;
			
			//calculate the distance to each boundary based on the percentZoom.
			double offSetX = ((diffX * (percentZoom/100d))/100);
			double offSetY = ((diffY * (percentZoom/100d))/100);

			// A negative percentZoom moves the edges outward, which is how ZoomOut uses this
			// method.
			MapExtent newExtent = new MapExtent((minX + offSetX),(minY + offSetY),(maxX - offSetX),(maxY - offSetY));
			return newExtent;
		}
	}

	public class ExtentValidity
	{
		public double Scale { get; set; }
		public int Level { get; set; }
		public bool IsScaleOK { get; set; }
		public bool IsLevelOK { get; set; }
		public bool IsValid{get;set;}
		
		public ExtentValidity()
		{}

		public ExtentValidity(bool Valid, double Scale)
		{
			this.IsValid = Valid;
			this.Scale = Scale;
		}

		public ExtentValidity(bool Valid, double Scale, int Level)
		{
			this.IsValid = Valid;
			this.Scale = Scale;
			this.Level = Level;
		
		}

		/// <summary>
		/// Serializes the object to xml
		/// </summary>
		public string ToXML()
		{
			string r_sXML = "" ;
			string sMethodName = "ExtentValidity.ToXML";

			try 
			{
				StringBuilder strBuilder = new StringBuilder();
				StringWriter sw = new StringWriter(strBuilder);
				XmlTextWriter xw = new XmlTextWriter(sw);

				xw.WriteStartElement("VALIDITY");
				// isvalid is always written. Scale and level are written only when positive, and
				// scaleok and levelok only when true, so those two are always 1 whenever present.
				xw.WriteAttributeString("isvalid", this.IsValid ? "1" : "0");
				if (this.Scale > 0) {
					xw.WriteAttributeString("scale", this.Scale.ToString(CultureInfo.InvariantCulture));
                }
				if (this.Level > 0)
					xw.WriteAttributeString("level", this.Level.ToString());
				if (this.IsScaleOK)
					xw.WriteAttributeString("scaleok", this.IsScaleOK ? "1" : "0");
				if (this.IsLevelOK)
					xw.WriteAttributeString("levelok", this.IsLevelOK ? "1" : "0");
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
			string sMethodName = "ExtentValidity.FromXML";
			try 
			{
				XmlDocument  xmlDoc = new XmlDocument();
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(p_sXML);			
				XmlNode xnCurrent;

				xnCurrent = xmlDoc.DocumentElement;
				this.IsValid = Welririx.GIS.XmlUtils.ExtractAttributeValueAsBool(xnCurrent, sMethodName, null, "isvalid");
				this.Scale = Welririx.GIS.XmlUtils.ExtractAttributeValueAsDouble(xnCurrent, sMethodName, null, "scale", false, 0.0d);
				this.Level = Welririx.GIS.XmlUtils.ExtractAttributeValueAsInt(xnCurrent, sMethodName, null, "level", false, 0);
				this.IsScaleOK = Welririx.GIS.XmlUtils.ExtractAttributeValueAsBool(xnCurrent, sMethodName, null, "scaleok");
				this.IsLevelOK = Welririx.GIS.XmlUtils.ExtractAttributeValueAsBool(xnCurrent, sMethodName, null, "levelok");
			} 
			catch (System.Exception Ex) 
			{
				MapUtils.ThrowException("Exception in " + sMethodName, Ex);
			}
		}
	}
}
