/*
 * Tests the GIS configuration stores against files in the test host's application folder: field
 * map catalogs, association settings, the culture-dependent address map, status code filters and
 * the generic XML serializer. Most tests save through one instance and read back through a new
 * one, so the assertions check what reached disk rather than what stayed in memory. The address
 * tests change the current culture with SetCulture and expect the common IDs and the saved map to
 * follow it.
 */
using System;
using System.IO;
using System.Linq;
using Welririx.Core;
using Welririx.GIS;
using Xunit;

namespace Welririx.GIS.Tests
{
	/// <summary>
	/// Tests in the same xUnit collection run one at a time, not in parallel. These tests change
	/// the process culture and share the application folder.
	/// </summary>
	[Collection("Host")]
	public class ConfigTests : HostTest
	{
		/// <summary>
		/// Builds a catalog with one mapping: the feature class and comptype map to one table keyed
		/// on COMPKEY in the Water family. That table holds one GIS-owned field, DIAMETER, tagged
		/// DIA, with type 3, which GISFieldType names Int32.
		/// </summary>
		private static Catalog NewCatalog(string name, string featureClass, int comptype, string table)
		{
			Field oField = new Field { name = "DIAMETER", tag = "DIA", owner = Field.Owner.GIS, type = 3, length = 4 };
			Table oTable = new Table { name = table, keyfield = "COMPKEY", productfamily = "Water", fields = new Fields { colfield = new[] { oField } } };
			return new Catalog { name = name, mappings = new[] { new Mapping { featclass = featureClass, comptype = comptype, tables = new Tables { coltable = new[] { oTable } } } } };
		}

		[Fact]
		public void FieldMapCatalogsAreSavedFoundReplacedAndDeleted()
		{
			bool bExist;
			FieldMap oMap = new FieldMap();
			// On a fresh folder, Init succeeds and reports that no map existed, yet it is expected
			// to have written config/GIS/fieldmap.xml already.
			Assert.True(oMap.Init(out bExist).IsSuccess);
			Assert.False(bExist);
			Assert.True(File.Exists(Path.Combine(AppFolder, "config", "GIS", "fieldmap.xml")));
			Assert.Null(oMap.GetMapping("Water", "wMain", 21));
			Assert.False(oMap.FindCatalog("Water"));
			Assert.True(oMap.Save(NewCatalog("Water", "wMain", 21, "COMPWMN")).IsSuccess);
			Assert.True(oMap.Save(NewCatalog("Sewer", "sMain", 31, "COMPSMN")).IsSuccess);
			Assert.True(oMap.Save(oMap.GetCatalog("Water")).IsSuccess);

			// A new FieldMap has to read everything from the file, so the assertions below check
			// persistence.
			FieldMap oRead = new FieldMap();
			Assert.True(oRead.Init(out bExist).IsSuccess);
			Assert.True(bExist);
			// The names are sorted before comparing, so the test does not depend on the order
			// GetCatalogNames returns them in.
			Assert.Equal(new[] { "Sewer", "Water" }, oRead.GetCatalogNames().Cast<string>().OrderBy(n => n));
			Assert.Equal("Water", oRead.GetCatalog("Water").name);
			Assert.Null(oRead.GetCatalog("Storm"));
			Assert.Equal("COMPWMN", oRead.GetMapping("Water", "wMain", 21).coltable[0].name);
			Assert.Equal("DIA", oRead.GetMapping("Water", "wMain", 21).coltable[0].fields.colfield[0].tag);
			// A mapping is found by catalog, feature class and comptype together: wMain with
			// comptype 22 gives null although wMain/21 exists.
			Assert.Null(oRead.GetMapping("Water", "wMain", 22));
			Assert.True(oRead.FindCatalog("Sewer"));
			Assert.False(oRead.FindCatalog("Storm"));

			Assert.True(oRead.Save(NewCatalog("Water", "wHydrant", 12, "COMPHYD")).IsSuccess);
			Assert.True(oRead.DeleteCatalog("Sewer").IsSuccess);
			// Deleting a catalog that does not exist is expected to fail rather than succeed
			// quietly.
			Assert.False(oRead.DeleteCatalog("Storm").IsSuccess);
			FieldMap oAfter = new FieldMap();
			oAfter.Init(out bExist);
			Assert.Equal(new[] { "Water" }, oAfter.GetCatalogNames().Cast<string>());
			Assert.Null(oAfter.GetMapping("Water", "wMain", 21));
			Assert.Equal("COMPHYD", oAfter.GetMapping("Water", "wHydrant", 12).coltable[0].name);

			// Round-trips a catalog through StoreToString and the string constructor, then clones
			// it. NotSame checks that the clone copies the table objects instead of sharing them,
			// and the owner enum must survive both steps.
			Catalog oCatalog = new Catalog(NewCatalog("Storm", "stMain", 41, "COMPSTM").StoreToString());
			Catalog oClone = oCatalog.Clone();
			Assert.Equal("Storm", oClone.name);
			Assert.NotSame(oCatalog.mappings[0].tables.coltable[0], oClone.mappings[0].tables.coltable[0]);
			Assert.Equal(Field.Owner.GIS, oClone.mappings[0].tables.coltable[0].fields.colfield[0].owner);
		}

