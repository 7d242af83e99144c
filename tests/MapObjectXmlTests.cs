/*
 * Round-trips map layers, commands, images, overlays, markers, points and events through their
 * XML, singly and as lists, and compares the read values field by field. It also checks the layer
 * type flags parsed from a comma list and the root tags of point lists. Finally, a layer element
 * with only a dataset attribute must throw.
 */
using System.Collections.Generic;
using System.Linq;
using Welririx.GIS;
using Xunit;

namespace Welririx.GIS.Tests
{
	public class MapObjectXmlTests
	{
		[Fact]
		public void MapObjectsRoundTripSingleAndAsLists()
		{
			// LayerType is a comma list, and feature and overlay each set their own flag.
			MapLayer oLayer = new MapLayer { Name = "L0", Dataset = "Mains", State = MapObjectState.on, PrevState = MapObjectState.off, Active = true, Type = MapLayerType.GIS, CommandID = "c", LayerType = "feature,overlay", Opacity = 0.5, MinZoom = 2, MaxZoom = 9 };
			MapLayer oRead = new MapLayer();
			oRead.FromXML(oLayer.ToXML());
			Assert.Equal(new object[] { "L0", "Mains", MapObjectState.on, MapObjectState.off, true, MapLayerType.GIS, "c", 0.5, 2, 9 },
				new object[] { oRead.Name, oRead.Dataset, oRead.State, oRead.PrevState, oRead.Active, oRead.Type, oRead.CommandID, oRead.Opacity, oRead.MinZoom, oRead.MaxZoom });
			Assert.True(oRead.IsFeature && oRead.IsOverlay && !oRead.IsOverviewOnly);
			// A blank LayerType counts as feature, and Overview matches in any case and is
			// overview-only only when it stands alone. A layer with no LayerType is not a feature.
			Assert.True(new MapLayer { LayerType = " " }.IsFeature);
			Assert.True(new MapLayer { LayerType = "Overview" }.IsOverviewOnly);
			Assert.False(new MapLayer { LayerType = "overview,feature" }.IsOverviewOnly);
			Assert.False(new MapLayer().IsFeature);
			Assert.Equal(new[] { "L0", "L1" }, MapLayer.ListFromXML(MapLayer.ListToXML(new List<MapLayer> { oLayer, new MapLayer { Name = "L1", Dataset = "", CommandID = "" } })).Select(l => l.Name));

			MapCommand oCommand = new MapCommand { ID = "q", Type = MapCommandType.query, Text = "Find", State = MapObjectState.on, QueryMoniker = "m", CloseMap = false, MinimumFeatureCount = 3 };
			// The quoted filter value and the SQL text containing < must read back unchanged.
			oCommand.Filters.Add(new MapCommandFilter { FilterType = MapFilterType.compproperty, Key = "Status", Value = "\"A\"" });
			oCommand.Filters.Add(new MapCommandFilter { FilterType = MapFilterType.sql, Key = "", Value = "X < 2" });
			MapCommand oReadCommand = MapCommand.ListFromXML(MapCommand.ListToXML(new List<MapCommand> { oCommand })).Single();
			Assert.Equal(new object[] { "q", MapCommandType.query, "Find", MapObjectState.on, "m", false, 3 },
				new object[] { oReadCommand.ID, oReadCommand.Type, oReadCommand.Text, oReadCommand.State, oReadCommand.QueryMoniker, oReadCommand.CloseMap, oReadCommand.MinimumFeatureCount });
			Assert.Equal(new[] { "\"A\"", "X < 2" }, oReadCommand.Filters.Select(f => f.Value));
			Assert.Equal(MapFilterType.compproperty, oReadCommand.Filters[0].FilterType);
			// Reading XML without a minimum count resets MinimumFeatureCount from 3 to 0 on the
			// same object.
			oReadCommand.FromXML("<COMMAND id=\"z\" type=\"action\" state=\"on\"/>");
			Assert.Equal(0, oReadCommand.MinimumFeatureCount);

			// The label's angle brackets and ampersand must be escaped on write and restored on
			// read.
			MapImage oImage = new MapImage { File = "i.png", Width = 16, Height = 8, Label = "<Hydrant & Valve>" };
			MapImage oReadImage = MapImage.ListFromXML(MapImage.ListToXML(new List<MapImage> { oImage, new MapImage(MapImageType.file) }))[0];
			Assert.Equal(new object[] { "i.png", 16, 8, "<Hydrant & Valve>" }, new object[] { oReadImage.File, oReadImage.Width, oReadImage.Height, oReadImage.Label });

			MapOverlay oOverlay = new MapOverlay("route", MapFeatureType.linear, new List<MapPoint> { new MapPoint(1, 2), new MapPoint(3, 4) });
			MapOverlay oReadOverlay = MapOverlay.ListFromXML(MapOverlay.ListToXML(new List<MapOverlay> { oOverlay })).Single();
			Assert.Equal("route", oReadOverlay.Name);
			Assert.Equal(MapFeatureType.linear, oReadOverlay.FeatureType);
			Assert.Equal(4, oReadOverlay.Points[1].Y);

			// The marker's single point at (7,8) is expected to give Center.X 7 after reading.
			MapMarker oMarker = new MapMarker("T", "1001", "L", "2002", true) { MarkerID = 3, Layer = "L0", FeatureID = "f", FeatureType = MapFeatureType.point, Selected = true, SelectionOrder = 2, ShowInGrid = true, HideWithLayer = true, Tag = "t" };
			oMarker.Points.Add(new MapPoint(7, 8));
			MapMarker oReadMarker = MapMarker.ListFromXML(MapMarker.ListToXML(new List<MapMarker> { oMarker })).Single();
			Assert.Equal(new object[] { 3, true, "T", "1001", "L", "2002", "L0", "f", true, 2, true, true, "t", 7d },
				new object[] { oReadMarker.MarkerID, oReadMarker.NeedToLocate, oReadMarker.WelririxType, oReadMarker.WelririxKey, oReadMarker.LocateType, oReadMarker.LocateKey, oReadMarker.Layer, oReadMarker.FeatureID, oReadMarker.Selected, oReadMarker.SelectionOrder, oReadMarker.ShowInGrid, oReadMarker.HideWithLayer, oReadMarker.Tag, oReadMarker.Center.X });

			MapPoint oPoint = new MapPoint(1.25, -2, "4326");
			MapPoint oReadPoint = new MapPoint();
			oReadPoint.FromXML(oPoint.ToXML());
			Assert.Equal(new object[] { 1.25, -2d, "4326" }, new object[] { oReadPoint.X, oReadPoint.Y, oReadPoint.SpatialRef });
			// A point without a spatial reference writes no spatialref attribute. Point lists take
			// the given root tag, or POINTS by default, even when empty.
			Assert.DoesNotContain("spatialref", new MapPoint(1, 1).ToXML());
			string sPoints = MapPoint.ListToXML(new List<MapPoint> { oPoint, new MapPoint(3, 4) }, "PATH");
			Assert.StartsWith("<PATH>", sPoints);
			Assert.Equal(new[] { 1.25, 3 }, MapPoint.ListFromXML(sPoints).Select(p => p.X));
			Assert.StartsWith("<POINTS>", MapPoint.ListToXML(new List<MapPoint>()));

			MapEvent oEvent = new MapEvent { Name = "select" };
			oEvent.Request.CommandID = "c";
			oEvent.Request.BufferTarget = "Mains";
			oEvent.Request.BufferDistance = 12.5;
			oEvent.Request.MarkerIDs.Add("9");
			oEvent.Request.Point = new MapPoint(3, 3);
			// CustomData holds XML text and must read back as the same string.
			oEvent.Request.CustomData = "<K>v</K>";
			oEvent.Response.Value = "done";
			MapEvent oReadEvent = new MapEvent();
			oReadEvent.FromXML(oEvent.ToXML());
			Assert.Equal(new object[] { "select", "c", "Mains", 12.5, "9", 3d, "<K>v</K>", "done" },
				new object[] { oReadEvent.Name, oReadEvent.Request.CommandID, oReadEvent.Request.BufferTarget, oReadEvent.Request.BufferDistance, oReadEvent.Request.MarkerIDs.Single(), oReadEvent.Request.Point.X, oReadEvent.Request.CustomData, oReadEvent.Response.Value });

			Assert.ThrowsAny<System.Exception>(() => new MapLayer().FromXML("<LAYER dataset=\"x\"/>"));
		}
	}
}
