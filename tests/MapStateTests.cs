/*
 * Exercises MapState: the XML written and read by its type converter, lookups and edits of layers,
 * commands and markers, cloning, zooming to layers, marker deduplication and the spreading of
 * overlapping markers. Every test builds its markers through the Marker helper, which leaves the
 * secondary type and key empty and reads coordinates as flat x, y pairs. Expected values come from
 * small hand-built states, so each assertion pins down one rule of MapState.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Welririx.GIS;
using Xunit;

namespace Welririx.GIS.Tests
{
	public class MapStateTests
	{
		/// <summary>
		/// xy must hold an even count, since each step reads xy[i] and xy[i + 1] as one point; with
		/// no coordinates the marker has no points.
		/// </summary>
		private static MapMarker Marker(string type, string key, string fid, params double[] xy)
		{
			MapMarker oMarker = new MapMarker(type, key, "", "", false) { FeatureID = fid };
			for (int i = 0; i < xy.Length; i += 2)
				oMarker.Points.Add(new MapPoint(xy[i], xy[i + 1]));
			return oMarker;
		}

		[Fact]
		public void ConverterWritesEveryPartAndReadsBackWhatItReads()
		{
			MapState oState = new MapState { MapID = "m1", Title = "Assets", MapEngine = "bing", LinearUnit = "Meters", MaxZoom = 9, SelectedGroup = "Water & Sewer" };
			oState.CurrentExtent = new MapExtent(10, 20, 30, 40) { Validity = new ExtentValidity(true, 1200, 5) { IsScaleOK = true, IsLevelOK = true } };
			oState.FullExtent = new MapExtent(0, 0, 100, 100);
			oState.Layers.Add(new MapLayer { Name = "L0", Dataset = "Hydrants", Type = MapLayerType.GIS, CommandID = "c1", LayerType = "feature" });
			// This layer leaves Type unset and CommandID empty, and must still be read back in its
			// place after L0.
			oState.Layers.Add(new MapLayer { Name = "L1", Dataset = "Mains", CommandID = "" });
			oState.Datasets.Add(new MapDataset { Name = "Hydrants", Alias = "H", Moniker = "Welririx.AssetManagement.Water.WaterHydrant", DataFilterValue = "a<b" });
			MapMarker oMarker = Marker("Welririx.AssetManagement.Water.WaterHydrant", "1001", "", 1, 2, 3, 4);
			oMarker.MarkerID = 7;
			oMarker.Tag = "hydrant";
			oMarker.GlowPoints.Add(new MapPoint(5, 6));
			oMarker.Icon = new MapImage(MapImageType.file);
			oState.AddMarker(oMarker);
			MapCommand oCommand = new MapCommand { ID = "c1", Text = "Zoom", Type = MapCommandType.action };
			oCommand.Filters.Add(new MapCommandFilter { FilterType = MapFilterType.sql, Key = "STATUS", Value = "A&B" });
			oState.Commands.Add(oCommand);
			oState.Images.Add(new MapImage(MapImageType.Main) { File = "main.png", Label = "a&b" });
			oState.Event.Name = "click";
			oState.Event.Request.Extent = new MapExtent(1, 1, 2, 2);
			oState.Event.Request.Point = new MapPoint(1.5, 1.5);
			oState.Event.Request.MarkerIDs.AddRange(new[] { "3", "4" });
			// CustomData is XML text and must come back as the same string, not as parsed or
			// re-formatted markup.
			oState.Event.Request.CustomData = "<X>1</X>";
			oState.Event.Response.Value = "ok";
			oState.Overlays.Add(new MapOverlay("buffer", MapFeatureType.area, new List<MapPoint> { new MapPoint(1, 1), new MapPoint(2, 2) }));
			oState.LayerGroups["g1"] = "Group 1";
			oState.LevelsOfDetail.Add(new LevelOfDetail { Level = 1, Resolution = 2.5m, Scale = 1000 });

			// TypeDescriptor must resolve MapStateConverter for MapState; if that link is removed,
			// the assertion fails and ConvertToString falls back to the default converter.
			TypeConverter oConverter = TypeDescriptor.GetConverter(typeof(MapState));
			Assert.IsType<MapStateConverter>(oConverter);
			string sXML = oConverter.ConvertToString(oState);
			// These exact substrings fix the attribute order and the space before "/>", so any
			// change to how groups are written must keep this form.
			Assert.Contains("<GROUPS><GROUP id=\"g1\" display=\"Group 1\" /></GROUPS>", sXML);
			// The decimal 2.5m must be written as "2.5" and the integer scale without a fraction.
			Assert.Contains("<LOD id=\"1\" resolution=\"2.5\" scale=\"1000\" />", sXML);

			MapState oRead = (MapState)oConverter.ConvertFromString(sXML);
			Assert.Equal(new object[] { "m1", "Assets", "bing", "Meters", 9 }, new object[] { oRead.MapID, oRead.Title, oRead.MapEngine, oRead.LinearUnit, oRead.MaxZoom });
			Assert.Equal(new[] { 10d, 20d, 30d, 40d }, new[] { oRead.CurrentExtent.Min.X, oRead.CurrentExtent.Min.Y, oRead.CurrentExtent.Max.X, oRead.CurrentExtent.Max.Y });
			ExtentValidity oValidity = oRead.CurrentExtent.Validity;
			Assert.True(oValidity.IsValid && oValidity.IsScaleOK && oValidity.IsLevelOK);
			Assert.Equal(1200, oValidity.Scale);
			Assert.Equal(5, oValidity.Level);
			Assert.Equal(100, oRead.FullExtent.Maxima.Y);
			Assert.Equal(new[] { "L0", "L1" }, oRead.Layers.Select(l => l.Name));
			Assert.Equal("a<b", oRead.Datasets.Single().DataFilterValue);
			MapMarker oReadMarker = oRead.Markers.Single();
			Assert.Equal(7, oReadMarker.MarkerID);
			Assert.Equal("hydrant", oReadMarker.Tag);
			Assert.Equal(2, oReadMarker.Points.Count);
			Assert.Equal(5, oReadMarker.GlowPoints.Single().X);
			Assert.Equal("Icon.gif", oReadMarker.Icon.File);
			MapCommandFilter oFilter = oRead.GetCommand("c1").Filters.Single();
			Assert.Equal(MapFilterType.sql, oFilter.FilterType);
			Assert.Equal("A&B", oFilter.Value);
			Assert.Equal("a&b", oRead.Images.Single().Label);
			Assert.Equal("click", oRead.Event.Name);
			Assert.Equal(2, oRead.Event.Request.Extent.Max.X);
			Assert.Equal(1.5, oRead.Event.Request.Point.Y);
			Assert.Equal(new[] { "3", "4" }, oRead.Event.Request.MarkerIDs);
			Assert.Equal("<X>1</X>", oRead.Event.Request.CustomData);
			Assert.Equal("ok", oRead.Event.Response.Value);
			Assert.Equal(MapFeatureType.area, oRead.Overlays.Single().FeatureType);
			Assert.Equal("Water & Sewer", oRead.SelectedGroup);
		}

		[Fact]
		public void EditingFindsActivatesRemovesAndClones()
		{
			MapState oState = new MapState();
			// An empty state offers "L0" as the first new layer name.
			Assert.Equal("L0", oState.GetNewLayerName());
			MapLayer oGis = new MapLayer { Name = "L0", Dataset = "Hydrants", Type = MapLayerType.GIS, CommandID = "c1" };
			MapLayer oOther = new MapLayer { Name = "L1", Dataset = "Roads", Type = MapLayerType.Welririx };
			oState.Layers.AddRange(new[] { oGis, oOther });
			oState.Commands.Add(new MapCommand { ID = "c1" });
			// "Roads" is the Dataset of L1, not its Name, so GetLayer looks layers up by dataset.
			Assert.Same(oOther, oState.GetLayer("Roads"));
			// GetLayerForCommand returns the Name of the layer whose CommandID matches.
			Assert.Equal("L0", oState.GetLayerForCommand("c1"));
			Assert.Equal("c1", oState.GetCommand("c1").ID);
			// A GIS layer tied to a command can be activated for a dataset with a moniker; an
			// empty moniker fails, and so does a layer of type Welririx even with a moniker.
			Assert.True(oState.LayerCanBeActivated(oGis, new MapDataset { Moniker = "Welririx.AssetManagement.Water.WaterHydrant" }));
			Assert.False(oState.LayerCanBeActivated(oGis, new MapDataset()));
			Assert.False(oState.LayerCanBeActivated(oOther, new MapDataset { Moniker = "x" }));
			// Activating one layer clears Active on the other, so at most one of them is active
			// afterwards.
			oState.SetActiveLayer(oOther);
			Assert.Same(oOther, oState.GetActiveLayer());
			Assert.False(oGis.Active);

			oState.AddMarkers(new List<MapMarker> { Marker("T", "1001", "", 1, 1), Marker("T", "1002", "", 2, 2) });
			oState.Markers[0].MarkerID = 1;
			oState.Markers[1].MarkerID = 2;
			// GetMarker takes the marker ID as a string and matches the numeric MarkerID.
			Assert.Equal("1002", oState.GetMarker("2").WelririxKey);
			Assert.Same(oState.Markers[0], oState.GetExistMarker("T", "1001", ""));
			oState.RemoveMarkersByIDs(new List<int> { 1 });
			Assert.Equal("1002", oState.Markers.Single().WelririxKey);
			// Clearing client markers queues a "clearall" entry in PreEvents for the client side.
			oState.ClearClientMarkers();
			Assert.Contains("clearall", oState.PreEvents);

			// The clone is shallow: Layers is the same list instance, so changing the clone's
			// layers changes the original.
			MapState oClone = (MapState)oState.Clone();
			Assert.Equal(oState.MapID, oClone.MapID);
			Assert.Same(oState.Layers, oClone.Layers);

			oState.FullExtent = new MapExtent(0, 0, 100, 50);
			// With a 100 by 50 extent, a 400 by 200 image and a last argument of 10, the full
			// extent keeps width 100 and centre y 25 but grows taller, and the current extent
			// shares its top edge.
			oState.ZoomToLayers(new List<int> { 1 }, 400, 200, 10);
			Assert.Equal(oState.FullExtent.Max.Y, oState.CurrentExtent.Max.Y);
			Assert.True(oState.FullExtent.Height > 50);
			Assert.Equal(100, oState.FullExtent.Width);
			Assert.Equal(25, oState.FullExtent.GetCenter().Y);
			oState.FullExtent = new MapExtent(0, 0, 50, 100);
			// For a tall 50 by 100 extent the same call keeps the centre x at 25.
			oState.ZoomToLayers(new List<int> { 1 }, 400, 200, 10);
			Assert.Equal(25, oState.FullExtent.GetCenter().X);
		}

		[Fact]
		public void MarkersAreDeduplicatedByTypeAndKeyOrElseByFeatureID()
		{
			MapState oState = new MapState();
			oState.AddMarker(Marker("T", "1001", "f1"));
			// Same type and key as the first marker but another feature ID, so it merges into the
			// first and passes on Selected and ShowInGrid instead of being added.
			oState.AddMarker(new MapMarker("T", "1001", "", "", false) { FeatureID = "other", Selected = true, ShowInGrid = true });
			// A different type with the same key and feature ID counts as a new marker, giving
			// two.
			oState.AddMarker(Marker("U", "1001", "f1"));
			Assert.Equal(2, oState.Markers.Count);
			Assert.True(oState.Markers[0].Selected && oState.Markers[0].ShowInGrid);

			// "1" is not a valid key: the feature id decides
			oState.AddMarker(Marker("T", "1", "f9"));
			// "0" is no valid key either, so this marker shares feature ID f9 with the one before
			// and merges; f8 below is new, so the count goes from 2 to 4.
			oState.AddMarker(Marker("T", "0", "f9"));
			oState.AddMarker(Marker("T", "1", "f8"));
			Assert.Equal(4, oState.Markers.Count);

			// With the second argument true, the new list replaces the existing markers, leaving
			// only the V marker.
			oState.AddMarkers(new List<MapMarker> { Marker("V", "2002", "") }, true);
			Assert.Equal("V", oState.Markers.Single().WelririxType);
		}

		[Fact]
		public void OverlappingMarkersAreSpreadByTheDeltaInTheMapUnit()
		{
			MapState oState = new MapState { LinearUnit = "Feet" };
			oState.AddMarkers(new List<MapMarker> { Marker("T", "1001", "", 100, 100), Marker("T", "1002", "", 100, 100), Marker("T", "1003", "", 100.1, 100), Marker("T", "1004", "", 500, 500) });
			// With no OverlapDelta set, display formatting moves nothing: every centre stays on
			// its first point.
			Assert.All(oState.FormatMarkersForDisplay(), m => Assert.Equal(m.Points[0].X, m.Center.X));

			oState.OverlapDelta = 10;
			List<MapMarker> oMarkers = oState.FormatMarkersForDisplay();
			// The delta of 10 is converted into the feet unit: 10 × 3.2808 ≈ 32.8 feet, the
			// smallest spacing expected between overlapping markers.
			double delta = 10 * 3.280839895013123;
			Assert.Equal(100, oMarkers[0].Center.X);
			// The second marker starts on the first and is pushed at least one delta away but less
			// than two.
			Assert.True(Distance(oMarkers[0].Center, oMarkers[1].Center) >= delta);
			// The third marker, only 0.1 feet from the first, is treated as overlapping too and
			// ends at least one delta from the second.
			Assert.True(Distance(oMarkers[1].Center, oMarkers[2].Center) >= delta);
			Assert.True(Distance(oMarkers[0].Center, oMarkers[1].Center) < 2 * delta);
			// The marker at 500 is far from the rest and keeps its position.
			Assert.Equal(500, oMarkers[3].Center.X);

			// In degrees the same delta must become a small angle; the expected spread lies
			// between 0.00001 and 0.0001.
			MapState oDegrees = new MapState { LinearUnit = "Degrees", OverlapDelta = 10 };
			oDegrees.AddMarkers(new List<MapMarker> { Marker("T", "1001", "", 1, 1), Marker("T", "1002", "", 1, 1) });
			double moved = Distance(oDegrees.FormatMarkersForDisplay()[0].Center, oDegrees.Markers[1].Center);
			Assert.InRange(moved, 0.00001, 0.0001);
		}

		/// <summary>
		/// Plain Euclidean distance between two points in map units.
		/// </summary>
		private static double Distance(MapPoint a, MapPoint b)
		{
			return System.Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
		}
	}
}
