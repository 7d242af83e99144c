using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Welririx.GIS
{
	[TypeConverter(typeof(MapStateConverter))]
	public class MapState : ICloneable
	{
		public string MapDrawerID = "";
		public string MapDrawerItemID = "";
		public string MapID = "";
		public string Title = "";
		public string TileCacheURL = "";
		public string TileExtension = "";
		public string JsMixin = "";
		public string JsLoad = "";
		public string JsLoaded = "";
		public string JsReady = "";
		public int MaxZoom = 7;
		public List<LevelOfDetail> LevelsOfDetail = new List<LevelOfDetail>();
		public string MapEngine = "";
		public string GeometryService = "";
		public string SpatialReference = "";
		public string GoogleMapsKey = "";
		public string BingMapsKey = "";
		public string LinearUnit = "";
		public MapExtent CurrentExtent = new MapExtent();
		public MapExtent FullExtent = new MapExtent();
		public List<MapLayer> Layers = new List<MapLayer>();
		public List<MapDataset> Datasets = new List<MapDataset>();
		public List<MapMarker> Markers = new List<MapMarker>();
		public List<MapCommand> Commands = new List<MapCommand>();
		public List<MapImage> Images = new List<MapImage>();
		public String MapImage = "";
		public string SelectedGroup = "";

		public Dictionary<string, string> LayerGroups = new Dictionary<string, string>();

		public MapEvent Event = new MapEvent();
		public List<string> PreEvents = new List<string>();
		public List<string> PostEvents = new List<string>();
		public List<MapOverlay> Overlays = new List<MapOverlay>();
		
		public MapState()
		{

		}

		public Object Clone()
		{
			return this.MemberwiseClone();
		}

		public void AddMarkers(List<MapMarker> markers, bool bClearFirst)
		{
			if (bClearFirst)
			{
				Markers.RemoveAll(m => m.Selected);
			}

			foreach (MapMarker oMarker in markers)
			{
				oMarker.Selected = true;
			}

			Markers.AddRange(markers);
		}

		public List<MapMarker> FormatMarkersForDisplay()
		{
			List<MapMarker> keepers = new List<MapMarker>();
			foreach (MapMarker oMarker in Markers)
			{
				if (!oMarker.Selected)
					continue;

				oMarker.GlowPoints.Clear();

				// ESRI JS API handles glow by itself, others don't.  
				// GlowPoints is used to keep track of what to pass
				if ((oMarker.FeatureType == MapFeatureType.stop) 
					|| (oMarker.FeatureType == MapFeatureType.segment)	
					|| ((this.MapEngine != "esri") && (this.MapEngine != "arcgis")))
				{
					oMarker.GlowPoints.AddRange(oMarker.Points);
				}

				keepers.Add(oMarker);
			}
			return keepers;
		}

		public void RemoveMarkersByIDs(List<int> markerIDs)
		{
			Markers.RemoveAll(m => markerIDs.Contains(m.MarkerID));
		}

		public void ZoomToLayers(List<int> p_iLayers, int gridWidth, int gridHeight, int padding)
		{
			if (p_iLayers.Count > 0)
			{
				double NEW_SIZE = 0;


				double dx = this.FullExtent.Maxima.X - this.FullExtent.Minima.X;
				double dy = this.FullExtent.Maxima.Y - this.FullExtent.Minima.Y;
				
				if (dx >= dy)
				{
						//get the adjusted height based on the diff between the x distance and the y distance
						NEW_SIZE = dx + 2 * (dx / gridHeight * padding);
						this.FullExtent.Maxima.Y = this.FullExtent.Maxima.Y + NEW_SIZE + ((this.FullExtent.Maxima.Y - this.FullExtent.Minima.Y)) / 2;
						this.FullExtent.Minima.Y = this.FullExtent.Minima.Y - (NEW_SIZE - ((this.FullExtent.Maxima.Y - this.FullExtent.Minima.Y)) / 2);
					
				}
				else
				{
						NEW_SIZE = ((this.FullExtent.Maxima.Y - this.FullExtent.Minima.Y) * padding / gridHeight) * 4;
						this.FullExtent.Maxima.X = this.FullExtent.Maxima.X + NEW_SIZE + ((this.FullExtent.Maxima.X - this.FullExtent.Minima.X)) / 2;
						this.FullExtent.Minima.X = this.FullExtent.Minima.X - (NEW_SIZE - ((this.FullExtent.Maxima.X - this.FullExtent.Minima.X)) / 2);
				}
					
					this.CurrentExtent.Minima.X = this.FullExtent.Minima.X;
					this.CurrentExtent.Minima.Y = this.FullExtent.Minima.Y;
					this.CurrentExtent.Maxima.X = this.FullExtent.Maxima.X;
					this.CurrentExtent.Maxima.Y = this.FullExtent.Maxima.Y;
					this.CurrentExtent.Validity = this.FullExtent.Validity;
			}
		}
	}
}