		[Fact]
		public void AssociationSettingsAreSavedAndLoaded()
		{
			AssociationSetting oSettings = new AssociationSetting();
			oSettings.AddAssociationSettings(new AssociationSetting { AssetType = 21, FeatureClassName = "wMain", UOM = "Feet", UseOffsetSettings = true });
			oSettings.AddAssociationSettings(new AssociationSetting { AssetType = 110, FeatureClassName = "Roads", UseAscendingMValue = false, RightOffsetPositive = false });
			Assert.True(oSettings.Save().IsSuccess);
			Assert.Contains("<FeatureClassName>Roads</FeatureClassName>", oSettings.StoreToString());

			AssociationSetting oRead = new AssociationSetting();
			Assert.True(oRead.Load().IsSuccess);
			// A second Load on the same instance must still give a count of 2, so loading replaces
			// the entries rather than appending to them.
			Assert.True(oRead.Load().IsSuccess);
			Assert.Equal(2, oRead.GetAssociationSettingsCount());
			AssociationSetting oMain = oRead.GetAssociationSetting(0);
			Assert.Equal(new object[] { 21, "wMain", "Feet", true, true }, new object[] { oMain.AssetType, oMain.FeatureClassName, oMain.UOM, oMain.UseOffsetSettings, oMain.UseAscendingMValue });
			Assert.False(oRead.GetAssociationSetting(1).RightOffsetPositive);
			// Indexes past either end give null instead of throwing.
			Assert.Null(oRead.GetAssociationSetting(2));
			Assert.Null(oRead.GetAssociationSetting(-1));
			MemoryStream oStream = new MemoryStream();
			// A binary serialization round trip checks that the settings and their entries can be
			// serialized this way and keep their values.
			new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(oStream, oRead);
			oStream.Position = 0;
			AssociationSetting oCopy = (AssociationSetting)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(oStream);
			Assert.Equal("Roads", oCopy.GetAssociationSetting(1).FeatureClassName);
			Assert.True(oCopy.GetAssociationSetting(0).UseOffsetSettings);
			oRead.ClearAssociationSettings();
			Assert.Equal(0, oRead.GetAssociationSettingsCount());
		}

		[Fact]
		public void AddressMapIsCreatedForTheCultureAndKeepsItsMappings()
		{
			// The culture is set before the first load, which is expected to create exactly one
			// address map file and record en-US as its culture.
			SetCulture("en-US");
			AddressMap oMap = AddressMapService.LoadAddressMap();
			Assert.Equal("en-US", oMap.LastKnownCulture);
			Assert.Single(Directory.GetFiles(AppFolder, "*AddressMap.xml", SearchOption.AllDirectories));
			// For each address type code, the required mirror columns in order: a block (B) needs
			// three street names, an intersection (I) two, a range (R) one.
			Assert.Equal(new[] { "STNAME", "ST2NAME", "ST3NAME" }, oMap.GetRequired("B").Select(m => m.GetMirrorDBColumn()));
			Assert.Equal(new[] { "STNAME", "ST2NAME" }, oMap.GetRequired("I").Select(m => m.GetMirrorDBColumn()));
			Assert.Equal(new[] { "STNAME" }, oMap.GetRequired("R").Select(m => m.GetMirrorDBColumn()));
			Assert.Equal(new[] { "ADDRTYPE" }, oMap.GetAllMappedFields().Select(m => m.GetMirrorDBColumn()));

			oMap.StreetName.GISField = "ST_NAME";
			oMap.CompassDirection.RequireAddress = true;
			AddressMapService.SaveAddressMap(oMap);
			AddressMap oRead = AddressMapService.LoadAddressMap();
			Assert.Equal(new[] { "STNAME", "ADDRTYPE" }, oRead.GetAllMappedFields().Select(m => m.GetMirrorDBColumn()));
			Assert.False(oRead.CompassDirection.RequireAddress);
			// The mirror table is expected to have 22 columns whatever is mapped, including GPSY.
			Assert.Equal(22, oRead.GetMirrorTableColumnNames().Count);
			Assert.Contains("GPSY", oRead.GetMirrorTableColumnNames());
			Assert.Contains("ST_NAME", oRead.GetGISFieldNames());
			Assert.Equal("ST_NAME", oRead.GetAddressMapping("STNAME").GISField);
			Assert.Null(oRead.GetAddressMapping("NONE"));

			SetCulture("en-GB");
			oRead.CompassDirection.RequireAddress = true;
			oRead.HighStreetNumber.RequireBlock = true;
			AddressMapService.SaveAddressMap(oRead);
			AddressMap oGB = AddressMapService.LoadAddressMap();
			Assert.Equal("en-GB", oGB.LastKnownCulture);
			Assert.True(oGB.CompassDirection.RequireAddress && oGB.HighStreetNumber.RequireBlock);
			Assert.Equal(new[] { "STNAME", "STNOHI", "ST2NAME", "ST3NAME" }, oGB.GetRequired("B").Select(m => m.GetMirrorDBColumn()));
			// After the culture returns to en-US, the loaded map is expected to hold only the
			// default ADDRTYPE mapping again, without the ST_NAME mapping saved earlier under
			// en-US.
			SetCulture("en-US");
			Assert.Equal(new[] { "ADDRTYPE" }, AddressMapService.LoadAddressMap().GetAllMappedFields().Select(m => m.GetMirrorDBColumn()));
		}

