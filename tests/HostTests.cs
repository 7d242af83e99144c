/*
 * Runs the GIS layer against tables registered in memory, with the host set up by HostTest and
 * tests run one at a time in the Host collection. Each test registers schema tables and their
 * rows, then loads components for the current user. The tests check how GIS records are applied to
 * assets, address field validation, status code gathering, asset type mapping, empty inventories
 * and self-locating property paths. Rows are plain name-value dictionaries, so reading them after
 * an update shows exactly what was written.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Security;
using Welririx.GIS;
using Welririx.Property;
using Xunit;

namespace Welririx.GIS.Tests
{
	/// <summary>
	/// The enum values are characters matching the one-letter CONDITION strings in the rows, so "P"
	/// reads back as Poor.
	/// </summary>
	public enum Condition
	{
		Good = 'G',
		Poor = 'P'
	}

	[Collection("Host")]
	public class HostTests : HostTest
	{
		/// <summary>
		/// The table's third constructor argument repeats its name. Once registered, the table is
		/// visible to every later NewComponent call and lookup in the same test.
		/// </summary>
		private static SchemaTable Register(string name, string moniker, string[] ids, params SchemaColumn[] columns)
		{
			SchemaTable oTable = new SchemaTable(name, moniker, name, columns, ids);
			ServerApplication.RegisterTable(oTable);
			return oTable;
		}

		/// <summary>
		/// Arguments alternate column name and value, so an odd count throws
		/// IndexOutOfRangeException at the last name. A repeated name keeps its last value.
		/// </summary>
		private static Dictionary<string, object> Row(params object[] nameValues)
		{
			Dictionary<string, object> oRow = new Dictionary<string, object>();
			for (int i = 0; i < nameValues.Length; i += 2)
				oRow[(string)nameValues[i]] = nameValues[i + 1];
			return oRow;
		}

		/// <summary>
		/// Fields default to type 8, ApplyAndSync and an empty agency moniker.
		/// </summary>
		private static GISField Field(string name, object value, ushort type = 8, string agency = "")
		{
			return new GISField { Name = name, Value = value, Type = type, SyncDirection = SyncDirectionType.ApplyAndSync, AgencyMoniker = agency };
		}

		/// <summary>
		/// Every load must succeed, so a failed LoadByKey fails the test instead of handing back an
		/// unloaded component.
		/// </summary>
		private static IComponent Load(string moniker, object key)
		{
			IComponent oComponent = ServerApplication.NewComponent(moniker, UserSecurityService.CurrentUser);
			oComponent.PrimaryKey = key;
			Assert.True(oComponent.LoadByKey().IsSuccess);
			return oComponent;
		}

		private const string Hydrant = "Welririx.AssetManagement.Water.WaterHydrant";
		private const string Extra = "Welririx.AssetManagement.Water.HydrantExtra";

		private SchemaTable RegisterHydrants()
		{
			// Sets up a base asset table COMP, an owner lookup holding key 5, an extra table
			// HYDEXT keyed by CompKey, and the hydrant table. On the hydrant table, OWNER refers
			// to the owner component and CONDITION is typed by Condition. NOTES has no property
			// name, and the hydrant row has no OWNER value.
			Register("COMP", "Welririx.AssetManagement.Asset", new[] { "UNITID" },
				new SchemaColumn("COMPKEY", "CompKey", DbType.Int32), new SchemaColumn("UNITID", "UnitID", DbType.String)).Rows.Add(Row("COMPKEY", 1, "UNITID", "H-1"));
			SchemaTable oOwners = Register("OWNER", "Welririx.AssetManagement.Owner", new[] { "NAME" },
				new SchemaColumn("OWNERKEY", "OwnerKey", DbType.Int32), new SchemaColumn("NAME", "Name", DbType.String));
			oOwners.Rows.Add(Row("OWNERKEY", 5, "NAME", "Smith"));
			ServerApplication.RegisterTable(new SchemaTable("HYDEXT", Extra, "HydrantExtra",
				new[] { new SchemaColumn("EXTKEY", "ExtKey", DbType.Int32), new SchemaColumn("COMPKEY", "CompKey", DbType.Int32), new SchemaColumn("FLOWRATE", "FlowRate", DbType.String) },
				new[] { "COMPKEY" }, null, "CompKey", "CompKey"));
			SchemaTable oHydrants = Register("COMPHYD", Hydrant, new[] { "UNITID" },
				new SchemaColumn("COMPKEY", "CompKey", DbType.Int32), new SchemaColumn("UNITID", "UnitID", DbType.String),
				new SchemaColumn("DIAMETER", "Diameter", DbType.Double), new SchemaColumn("OWNER", "Owner", DbType.Int32, "AssetManagement.Owner"),
				new SchemaColumn("CONDITION", "Condition", DbType.String, null, typeof(Condition)), new SchemaColumn("NOTES", null, DbType.String),
				new SchemaColumn("INSTDATE", "InstallDate", DbType.DateTime));
			oHydrants.Rows.Add(Row("COMPKEY", 1, "UNITID", "H-1", "DIAMETER", 6d, "CONDITION", "G", "NOTES", "old", "INSTDATE", new DateTime(2010, 4, 1)));
			return oHydrants;
		}

		[Fact]
		public void GISAttributesAreAppliedToAnAsset()
		{
			RegisterHydrants();
			// The record mixes a plain value, a number given as text, an owner looked up by name,
			// an enum code and a null date. It also holds a field for the extra table and a
			// FromGIS field that is not applied.
			GISRecord oRecord = new GISRecord();
			oRecord.FieldCol.Add(Field("UNITID", "H-1A"));
			oRecord.FieldCol.Add(Field("DIAMETER", "8", GISFieldType.Int32));
			oRecord.FieldCol.Add(Field("OWNER.NAME", "Smith", GISFieldType.Int32));
			oRecord.FieldCol.Add(Field("CONDITION", "P"));
			oRecord.FieldCol.Add(Field("INSTDATE", null, GISFieldType.DateTime));
			oRecord.FieldCol.Add(Field("FLOWRATE", "1500", 8, Extra));
			oRecord.FieldCol.Add(new GISField("NOTES", "from GIS") { SyncDirection = SyncDirectionType.FromGIS });
			IComponent oHydrant = Load(Hydrant, 1);
			Result oResult = oRecord.UpdateComponent(oHydrant);
			Assert.True(oResult.IsSuccess, oResult.ToString());

			// Reloading shows that the owner name resolved to key 5, the null date became the date
			// default and NOTES stayed untouched. UNITID was also written to the COMP table.
			IComponent oRead = Load(Hydrant, 1);
			Assert.Equal("H-1A", oRead.GetDataValue("UNITID"));
			Assert.Equal("8", oRead.GetDataValue("DIAMETER").ToString());
			Assert.Equal("5", oRead.GetDataValue("OWNER").ToString());
			Assert.Equal("Smith", ((IComponentCode)oRead.GetProperty("Owner")).Code);
			Assert.Equal(Condition.Poor, oRead.GetProperty("Condition"));
			Assert.Equal("old", oRead.GetDataValue("NOTES"));
			Assert.Equal(NullDefault.DateTimeDefault, oRead.GetDataValue("INSTDATE"));
			Assert.Equal("H-1A", Load("Welririx.AssetManagement.Asset", 1).GetDataValue("UNITID"));
			// FindField by OWNER is expected to return a field named OWNER, though the record was
			// built with OWNER.NAME.
			Assert.Equal("OWNER", oRecord.FindField("OWNER").Name);
			IEnhancedComponent oExtra;
			Assert.True(ServerApplication.LoadPersonalizedComponent(Extra, oRead, out oExtra).IsSuccess);
			Assert.Equal("1500", oExtra.GetDataValue("FLOWRATE"));

			// The second update reuses the single extra row for COMPKEY 1 and stores an empty
			// CONDITION. Null UNITID and OWNER values do not make it fail.
			GISRecord oSecond = new GISRecord();
			oSecond.FieldCol.Add(Field("FLOWRATE", "1750", 8, Extra));
			oSecond.FieldCol.Add(Field("CONDITION", ""));
			oSecond.FieldCol.Add(Field("UNITID", null, GISFieldType.Char));
			oSecond.FieldCol.Add(Field("OWNER", null));
			Assert.True(oSecond.UpdateComponent(oRead).IsSuccess);
			Assert.Equal("", Load(Hydrant, 1).GetDataValue("CONDITION"));
			Assert.Equal(new object[] { 1, "1750" }, new[] { oExtra.GetTheSchemaTable().Rows.Single()["COMPKEY"], oExtra.GetTheSchemaTable().Rows.Single()["FLOWRATE"] });

			GISRecord oThird = new GISRecord();
			// An owner key given directly, without .NAME, also resolves to the owner's code.
			oThird.FieldCol.Add(new GISField("OWNER", 5) { SyncDirection = SyncDirectionType.ApplyAndSync });
			Assert.True(oThird.UpdateComponent(Load(Hydrant, 1)).IsSuccess);
			Assert.Equal("Smith", ((IComponentCode)Load(Hydrant, 1).GetProperty("Owner")).Code);
		}

		[Fact]
		public void ApplyingStopsAtAnUnknownKeyOrAColumnWithoutAProperty()
		{
			RegisterHydrants();
			// The owner lookup fails after UNITID in field order, yet UNITID stays H-1, so nothing
			// from the failed record is saved.
			GISRecord oRecord = new GISRecord();
			oRecord.FieldCol.Add(Field("UNITID", "H-1A"));
			oRecord.FieldCol.Add(Field("OWNER.NAME", "Nobody", GISFieldType.Int32));
			Result oResult = oRecord.UpdateComponent(Load(Hydrant, 1));
			Assert.False(oResult.IsSuccess);
			Assert.Contains("'Nobody' is not a valid Owner.", oResult.ToString());
			Assert.Equal("H-1", Load(Hydrant, 1).GetDataValue("UNITID"));

			// NOTES was registered without a property name, so applying it fails and the stored
			// value stays.
			GISRecord oNotes = new GISRecord();
			oNotes.FieldCol.Add(Field("NOTES", "new"));
			oResult = oNotes.UpdateComponent(Load(Hydrant, 1));
			Assert.Contains("Could not locate a corresponding property on Welririx's object. Tablename='COMPHYD'/tablemoniker='" + Hydrant + "'/columnname='NOTES'.", oResult.ToString());
			Assert.Equal("old", Load(Hydrant, 1).GetDataValue("NOTES"));

			GISRecord oAgency = new GISRecord();
			oAgency.FieldCol.Add(Field("FLOWRATE", "1", 8, "Welririx.AssetManagement.Water.Unregistered"));
			oResult = oAgency.UpdateComponent(Load(Hydrant, 1));
			Assert.False(oResult.IsSuccess);
			Assert.Contains("Could not find or add defined agency object: Welririx.AssetManagement.Water.Unregistered", oResult.ToString());

			// This extra table's link arguments name Missing, and it has no COMPKEY column.
			// Applying it fails, and OWNER never reaches the hydrant row even though the owner
			// name is valid.
			const string sBroken = "Welririx.AssetManagement.Water.BrokenExtra";
			ServerApplication.RegisterTable(new SchemaTable("BROKEXT", sBroken, "BrokenExtra", new[] { new SchemaColumn("EXTKEY", "ExtKey", DbType.Int32), new SchemaColumn("FLOWRATE", "FlowRate", DbType.String) },
				new[] { "EXTKEY" }, null, "Missing", "CompKey"));
			oAgency = new GISRecord();
			oAgency.FieldCol.Add(Field("OWNER.NAME", "Smith", GISFieldType.Int32));
			oAgency.FieldCol.Add(Field("FLOWRATE", "1", 8, sBroken));
			oResult = oAgency.UpdateComponent(Load(Hydrant, 1));
			Assert.False(oResult.IsSuccess);
			Assert.False(Load(Hydrant, 1).GetTheSchemaTable().Rows.Single().ContainsKey("OWNER"));
			Assert.Contains("Could not find or add defined agency object: " + sBroken, oResult.ToString());
		}

		private SchemaTable RegisterAddresses()
		{
			// Address 1 is type B with three street names, address 2 is type B with the third
			// blank, and address 3 is type A with one street name.
			SchemaTable oTable = Register("ADDRESS", "Welririx.Property.USAddress", new[] { "ADDRKEY" },
				new SchemaColumn("ADDRKEY", "AddrKey", DbType.Int32), new SchemaColumn("ADDRTYPE", "Type", DbType.String, null, typeof(AddressType)),
				new SchemaColumn("STREETNAME", "StreetName", DbType.String), new SchemaColumn("ST2NAME", "Street2Name", DbType.String),
				new SchemaColumn("ST3NAME", "Street3Name", DbType.String), new SchemaColumn("GPSX", "GPSXCoordinate", DbType.Double));
			oTable.Rows.Add(Row("ADDRKEY", 1, "ADDRTYPE", "B", "STREETNAME", "Main", "ST2NAME", "First", "ST3NAME", "Second"));
			oTable.Rows.Add(Row("ADDRKEY", 2, "ADDRTYPE", "B", "STREETNAME", "Main", "ST2NAME", "First", "ST3NAME", ""));
			oTable.Rows.Add(Row("ADDRKEY", 3, "ADDRTYPE", "A", "STREETNAME", "Main"));
			return oTable;
		}

		[Fact]
		public void AddressesAreCheckedForTheFieldsTheirTypeRequires()
		{
			SetCulture("en-US");
			RegisterAddresses();
			AddressMap oMap = AddressMapService.LoadAddressMap();
			oMap.StreetName.GISField = "ST_NAME";
			oMap.StreetName2.GISField = "ST2_NAME";
			oMap.StreetName3.GISField = "ST3_NAME";
			// Only the type B address with a blank third street fails. Once X is mapped and
			// RequireAddress is set, the type A address fails on its missing GPSX value.
			Assert.True(oMap.ValidateRequiredFields((IAddress)Load("Welririx.Property.USAddress", 1)).IsSuccess);
			Result oResult = oMap.ValidateRequiredFields((IAddress)Load("Welririx.Property.USAddress", 2));
			Assert.False(oResult.IsSuccess);
			Assert.Equal("Required field validation failed on field: Street3Name", oResult.ToString());
			Assert.True(oMap.ValidateRequiredFields((IAddress)Load("Welririx.Property.USAddress", 3)).IsSuccess);
			oMap.X.GISField = "X";
			oMap.X.RequireAddress = true;
			Assert.Equal("Required field validation failed on field: GPSXCoordinate", oMap.ValidateRequiredFields((IAddress)Load("Welririx.Property.USAddress", 3)).ToString());

			// A mapped field gives its database column. City has no column in the registered table
			// and is expected to give an empty string.
			Assert.Equal("ST2NAME", oMap.StreetName2.GetWelririxDBColumn());
			Assert.Equal("", oMap.City.GetWelririxDBColumn());

			GISRecord oRecord = new GISRecord();
			// A GIS field named STNAME is expected to land in STREETNAME.
			oRecord.FieldCol.Add(Field("STNAME", "Elm"));
			Assert.True(oRecord.UpdateComponent(Load("Welririx.Property.USAddress", 3)).IsSuccess);
			Assert.Equal("Elm", Load("Welririx.Property.USAddress", 3).GetDataValue("STREETNAME"));
		}

		[Fact]
		public void AvailableStatusCodesAreTheDistinctCodesOfAllCollections()
		{
			// Each family registers a STATUS table under its own status collection moniker,
			// holding AC and the family's first two letters upper-cased. The 13 expected codes are
			// therefore AC once plus twelve distinct pairs.
			string[] families = { "Building.Building", "Fleet.Fleet", "IndWaste.IndWaste", "Park.Park", "Plant.Plant", "Railway.Rail", "Reservoir.Reservoir", "Sewer.Sewer", "SolidWaste.WasteContainer", "Storm.Storm", "UsageArea.UsageArea", "Water.Water" };
			foreach (string family in families)
			{
				SchemaTable oTable = Register("STATUS", "Welririx.AssetManagement." + family + "ServiceStatusCollection", new[] { "CODE" },
					new SchemaColumn("STATUSKEY", "StatusKey", DbType.Int32), new SchemaColumn("CODE", "Code", DbType.String));
				oTable.Rows.Add(Row("STATUSKEY", 1, "CODE", "AC"));
				oTable.Rows.Add(Row("STATUSKEY", 2, "CODE", family.Substring(0, 2).ToUpper()));
			}
			string[] codes = new StatusCodeFilters().GetAllAvailableStatusCodes(UserSecurityService.CurrentUser);
			Assert.Equal(new[] { "AC", "BU", "FL", "IN", "PA", "PL", "RA", "RE", "SE", "SO", "ST", "US", "WA" }, codes.OrderBy(c => c));
		}

		private void RegisterAssetTypes()
		{
			// Registers the tables the asset type tests resolve, plus COMPTYPE rows giving type
			// 1500 class 2 and type 1501 class 3.
			Register("COMP", "Welririx.AssetManagement.Asset", new[] { "UNITID" }, new SchemaColumn("COMPKEY", "CompKey", DbType.Int32), new SchemaColumn("UNITID", "UnitID", DbType.String));
			Register("COMPHYD", Hydrant, new[] { "UNITID" }, new SchemaColumn("COMPKEY", "CompKey", DbType.Int32));
			Register("COMPAGENCY", "Welririx.AssetManagement.AgencyDefined.NetworkAgencyAsset", new[] { "UNITID" }, new SchemaColumn("COMPKEY", "CompKey", DbType.Int32));
			Register("ADDRESS", "Welririx.Property.GBAddress", new[] { "ADDRKEY" }, new SchemaColumn("ADDRKEY", "AddrKey", DbType.Int32));
			SchemaTable oTypes = Register("COMPTYPE", "Welririx.AssetManagement.AssetType", new[] { "DESCRIPT" }, new SchemaColumn("COMPTYPE", "CompType", DbType.Int32), new SchemaColumn("CLASS", "Class", DbType.Int32));
			oTypes.Rows.Add(Row("COMPTYPE", 1500, "CLASS", 2));
			oTypes.Rows.Add(Row("COMPTYPE", 1501, "CLASS", 3));
		}

		[Fact]
		public void AssetTypeNamesMonikersAndEmptyValues()
		{
			RegisterAssetTypes();
			// Fixed types map directly, while 1500 and 1501 resolve through their COMPTYPE rows,
			// and 1502, with no row, throws. Address types depend on the culture, and an
			// unsupported culture throws.
			Assert.Equal(Hydrant, Utilities.GetMonikerFromCompType(12, "en-US"));
			Assert.Equal("Welririx.AssetManagement.Sewer.SewerMain", Utilities.GetMonikerFromCompType(21, "en-US"));
			Assert.Equal("Welririx.AssetManagement.AgencyDefined.NetworkAgencyAsset", Utilities.GetMonikerFromCompType(1500, "en-US"));
			Assert.Equal("Welririx.AssetManagement.AgencyDefined.SegmentAgencyAsset", Utilities.GetMonikerFromCompType(1501, "en-US"));
			Assert.Equal("Welririx.Property.NZAddress", Utilities.GetMonikerFromCompType(5001, "en-NZ"));
			Assert.Equal("Culture fr-FR not supported", Assert.Throws<Exception>(() => Utilities.GetMonikerFromCompType(5001, "fr-FR")).Message);
			Assert.Equal("Provided asset type 1502 not supported.", Assert.Throws<Exception>(() => Utilities.GetMonikerFromCompType(1502, "en-US")).Message);
			Assert.Throws<Exception>(() => Utilities.GetMonikerFromCompType(9999, "en-US"));

			// Empty strings, the date default and the literal string in the third check count as
			// empty, but an ordinary DateTime does not.
			Assert.True(Utilities.IsEmptyValue(""));
			Assert.True(Utilities.IsEmptyValue(NullDefault.DateTimeDefault));
			Assert.True(Utilities.IsEmptyValue("1899-12-30"));
			Assert.False(Utilities.IsEmptyValue(new DateTime(2020, 5, 1)));
		}

		[Fact]
		public void AssetTablesAndEmptyInventories()
		{
			RegisterAssetTypes();
			// Table lookup ignores the case of the name, and which address table is found depends
			// on the culture.
			Assert.Equal("COMP", Utilities.GetTable("comp", "en-US", UserSecurityService.CurrentUser).Name);
			Assert.Equal("Welririx.Property.GBAddress", Utilities.GetTable("ADDRESS", "en-GB", UserSecurityService.CurrentUser).Moniker);
			Assert.Throws<Exception>(() => Utilities.GetTable("ADDRESS", "fr-FR", UserSecurityService.CurrentUser));

			IComponent oHydrant = Utilities.BuildEmptyInventory(12, UserSecurityService.CurrentUser, "en-US");
			Assert.Equal(Hydrant, oHydrant.MonikerName);
			Assert.False(oHydrant.IsLoaded);
			Assert.IsAssignableFrom<IGBAddress>(Utilities.BuildEmptyInventory(5001, UserSecurityService.CurrentUser, "en-GB"));
			Assert.Equal("Welririx.AssetManagement.AgencyDefined.NetworkAgencyAsset", Utilities.BuildEmptyInventory(1500, UserSecurityService.CurrentUser, "en-US").MonikerName);
			// Types that make GetMonikerFromCompType throw give null here instead. A type with no
			// COMPTYPE row gives class 0.
			Assert.Null(Utilities.BuildEmptyInventory(1502, UserSecurityService.CurrentUser, "en-US"));
			Assert.Null(Utilities.BuildEmptyInventory(9999, UserSecurityService.CurrentUser, "en-US"));
			Assert.Equal(3, Utilities.GetClassFromGenericCompType(1501));
			Assert.Equal(0, Utilities.GetClassFromGenericCompType(1502));
		}

		[Fact]
		public void SelfLocatingPropertiesFollowTheLocatingComponent()
		{
			// The last constructor array lists the paths a component is located by, and its
			// entries reappear in the results. ADDRESS has none, so it locates itself as __this__.
			ServerApplication.RegisterTable(new SchemaTable("ADDRESS", "Welririx.Property.Address", "Address", new[] { new SchemaColumn("ADDRKEY", "AddrKey", DbType.Int32) }, new string[0], new string[0]));
			ServerApplication.RegisterTable(new SchemaTable("COMP", "Welririx.AssetManagement.Asset", "Asset",
				new[] { new SchemaColumn("COMPKEY", "CompKey", DbType.Int32), new SchemaColumn("ADDRKEY", "Address", DbType.Int32, "Property.Address") }, new string[0], new[] { "Address.Point", "Address.Line" }));
			ServerApplication.RegisterTable(new SchemaTable("WORKORDER", "Welririx.WorkManagement.WorkOrder", "WorkOrder",
				new[] { new SchemaColumn("WOKEY", "WOKey", DbType.Int32), new SchemaColumn("COMPKEY", "Asset", DbType.Int32, "AssetManagement.Asset") }, new string[0], new[] { "Asset" }));
			ServerApplication.RegisterTable(new SchemaTable("TASK", "Welririx.WorkManagement.Task", "Task",
				new[] { new SchemaColumn("TASKKEY", "TaskKey", DbType.Int32), new SchemaColumn("ADDRKEY", "Address", DbType.Int32, "Property.Address") }, new string[0], new[] { "Address" }));
			Register("NOTE", "Welririx.Core.Note", new string[0], new SchemaColumn("NOTEKEY", "NoteKey", DbType.Int32));
			Func<string, string[]> locate = moniker => MapUtils.GetSelfLocatingProperties(ServerApplication.NewComponent(moniker, UserSecurityService.CurrentUser));

			// WorkOrder's Asset path expands through COMP's list into Asset.Address.Point and
			// Asset.Address.Line, and asking twice gives the same array. Task's Address path stays
			// as it is.
			Assert.Equal(new[] { "Asset.Address.Point", "Asset.Address.Line" }, locate("Welririx.WorkManagement.WorkOrder"));
			Assert.Equal(new[] { "Asset.Address.Point", "Asset.Address.Line" }, locate("Welririx.WorkManagement.WorkOrder"));
			Assert.Equal(new[] { "Address" }, locate("Welririx.WorkManagement.Task"));
			Assert.Equal(new[] { "__this__" }, locate("Welririx.Property.Address"));
			// NOTE was registered through the shorter constructor with no locating list and is
			// rejected with an ArgumentException.
			Assert.Equal("Component must be a GIS component", Assert.Throws<ArgumentException>(() => locate("Welririx.Core.Note")).Message);
		}
	}
}
