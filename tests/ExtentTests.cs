/*
 * Tests map extent geometry, tiling and XML with xUnit facts that need no host setup. An extent is
 * built from its min and max corners. The tests check its measures, containment, squaring, zoom
 * steps by level, and tile extents for a level, row and column. They also check round trips of
 * datasets and extents, and the on-disk tile cache layout with its empty-image detection and
 * cleanup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Welririx.GIS;
using Xunit;

namespace Welririx.GIS.Tests
{
	public class ExtentTests
	{
		[Fact]
		public void ExtentGeometryZoomAndTiles()
		{
			// This is a 200 by 100 extent, and most expected numbers below are traced from these
			// corners.
			MapExtent oExtent = new MapExtent(100, 0, 300, 100);
			Assert.True(oExtent.IsSet && oExtent.IsValid);
			Assert.False(new MapExtent().IsSet);
			// Min.X is above Max.X here, so the extent is set but not valid.
			Assert.False(new MapExtent(5, 0, 1, 1).IsValid);
			Assert.Equal(new[] { 200d, 100d, 200d }, new[] { oExtent.Width, oExtent.Height, oExtent.GetMaxOfWidthHeight() });
			Assert.Equal(new[] { 200d, 50d }, new[] { oExtent.GetCenter().X, oExtent.GetCenter().Y });
			// A point on the edge counts as inside, but one unit past Max.X does not.
			Assert.True(oExtent.Contains(new MapPoint(300, 100)));
			Assert.False(oExtent.Contains(new MapPoint(301, 50)));
			Assert.True(oExtent.Contains(new MapExtent(110, 10, 120, 20)));
			Assert.True(oExtent.Intersects(new MapExtent(290, 90, 400, 300)));
			Assert.True(oExtent.Intersects(new MapExtent(90, -10, 400, 300)));
			Assert.False(oExtent.Intersects(new MapExtent(301, 0, 400, 100)));
			// Neither extent holds a corner of the other, yet they overlap in a cross, and the
			// check must hold in both directions.
			Assert.True(oExtent.Intersects(new MapExtent(150, -50, 200, 150)));
			Assert.True(new MapExtent(150, -50, 200, 150).Intersects(oExtent));

			// The 100 high side grows to 200 by lowering Min.Y to -100 while Max.Y stays at 100.
			// The tall case below widens instead, by raising Max.X to 300. The source keeps Min.Y
			// 0, so a new extent is returned.
			MapExtent oSquare = oExtent.GetEqualAspectRatioExtent();
			Assert.Equal(new[] { 100d, -100d, 300d, 100d }, new[] { oSquare.Min.X, oSquare.Min.Y, oSquare.Max.X, oSquare.Max.Y });
			Assert.Equal(300, new MapExtent(0, 0, 100, 300).GetEqualAspectRatioExtent().Max.X);
			Assert.Equal(0, oExtent.Min.Y);

			MapExtent oAround = new MapExtent();
			// On an unset extent the point is padded by 5 on every side, so (10,20) gives 5..15 by
			// 15..25. The second call finds the extent set and changes nothing.
			oAround.CheckIfSetAndInitialize(new MapPoint(10, 20), 5);
			Assert.Equal(new[] { 5d, 15d, 15d, 25d }, new[] { oAround.Min.X, oAround.Min.Y, oAround.Max.X, oAround.Max.Y });
			oAround.CheckIfSetAndInitialize(new MapPoint(100, 100), 5);
			Assert.Equal(5, oAround.Min.X);
			// Initialize with a default point is expected to leave Min.X at 5.
			oAround.Initialize(new MapPoint(), 5);
			Assert.Equal(5, oAround.Min.X);
			MapExtent oIncluded = new MapExtent();
			// The expected corners sit 500 beyond (1000,1000), giving 500 and 1500, and 20 beyond
			// (3000,0.5), giving 3020 and -19.5.
			oIncluded.IncludePoints(new List<MapPoint> { new MapPoint(), new MapPoint(1000, 1000), new MapPoint(3000, 0.5) });
			Assert.Equal(new[] { 500d, -19.5d, 3020d, 1500d }, new[] { oIncluded.Min.X, oIncluded.Min.Y, oIncluded.Max.X, oIncluded.Max.Y });

			// The zoom step depends on Validity.Level. Zoom moves Min.X by 2 at level 10 and by 1
			// at level 14, and ZoomOut moves it by 0.5 at 14 and by 1 at 10. At level 16, ZoomIn
			// and ZoomOut both return the same instance.
			oExtent.Validity.Level = 10;
			Assert.Equal(102, oExtent.Zoom(50).Min.X);
			oExtent.Validity.Level = 14;
			Assert.Equal(101, oExtent.Zoom(50).Min.X);
			Assert.Equal(99.5, oExtent.ZoomOut(50).Min.X);
			Assert.Equal(101, oExtent.ZoomIn(50).Min.X);
			oExtent.Validity.Level = 16;
			Assert.Same(oExtent, oExtent.ZoomIn(50));
			Assert.Same(oExtent, oExtent.ZoomOut(50));
			oExtent.Validity.Level = 10;
			Assert.Equal(99, oExtent.ZoomOut(50).Min.X);
			// Level 0 is expected to zoom in by the same 1 unit as level 14.
			oExtent.Validity.Level = 0;
			Assert.Equal(101, oExtent.ZoomIn(50).Min.X);

			// Level 2 has 4 tiles per side and level 3 has 8, so a tile is 200 / 4 = 50 wide,
			// taken from the longer side. Row 1, column 3 then spans x 100+3*50 = 250..300. Rows
			// count down from Max.Y 100, so its y range is 0..50.
			Assert.Equal(50, MapUtils.GetTileSize(oExtent, 2));
			Assert.Equal(8, MapUtils.GetNoOfTileRowsColsInMap(3));
			MapExtent oTile = oExtent.GetTileImageExtent(2, 1, 3);
			Assert.Equal(new[] { 250d, 0d, 300d, 50d }, new[] { oTile.Min.X, oTile.Min.Y, oTile.Max.X, oTile.Max.Y });

			MapTileDataset oDataset = new MapTileDataset { Name = "Hydrants" };
			oDataset.AddImage("0-0.png", new MapExtent(0, 0, 1, 1));
			oDataset.AddImage("0-1.png", oTile);
			// The dataset name and both tile paths and extents must survive a list write and read.
			MapTileDataset oRead = MapTileDataset.ListFromXML(MapTileDataset.ListToXML(new List<MapTileDataset> { oDataset })).Single();
			Assert.Equal("Hydrants", oRead.Name);
			Assert.Equal(new[] { "0-0.png", "0-1.png" }, oRead.TileImages.Select(i => i.Path));
			Assert.Equal(250, oRead.TileImages[1].Extent.Min.X);
		}

		[Fact]
		public void TileQuadTreeSplitsTheSquareExtentPerLevel()
		{
			// Squaring 200 by 100 gives 100..300 by 0..200. Levels 0, 1 and 2 give 1, 2 and 4
			// tiles per side, 200, 100 and 50 wide, all inside the square. Tile (0,0) shares the
			// top-left corner and the last tile shares the bottom-right corner.
			MapExtent oFull = new MapExtent(100, 100, 300, 200).GetEqualAspectRatioExtent();
			for (int level = 0; level < 3; level++)
			{
				int n = MapUtils.GetNoOfTileRowsColsInMap(level);
				List<MapExtent> oTiles = new List<MapExtent>();
				for (int row = 0; row < n; row++)
					for (int col = 0; col < n; col++)
						oTiles.Add(oFull.GetTileImageExtent(level, row, col));
				Assert.All(oTiles, t => Assert.Equal(200 / n, t.Width));
				Assert.All(oTiles, t => Assert.True(oFull.Contains(t)));
				Assert.Equal(oFull.Max.Y, oTiles[0].Max.Y);
				Assert.Equal(oFull.Min.X, oTiles[0].Min.X);
				Assert.Equal(oFull.Min.Y, oTiles[n * n - 1].Min.Y);
				Assert.Equal(oFull.Max.X, oTiles[n * n - 1].Max.X);
			}
		}

		[Fact]
		public void ExtentXmlKeepsCornersAndValidity()
		{
			// IsLevelOK is set after construction while IsScaleOK stays false. Both flags, the
			// scale and the level must survive the write and read.
			MapExtent oExtent = new MapExtent(1.5, 2, 3, 4) { Validity = new ExtentValidity(true, 2500.5, 12) { IsLevelOK = true } };
			string sXML = oExtent.ToXML("FULLEXTENT");
			Assert.StartsWith("<FULLEXTENT>", sXML);
			MapExtent oRead = new MapExtent();
			oRead.FromXML(sXML);
			Assert.Equal(new[] { 1.5, 2, 3, 4 }, new[] { oRead.Minima.X, oRead.Minima.Y, oRead.Maxima.X, oRead.Maxima.Y });
			Assert.True(oRead.Validity.IsValid && oRead.Validity.IsLevelOK);
			Assert.False(oRead.Validity.IsScaleOK);
			Assert.Equal(2500.5, oRead.Validity.Scale);
			Assert.Equal(12, oRead.Validity.Level);

			MapExtent oNamed = new MapExtent();
			// Maxima comes before Minima here. Min and Max read the same values that Minima and
			// Maxima hold.
			oNamed.FromXML("<EXTENT><Maxima x=\"9\" y=\"8\"/><Minima x=\"1\" y=\"2\"/><VALIDITY isvalid=\"0\"/></EXTENT>");
			Assert.Equal(new[] { 1d, 2d, 9d, 8d }, new[] { oNamed.Min.X, oNamed.Min.Y, oNamed.Max.X, oNamed.Max.Y });
			Assert.False(oNamed.Validity.IsValid);

			// An unknown child element makes FromXML throw with this fixed message.
			System.Exception oError = Assert.ThrowsAny<System.Exception>(() => new MapExtent().FromXML("<EXTENT><POINT x=\"1\" y=\"1\"/></EXTENT>"));
			Assert.Equal("Exception in MapExtent.FromXML", oError.Message);
		}

		[Fact]
		public void TileCacheNamesAndCleanUp()
		{
			string sCache = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Assert.Equal("2-3.png", MapUtils.GetTileImageName(2, 3, "png"));
			// A colon in the dataset name becomes an underscore. The expected paths join cache,
			// dataset, level and a row-derived folder with backslashes, while the level-only
			// overload is compared against Path.Combine.
			Assert.Equal(sCache + "\\ds_1\\4\\1\\", MapUtils.GetTileImageDirectory(sCache, "ds:1", 4, 16, 0));
			Assert.Equal(sCache + "\\ds_1\\4\\0\\", MapUtils.GetTileImageDirectory(sCache, "ds:1", 4, 15, 15));
			Assert.Equal(sCache + "\\ds\\16\\10240000\\", MapUtils.GetTileImageDirectory(sCache, "ds", 16, 40000, 0));
			Assert.Equal(Path.Combine(sCache, "ds_1", "4"), MapUtils.GetTileImageDirectory(sCache, "ds:1", 4));
			Assert.Equal(Path.Combine(sCache + "\\ds\\1\\0\\", "0-1.gif"), MapUtils.GetTileImagePath(sCache, "ds", 1, 0, 1, "gif"));

			string sLevel = MapUtils.GetTileImageDirectory(sCache, "ds", 1);
			string sEmptyDir = Path.Combine(sLevel, "empty");
			Directory.CreateDirectory(sEmptyDir);
			// Twenty 10-byte files report 10 as the empty image size, and the 19 left after one is
			// removed report 0. A 500-byte file sits beside them.
			for (int i = 0; i < 20; i++)
				File.WriteAllBytes(Path.Combine(sEmptyDir, i + ".png"), new byte[10]);
			File.WriteAllBytes(Path.Combine(sLevel, "full.png"), new byte[500]);
			Assert.Equal(10, MapUtils.GetEmptyImageSize(sCache));
			File.Delete(Path.Combine(sEmptyDir, "0.png"));
			Assert.Equal(0, MapUtils.GetEmptyImageSize(sCache));

			// Deleting with size 10 must remove the folder of 10-byte files but keep the 500-byte
			// tile.
			MapUtils.DeleteFiles(sCache, 10);
			Assert.False(Directory.Exists(sEmptyDir));
			Assert.True(File.Exists(Path.Combine(sLevel, "full.png")));
			Directory.Delete(sCache, true);
		}
	}
}
