/*
 * Builds query, map-request and config-help objects, writes each with its own ToXML, reads the
 * text into a fresh instance with FromXML and compares the two field by field. A change to either
 * the writer or the reader of any of these types shows up here. The second test checks how results
 * combine with the plus operator and that a combined result survives its own XML round trip.
 */
using System.Collections.Generic;
using System.Linq;
using Welririx.GIS;
using Xunit;

namespace Welririx.GIS.Tests
{
	public class MapQueryTests
	{
		[Fact]
		public void QueryFeaturesParamsAndConfigHelpRoundTrip()
		{
			// The where clause holds a raw ampersand and angle brackets, so the writer must escape
			// them and the reader must give back the exact text.
			MapQuery oQuery = new MapQuery { QueryType = MapQueryType.buffer, BufferDistance = 25, MaxFeatureCount = 50, WhereClause = "A > 1 & B < 2" };
			oQuery.FeatureDataset = new MapDataset { Name = "Hydrants", Alias = "H", FeatureType = MapFeatureType.point };
			oQuery.BufferSource = new MapDataset { Name = "Mains", Alias = "M", FeatureType = MapFeatureType.linear };
			oQuery.FeatureFilters.Add(new MapField("STATUS", "A&B\n\r\n&lt;"));
			oQuery.GetFields.AddRange(new[] { "COMPKEY", "UNITID" });
			oQuery.ExcludeFields.Add("SHAPE");
			oQuery.Extent = new MapExtent(1, 2, 3, 4);
			MapFeature oFeature = new MapFeature { FeatureType = MapFeatureType.linear, Layer = "Mains" };
			oFeature.Fields.Add(new MapField("COMPKEY", "1001", MapFieldType.link));
			oFeature.Fields.Add(new MapField("SHAPE", new List<MapPoint> { new MapPoint(1, 1), new MapPoint(2, 3) }, MapFieldType.geometry));
			oQuery.ResultFeatures.Add(oFeature);
			oQuery.Overlays.Add(new MapOverlay("o", MapFeatureType.point, new List<MapPoint> { new MapPoint(9, 9) }));

			MapQuery oRead = new MapQuery();
			oRead.FromXML(oQuery.ToXML());
			Assert.Equal(MapQueryType.buffer, oRead.QueryType);
			Assert.Equal(25, oRead.BufferDistance);
			Assert.Equal(50, oRead.MaxFeatureCount);
			Assert.Equal("A > 1 & B < 2", oRead.WhereClause);
			Assert.Equal("Hydrants", oRead.FeatureDataset.Name);
			Assert.Equal(MapFeatureType.linear, oRead.BufferSource.FeatureType);
			Assert.Equal("A&B\n\r\n&lt;", oRead.FeatureFilters.Single().FieldValue);
			Assert.Equal(new[] { "COMPKEY", "UNITID" }, oRead.GetFields);
			Assert.Equal(new[] { "SHAPE" }, oRead.ExcludeFields);
			Assert.Equal(4, oRead.Extent.Max.Y);
			MapFeature oReadFeature = oRead.ResultFeatures.Single();
			Assert.Equal("1001", oReadFeature.GetField(MapFieldType.link).FieldValue);
			// The lookup by "sha*" is expected to reach the field named SHAPE, so name lookup
			// ignores case and reads a trailing star as a wildcard.
			List<MapPoint> oShape = (List<MapPoint>)oReadFeature.GetField("sha*").FieldValue;
			Assert.Equal(3, oShape[1].Y);
			// No field has type none, so GetField returns null, not an empty field.
			Assert.Null(oReadFeature.GetField(MapFieldType.none));
			Assert.Equal(9, oRead.Overlays.Single().Points.Single().X);

			MapFeature oNoKey = new MapFeature();
			oNoKey.Fields.Add(new MapField("COMPKEY", "1", MapFieldType.link));
			// Only "1001" comes back: a link value of "1" is not counted as a key, and a feature
			// with no fields adds nothing.
			Assert.Equal(new[] { "1001" }, MapFeature.GetLinkKeys(new List<MapFeature> { oFeature, oNoKey, new MapFeature() }));

			MapGetMapParams oParams = new MapGetMapParams { ImageWidth = 256, ImageHeight = 128, Extent = new MapExtent(5, 6, 7, 8) };
			oParams.Layers.AddRange(new[] { "a", "b" });
			oParams.Images.Add(new MapImage(MapImageType.Overlay) { File = "o.png" });
			MapGetMapParams oReadParams = new MapGetMapParams();
			oReadParams.FromXML(oParams.ToXML());
			Assert.Equal(new[] { 256, 128 }, new[] { oReadParams.ImageWidth, oReadParams.ImageHeight });
			Assert.Equal(new[] { "a", "b" }, oReadParams.Layers);
			Assert.Equal(7, oReadParams.Extent.Max.X);
			Assert.Equal("o.png", oReadParams.Images.Single().File);

			MapConfigHelp oHelp = new MapConfigHelp { FullExtent = new MapExtent(0, 0, 10, 20), OtherInfo = "<INFO/>" };
			MapConfigHelp.MapConfigHelpDataset oDataset = new MapConfigHelp.MapConfigHelpDataset { Name = "Hydrants", FeatureType = MapFeatureType.point, FeatureID = "FID", WfsFeatureTypeName = "wfs:HYD", WmsLayerName = "3" };
			// The fields are added as Z then A and come back as A then Z, so they are sorted when
			// read.
			oDataset.AllFields.AddRange(new[] { "Z", "A" });
			oHelp.Datasets.Add(oDataset);
			MapConfigHelp oReadHelp = new MapConfigHelp();
			oReadHelp.FromXML(oHelp.ToXML());
			Assert.Equal(20, oReadHelp.FullExtent.Max.Y);
			// Both "HYDRANTS" and "hydrants" find the dataset named Hydrants, so GetDataset
			// ignores case.
			Assert.Equal(new[] { "A", "Z" }, oReadHelp.GetDataset("HYDRANTS").AllFields);
			Assert.Equal("FID", oReadHelp.GetDataset("hydrants").FeatureID);
			Assert.Equal(new[] { "wfs:HYD", "3" }, new[] { oReadHelp.Datasets[0].WfsFeatureTypeName, oReadHelp.Datasets[0].WmsLayerName });
			// An unknown name gives a dataset with an empty Name rather than null, so callers can
			// read its members without a null check.
			Assert.Equal("", oReadHelp.GetDataset("none").Name);
			Assert.Equal("<INFO />", oReadHelp.OtherInfo);
		}

		[Fact]
		public void ResultXmlAndTheWorseResultWins()
		{
			// The first error decides the outcome: the empty result before it and the "fine"
			// result after it leave code 300 and its description in place.
			MapResult oResult = new MapResult() + new MapResult(300, MapResultSeverity.Error, "bad config") + new MapResult("fine");
			Assert.False(oResult.IsSuccess);
			Assert.Equal(300, oResult.Code);
			Assert.Equal("bad config", oResult.Description);
			// A later error with code 400 does not replace the earlier error either.
			oResult += new MapResult(400, MapResultSeverity.Error, "second");
			Assert.Equal(300, oResult.Code);

			MapResult oRead = new MapResult();
			oRead.FromXML(oResult.ToXML());
			Assert.Equal(MapResultSeverity.Error, oRead.Severity);
			Assert.Equal(300, oRead.Code);
			Assert.Equal("bad config", oRead.Description);

			// Combining a message with an exception gives code 200 and puts the exception message
			// first, then the earlier text, joined by one space.
			MapResult oSuccess = new MapResult("first") + new MapResult(new System.Exception("boom"));
			Assert.Equal(200, oSuccess.Code);
			Assert.Equal("boom first", oSuccess.Description);
		}
	}
}