		[Fact]
		public void AddressMappingNamesByLocale()
		{
			PrimaryFieldTypeEnum[] types = { PrimaryFieldTypeEnum.STREETNUMBER, PrimaryFieldTypeEnum.CITY, PrimaryFieldTypeEnum.ZIP, PrimaryFieldTypeEnum.SUFFIX2 };
			// Each call switches the culture and then names the same four field types, so the same
			// enum gives a different common ID per culture.
			Func<string, string> names = culture =>
			{
				SetCulture(culture);
				return string.Join(",", types.Select(t => new AddressMapping(t).GetWelririxCommonID()));
			};
			Assert.Equal("HouseNumber,Suburb,PostalCode,Street2Type", names("en-AU"));
			Assert.Equal("HouseNumber,Town,PostCode,Locality", names("en-GB"));
			Assert.Equal("StreetNumber,City,ZIP,Street2Suffix", names("en-US"));
			// The culture left by the last names call (en-US) is still in force here.
			AddressMapping oMapping = new AddressMapping(PrimaryFieldTypeEnum.HIGHSTREETNUMBER);
			Assert.Equal(new[] { "STNOHI", "HighStreetNumber", "StreetNumberHigh" }, new[] { oMapping.GetMirrorDBColumn(), oMapping.GetMirrorCommonID(), oMapping.GetWelririxCommonID() });
		}

		[Fact]
		public void StatusCodeFiltersAreCreatedSavedAndLoaded()
		{
			StatusCodeFilters oFilters = new StatusCodeFilters();
			// Loading with no file present gives no filtered codes and is expected to create one
			// StatusCodeFilters file.
			oFilters.Load();
			Assert.Empty(oFilters.GetFilteredStatusCodes());
			Assert.Single(Directory.GetFiles(AppFolder, "*StatusCodeFilters.xml", SearchOption.AllDirectories));

			oFilters.FilteredStatusCodes = new[] { "AB", "RM" };
			oFilters.ShowExpired = true;
			oFilters.RoadwayVersioningOptions = 3;
			oFilters.Save();
			StatusCodeFilters oRead = new StatusCodeFilters();
			oRead.Load();
			Assert.Equal(new[] { "AB", "RM" }, oRead.GetFilteredStatusCodes());
			Assert.True(oRead.ShowExpired);
			// EnableGISVersioning was never set, so it is expected to come back false after the
			// round trip.
			Assert.False(oRead.EnableGISVersioning);
			Assert.Equal(3, oRead.RoadwayVersioningOptions);
		}

		[Fact]
		public void ObjectsAreSerializedToAndFromDisk()
		{
			// The file sits in nested folders that the test never creates, so Serialize is
			// expected to create them.
			string sFile = Path.Combine(AppFolder, "new", "deeper", "extent.xml");
			SerializationUtility.Serialize(new LevelOfDetail { Level = 4, Scale = 2500 }, sFile);
			LevelOfDetail oRead = SerializationUtility.Deserialize<LevelOfDetail>(sFile);
			Assert.Equal(4, oRead.Level);
			Assert.Equal(2500, oRead.Scale);
			// Reading a file that does not exist must throw FileNotFoundException, not return
			// null.
			Assert.Throws<FileNotFoundException>(() => SerializationUtility.Deserialize<LevelOfDetail>(Path.Combine(AppFolder, "none.xml")));
		}
	}
}
