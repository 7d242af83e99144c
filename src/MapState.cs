using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Welririx.GIS
{
    /// <summary>
    /// State of map that is persisted server-side, serialized to client
    /// </summary>
    /// <remarks>
    /// If an instance property is changed, then consider if it needs to be
    /// reflected in JavaScript logic.
    /// </remarks>
    [Serializable]
    [TypeConverter(typeof(MapStateConverter))]
    public partial class MapState
    {
        #region Configurable Environment State Variables

        /// <summary>
        /// Title of page displaying the map.
        /// <see cref="MapEngineConfig.StateTitle"/>
        /// </summary>
        public string Title = "Map";

        /// <summary>
        /// The base URL to tile cache images.
        /// <see cref="MapEngineConfig.StateTileCacheURL"/>
        /// </summary>
        public string TileCacheURL = "http://localhost/MapServices/TileCache/";

        /// <summary>
        /// The numeric identifier of the spatial reference
        /// used in the map.
        /// <see cref="MapEngineConfig.StateSpatialReference"/>
        /// </summary>
        public string SpatialReference = "3857";

        /// <summary>
        /// The map engine the map is configured accepted values are
        /// 'ESRI', 'BING', and 'GOOGLE'
        /// <see cref="MapEngineConfig.StateMapEngine"/>
        /// </summary>
        public string MapEngine = "";

        /// <summary>
        /// The Geometry Service to use for geometry projection
        /// when using non-standard spatial references.
        /// <see cref="MapEngineConfig.StateGeometryService"/>
        /// </summary>
        public string GeometryService = "";

        /// <summary>
        /// The user's Bing Maps key.
        /// <see cref="MapEngineConfig.StateBingMapsKey"/>
        /// </summary>
        public string BingMapsKey = "";

        /// <summary>
        /// The user's Google Maps key. Required for basemap.
        /// <see cref="MapEngineConfig.StateGoogleMapsKey"/>
        /// </summary>
        public string GoogleMapsKey = "";

        /// <summary>
        /// The tile cache file extension.
        /// This value can be the file extension (like "png", or "gif")
        /// or it can be the relative path to a custom tile translation
        /// ASHX handler (like "Tile/BingMaps.ashx" or "Tile/GoogleMaps.ashx").
        /// When using a Bing Maps or Google maps basemap a custom tile handler
        /// must be specified.
        /// <see cref="MapEngineConfig.StateTileExtension"/>
        /// </summary>
        public string TileExtension = "gif";

        /// <summary>
        /// The number of max zoom levels in the cached tiles. This is
        /// used for dynamic zoom-based WMS layer updates.
        /// <see cref="MapEngineConfig.StateMaxZoom"/>
        /// </summary>
        public int MaxZoom = 7;

        /// <summary>
        /// Unit-of-measure used throughout the map that represents
        /// linear distance. Possible values are:
        /// DEGREES
        /// FEET
        /// YARDS
        /// MILES
        /// KILOMETERS
        /// <see cref="MapEngineConfig.StateLinearUnit"/>
        /// </summary>
        public string LinearUnit = "Feet";

        /// <summary>
        /// Relative path to map's current image cache file.
        /// </summary>
        public string MapImage = "";

        /// <summary>
        /// The levels of zoom of all the cached tiles that make up the
        /// base tiled map.
        /// </summary>
        public List<LevelOfDetail> LevelsOfDetail =
            new List<LevelOfDetail>();

        /// <summary>
        /// The map's current visible rectangle (extent).
        /// </summary>
        public MapExtent CurrentExtent = new MapExtent();

        /// <summary>
        /// The outer limits of the map's current extent (generally, these
        /// are the UTM extents of the CurrentExtent).
        /// </summary>
        public MapExtent FullExtent = new MapExtent();

        /// <summary>
        /// List of images available that can be mapped to <see cref="MapImageToolbar"/>
        /// buttons in the map.
        /// See: <seealso cref="MapImageToolbar"/>
        /// </summary>
        public List<MapImage> Images = new List<MapImage>();

        /// <summary>
        /// List of user-configured commands that are mapped to UI
        /// buttons to do special actions.
        /// </summary>
        public List<MapCommand> Commands = new List<MapCommand>();

        /// <summary>
        /// The list of user-visible <see cref="MapLayer"/>s configured
        /// by the application.
        /// </summary>
        public List<MapLayer> Layers = new List<MapLayer>();

        /// <summary>
        /// The list of user-visible WMS <see cref="MapLayer"/> groups.
        /// </summary>
        public Dictionary<string,string> LayerGroups = new Dictionary<string,string>();

        /// <summary>
        /// List of <see cref="MapDataset"/>s that are used to Query the
        /// RDBMS containing <see cref="GISRecord"/>s.
        /// See: <seealso cref="MapDataset"/>, <seealso cref="MapQueryMgr"/>
        /// </summary>
        public List<MapDataset> Datasets = new List<MapDataset>();

        /// <summary>
        /// For future use.
        /// </summary>
        public List<MapOverlay> Overlays = new List<MapOverlay>();

        /// <summary>
        /// Event handlers to be fired on the client.
        /// </summary>
        public MapEvent Event = new MapEvent();

        /// <summary>
        /// Subset of <see cref="Event"/>
        /// </summary>
        public List<string> PreEvents = new List<string>();

        /// <summary>
        /// Subset of <see cref="Event"/>
        /// </summary>
        public List<string> PostEvents = new List<string>();

        #endregion

        #region Other Cached State Variables
        /// <summary>
        /// Id of the map drawer that instantiated the map.
        /// </summary>
        public string MapDrawerID;

        /// <summary>
        /// Id of tree-view node that instantiated the map drawer
        /// that instantiated the map.
        /// </summary>
        public string MapDrawerItemID;

        /// <summary>
        /// Id of the map instantiated by the map drawer.
        /// </summary>
        public string MapID;
        #endregion

        #region Temporary State Variables

        /// <summary>
        /// User-provided JavaScript to be executed following the parsing of the map state and just
        /// before the InitMap() method is called. Use this to modify map state properties before
        /// they are parsed and applied to the map.
        /// </summary>
        public string JsMixin;

        /// <summary>
        /// User-provided JavaScript to be executed following rendering of the map's initial state.
        /// </summary>
        public string JsLoad;

        /// <summary>
        /// User-provided JavaScript to be executed following rendering of the map's initial state
        /// following the Load method.
        /// </summary>
        public string JsLoaded;

        /// <summary>
        /// User-provided JavaScript to be executed following rendering of the map's initial state
        /// following the Load method.
        /// </summary>
        public string JsReady;

        /// <summary>
        /// The name of the selected WMS group (<see cref="LayerGroups"/>)
        /// </summary>
        public string SelectedGroup;

        /// <summary>
        /// Gets the List of <see cref="MapMarker"/>s
        /// that are shown on the map.
        /// </summary>
        private List<MapMarker> m_oMarkers = new List<MapMarker>();
        /// <summary>
        /// There is no setter, but the list itself is mutable. AddMarkers with reset swaps in a new
        /// list, so a reference taken earlier then no longer reflects the state.
        /// </summary>
        public List<MapMarker> Markers
        {
            get { return m_oMarkers; }
        }

        /// <summary>
        /// 0 turns off overlap spreading in FormatMarkersForDisplay.
        /// </summary>
        public double OverlapDelta { get; set; }
 
        public string GetNewLayerName()
        {
            // Based on the current count: with 3 layers this returns "L3".
            return "L" + this.Layers.Count;
        }

        public MapLayer GetLayer(string p_sLayer)
        {
            // Matches on Dataset, not Name, and the first match wins. p_sLayer must not be null,
            // because Equals is called on it.
            return this.Layers.FirstOrDefault(l => p_sLayer.Equals(l.Dataset));
        }

        public bool LayerCanBeActivated(MapLayer p_oLayer, MapDataset p_oDataset)
        {
            bool layerCanBeActivated = false;

            // Only GIS layers whose dataset has a non-empty Moniker can be activated.
            if (p_oLayer.Type == MapLayerType.GIS && p_oDataset != null &&
                p_oDataset.Moniker != null && p_oDataset.Moniker.Length > 0)
            {
                layerCanBeActivated = true;
            }

            return layerCanBeActivated;
        }

        public void AddMarkers(List<MapMarker> p_oMarkers)
        {
            AddMarkers(p_oMarkers, false);
        }

        public void AddMarkers(List<MapMarker> p_oMarkers, bool p_bResetList)
        {
            // With reset, duplicates are checked only against markers added in this call.
            if (p_bResetList)
            {
                this.m_oMarkers = new List<MapMarker>();
            }

            p_oMarkers.ForEach((m) => AddMarker(m));
        }

        public void AddMarker(MapMarker p_oMarker)
        {
            // A duplicate is not added. Its Selected and ShowInGrid flags can only be switched on
            // by the new marker, never off.
            MapMarker existMarker = GetExistMarker(p_oMarker);
            if (existMarker == null)
            {
                m_oMarkers.Add(p_oMarker);
            }
            else
            {
                if (!existMarker.Selected)
                {
                    existMarker.Selected = p_oMarker.Selected;
                }

                if (!existMarker.ShowInGrid)
                {
                    existMarker.ShowInGrid = p_oMarker.ShowInGrid;
                }
            }
        }

        public void ClearClientMarkers()
        {
            // Only queues a "clearall" event for the client; the server-side Markers list is
            // unchanged.
            PreEvents.Add("clearall");
        }

        public List<MapMarker> FormatMarkersForDisplay()
        {   
            // Returns the same list; centers are changed in place.
            if (Markers.Count == 0 || this.OverlapDelta == 0)
                return Markers;

            // Deferred query: only markers with a valid center, sorted by X then Y so that close
            // markers end up next to each other.
            var markers =
                from m in Markers
                where m.Center.IsValid
                orderby m.Center.X, m.Center.Y
                select m;

            double delta = this.OverlapDelta;
            // DEGREES ignores OverlapDelta and uses a fixed 0.00001. Other known units scale it,
            // e.g. OverlapDelta 10 with FEET gives about 32.81. An unknown unit leaves it
            // unchanged.
            switch (this.LinearUnit.ToUpper())
            {
                case "DEGREES":
                    delta = 0.00001;
                    break;
                case "FEET":
                    delta = delta * 3.280839895013123;
                    break;
                case "YARDS":
                    delta = delta * 1.0936132983377078;
                    break;
                case "MILES":
                    delta = delta * 0.00062137273664980681;
                    break;
                case "KILOMETERS":
                    delta = delta * 0.001;
                    break;
                default:
                    break;
            }

            // Gives each marker its own 2D point, so moving one cannot alter a point it shares
            // with Points[0] or with another marker. Z is dropped.
            foreach (MapMarker marker in markers)
            {
                marker.Center = new MapPoint(marker.Center.X, marker.Center.Y);
            }

            // ToList fixes the sorted order before any center moves; re-running the deferred query
            // afterwards could reorder the markers.
            GetNonOverlappingCenter(markers.ToList(), delta);

            return Markers;
        }

        /// <summary>
        /// Walks the sorted markers and groups those whose X plus Y distance from the group's first
        /// marker, times 10, is below delta. For example, with delta 1 that means within 0.1.
        /// Returns true if any group was spread.
        /// </summary>
        private static bool GetNonOverlappingCenter(IEnumerable<MapMarker> markers, double delta)
        {
            var firstMarker = markers.FirstOrDefault();
            if (firstMarker == null)
                return false;

            var markersToMove = new List<MapMarker>();
            bool anyMoved = false;
            foreach (var marker in markers.Skip(1))
            {
                double deltaX = Math.Abs(firstMarker.Center.X - marker.Center.X);
                double deltaY = Math.Abs(firstMarker.Center.Y - marker.Center.Y);
                if ((deltaX + deltaY) * 10 < delta)
                {
                    markersToMove.Add(marker);
                    continue;
                }
                // A marker outside the threshold closes the current group and becomes the anchor
                // of the next one.
                if (MoveMarkers(delta, firstMarker, markersToMove))
                    anyMoved = true;
                firstMarker = marker;
                markersToMove.Clear();
            }

            // Flushes the last group, which the loop never closes.
            if (MoveMarkers(delta, firstMarker, markersToMove))
                anyMoved = true;

            return anyMoved;
        }

        private static bool MoveMarkers(double delta, MapMarker firstMarker, IList<MapMarker> markersToMove)
        {
            if (!markersToMove.Any())
                return false;

            // The anchor goes first, so it stays in place as the spiral's center and only the
            // others move.
            markersToMove.Insert(0, firstMarker);
            MoveMarkers(delta, markersToMove);

            return true;
        }

        /// <summary>
        /// Places markers on a spiral around the first one. It starts at radius delta/2 at angle
        /// pi/2, which is straight along +X. Each step adds 0.1 rad to the angle and 0.1 * delta to
        /// the radius.
        /// </summary>
        private static void MoveMarkers(double delta, IList<MapMarker> markersToMove)
        {
            // center of the circle
            var markersCount = markersToMove.Count;
            var center = markersToMove.First().Center;

            int i = 1;
            double radius = delta * 0.5;
            double angle = Math.PI/2;
            var lastPoint = center;
            while (i < markersCount)
            {
                double x = radius * Math.Sin(angle);
                double y = radius * Math.Cos(angle);

                var movedPoint = new MapPoint(center.X + x, center.Y + y);
                var distance = Distance(movedPoint, lastPoint);

                angle += 0.1;
                radius += 0.1 * delta;

                // A candidate closer than delta to the last placed point is skipped. The radius
                // keeps growing, so later candidates move further out.
                if (distance < delta)
                    continue;
                
                markersToMove[i].Center = movedPoint;
                lastPoint = movedPoint;
                i++;
            }
        }

        private static double Distance(MapPoint p1, MapPoint p2)
        {
            double dX = p1.X - p2.X;
            double dY = p1.Y - p2.Y;

            return Math.Sqrt(dX * dX + dY * dY);
        }

        public MapMarker GetExistMarker(MapMarker p_oMarker)
        {
            return GetExistMarker(p_oMarker.WelririxType,
                p_oMarker.WelririxKey, p_oMarker.FeatureID);
        }

        public MapMarker GetExistMarker(string p_sWelririxType, string p_sKey, string p_sFID)
        {
            // When the key is valid, markers match on type and key; otherwise on type and
            // FeatureID. p_sWelririxType must not be null.
            bool validKey = MapUtils.ValidKey(p_sKey);
            var markers = from m in this.m_oMarkers
                          where p_sWelririxType.Equals(m.WelririxType)
                          where validKey ? p_sKey.Equals(m.WelririxKey) : p_sFID.Equals(m.FeatureID)
                          select m;

            return markers.FirstOrDefault();
        }

        public MapCommand GetCommand(string p_sCommandID)
        {
            return this.Commands.FirstOrDefault(c => p_sCommandID.Equals(c.ID));
        }

        public MapMarker GetMarker(string p_sMarkerID)
        {
            // int.Parse throws on a non-numeric ID.
            int markerID = int.Parse(p_sMarkerID);
            return this.Markers.FirstOrDefault(m => m.MarkerID == markerID);
        }

        public string GetLayerForCommand(string p_sCommandID)
        {
            // Returns the layer's Name, not its Dataset, or null when no layer has this CommandID.
            return this.Layers.Where(l => p_sCommandID.Equals(l.CommandID)).Select(l => l.Name).FirstOrDefault();
        }

        public MapLayer GetActiveLayer()
        {
            return this.Layers.FirstOrDefault(l => l.Active);
        }

        public void SetActiveLayer(MapLayer p_oLayer)
        {
            // Leaves at most this one layer active, compared by reference. A null or unknown layer
            // deactivates all of them.
            this.Layers.ForEach(l => l.Active = l == p_oLayer);
        }

        #endregion
    }

    public class MapCompFilter
    {
        public string Property = "";
        public string Value = "";

        public MapCompFilter() { }
    }

    public class MapCommandFilter
    {
        public MapFilterType FilterType;
        public string Key = "";
        public string Value = "";

        public MapCommandFilter() { }
    }
}
