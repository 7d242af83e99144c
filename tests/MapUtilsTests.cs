/*
 * Checks the MapUtils geometry helpers, the centre rules of MapMarker, key and list matching,
 * value tests and the error text formats, each against small shapes whose answers can be worked by
 * hand. Square and UShape are shared read-only outlines used by the geometry tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Welririx.GIS;
using Xunit;

namespace Welririx.GIS.Tests
{
	public class MapUtilsTests
	{
		private static List<MapPoint> Points(params double[] xy)
		{
			List<MapPoint> oPoints = new List<MapPoint>();
			for (int i = 0; i < xy.Length; i += 2)
				oPoints.Add(new MapPoint(xy[i], xy[i + 1]));
			return oPoints;
		}

		/// <summary>
		/// A 10 by 10 square given counter-clockwise; the closing edge from the last point back to
		/// the first is implied, not repeated.
		/// </summary>
		private static readonly List<MapPoint> Square = Points(0, 0, 10, 0, 10, 10, 0, 10);
		/// <summary>
		/// A 30 by 30 outline with a notch cut from x 10 to 20 and y 10 to 30, which makes it
		/// concave.
		/// </summary>
		private static readonly List<MapPoint> UShape = Points(0, 0, 30, 0, 30, 30, 20, 30, 20, 10, 10, 10, 10, 30, 0, 30);

		[Fact]
		public void GeometryCentresBuffersAndDistances()
		{
			// For two points the centre is halfway along the segment: x 5.
			Assert.Equal(5, MapUtils.GetCenterOfLine(Points(0, 0, 10, 4)).X);
			// For three points the expected x is 7, the middle vertex, not the halfway point along
			// the length, which would fall near x 6.07 on the first segment.
			Assert.Equal(7, MapUtils.GetCenterOfLine(Points(0, 0, 7, 7, 9, 0)).X);
			// A single point gives no line centre, so the result is marked invalid.
			Assert.False(MapUtils.GetCenterOfLine(Points(3, 3)).IsValid);
			Assert.Equal(2, MapUtils.GetCenterOfGravity(Points(0, 0, 4, 4)).X);
			MapPoint oCentre = MapUtils.GetCenterOfGravity(Square);
			Assert.Equal(new[] { 5d, 5d }, new[] { oCentre.X, oCentre.Y });
			Assert.True(MapUtils.IsInsidePolygon(Square, new MapPoint(5, 5)));

			// The buffer ring has 360 points, each expected 10 units from (100, 50) to six decimal
			// places.
			MapOverlay oBuffer = MapUtils.GetBufferGeometryFromPoint(new MapPoint(100, 50), 10);
			Assert.Equal(MapFeatureType.area, oBuffer.FeatureType);
			Assert.Equal(360, oBuffer.Points.Count);
			Assert.All(oBuffer.Points, p => Assert.Equal(10, Math.Sqrt((p.X - 100) * (p.X - 100) + (p.Y - 50) * (p.Y - 50)), 6));

			// Distances are cumulative along the path: 0, then 5 for the 3-4-5 step, then 5 + 4 =
			// 9.
			Assert.Equal(new[] { 0d, 5d, 9d }, MapUtils.Distances(Points(0, 0, 3, 4, 3, 8)));
			MapPoint oHalf = MapUtils.Interpolate(new MapPoint(0, 0), new MapPoint(10, 20), 0.25);
			Assert.Equal(new[] { 2.5, 5 }, new[] { oHalf.X, oHalf.Y });
			// Pairwise combines each adjacent pair: 1 + 2 = 3 and 2 + 3 = 5.
			Assert.Equal(new[] { 3, 5 }, new[] { 1, 2, 3 }.Pairwise((a, b) => a + b));
			List<double> oSorted = new List<double> { 0, 5, 9 };
			// In [0, 5, 9]: 3 goes after index 0, an exact 5 after index 1, 9 and 12 after index
			// 2, and -1 below the first value gives -1.
			Assert.Equal(new[] { 0, 1, 2, 2, -1 }, new[] { 3d, 5d, 9d, 12d, -1d }.Select(v => oSorted.SeekInsertAfterIndex(v)));

			MapMarker oLine = new MapMarker { FeatureType = MapFeatureType.linear, Points = Points(0, 0, 4, 0) };
			Assert.Equal(2, oLine.Center.X);
			// A work order on a roadway takes its centre from the glow line: halfway along 0..40
			// is 20, not the 2 of its own points.
			MapMarker oRoad = new MapMarker("Welririx.WorkManagement.WorkOrder", "1", "Welririx.AssetManagement.Roadway.Roadway", "2", false)
				{ FeatureType = MapFeatureType.linear, Points = Points(0, 0, 4, 0), GlowPoints = Points(0, 0, 40, 0) };
			Assert.Equal(20, oRoad.Center.X);
			// An area marker uses the centre of gravity, here y 5 of the square.
			Assert.Equal(5, new MapMarker { FeatureType = MapFeatureType.area, Points = Square }.Center.Y);
			// With no feature type the centre is simply the first point.
			Assert.Equal(8, new MapMarker { Points = Points(8, 9) }.Center.X);
		}

		[Fact]
		public void PolygonTestAndCentreOfGravityOfAConcaveShape()
		{
			Assert.True(MapUtils.IsInsidePolygon(UShape, new MapPoint(5, 20)));
			Assert.True(MapUtils.IsInsidePolygon(UShape, new MapPoint(15, 5)));
			// (15, 20) lies in the notch, so it is outside even though it is inside the bounding
			// box.
			Assert.False(MapUtils.IsInsidePolygon(UShape, new MapPoint(15, 20)));
			Assert.False(MapUtils.IsInsidePolygon(UShape, new MapPoint(31, 5)));
			// A point on the bottom edge of the square counts as outside.
			Assert.False(MapUtils.IsInsidePolygon(Square, new MapPoint(5, 0)));

			// the weighted centre falls in the notch, so the middle vertex stands in for it
			MapPoint oCentre = MapUtils.GetCenterOfGravity(UShape);
			// Assert.Same requires the vertex instance itself, (20, 10), to be returned, not a new
			// point with equal coordinates.
			Assert.Same(UShape[4], oCentre);
		}

		[Fact]
		public void KeysMatchingAndErrors()
		{
			// A pattern ending in a star matches when its stem appears in the other value,
			// ignoring case; the expected results place it at the start, middle or end.
			Assert.True(MapUtils.KeyValueMatch("Hyd*", "WATERHYDRANT"));
			// Each comma-separated entry is tried as a pattern, so "hyd*" matches "Hydrant".
			Assert.True(MapUtils.ListContains("main,hyd*,valve", "Hydrant"));
			Assert.False(MapUtils.ListContains("main,valve", "Hydrant"));
			// null, an empty string and "1" are not valid keys, while "2", a number 1.5 and "A12"
			// are.
			Assert.Equal(new[] { false, false, false, true, true, true }, new object[] { null, "", "1", "2", 1.5, "A12" }.Select(MapUtils.ValidKey));
			Assert.True(MapUtils.HasValue("x"));
			Assert.True(MapUtils.HasValue(new List<int> { 1 }));
			Assert.False(MapUtils.HasValue(new List<int>()));
			Assert.False(MapUtils.HasValue(null));
			// Values other than strings and lists are not handled and raise an Exception.
			Assert.Throws<Exception>(() => MapUtils.HasValue(5));

			// An error result has code 200, severity Error and the description "Error in {name}.
			// {message}".
			MapResult oResult = MapUtils.GetErrorResult("Load", "no layer");
			Assert.Equal(new object[] { 200, MapResultSeverity.Error, "Error in Load. no layer" }, new object[] { oResult.Code, oResult.Severity, oResult.Description });
			Exception oException = new Exception("boom");
			// The exception form appends the whole exception string, not just its message, after
			// "Message: ".
			Assert.Equal("Failed in Load. Message: " + oException, MapUtils.GetExceptionString("Failed ", "Load", oException));
			Assert.Equal("Error in Load. Message: " + oException, MapUtils.GetErrorResult("Load", oException).Description);
		}

		[Fact]
		public void KeyValueMatchWildcards()
		{
			Assert.True(MapUtils.KeyValueMatch("*", "anything"));
			// A lone star on either side matches anything.
			Assert.True(MapUtils.KeyValueMatch("anything", "*"));
			Assert.True(MapUtils.KeyValueMatch("STATUS", "status"));
			Assert.True(MapUtils.KeyValueMatch("status_code", "stat*"));
			Assert.True(MapUtils.KeyValueMatch("code*", "status_code"));
			// Without a star, the match is exact apart from case.
			Assert.False(MapUtils.KeyValueMatch("status", "stat"));
			Assert.False(MapUtils.KeyValueMatch("code*", "cod"));
			// An empty or null value never matches, even against a lone star.
			Assert.False(MapUtils.KeyValueMatch("", "*"));
			Assert.False(MapUtils.KeyValueMatch(null, "a"));
		}
	}
}
