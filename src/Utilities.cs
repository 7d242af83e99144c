/*
 * Maps asset-type identifiers to component monikers and asks ServerApplication.NewComponent to
 * create the matching component, either to read its schema table or to return an empty instance.
 * GetTable is keyed by table-name strings. BuildEmptyInventory and GetMonikerFromCompType are
 * keyed by integer type codes and carry the same code-to-moniker pairs, so a type added to one
 * integer map needs adding to the other. Address types choose a country-specific moniker from the
 * culture name. Codes from 1000 to 4999 are resolved at run time through
 * GetClassFromGenericCompType, which loads an asset-type record. IsEmptyValue is a separate check
 * for blank or sentinel date values.
 */
namespace Welririx.GIS
{
    using Welririx.Core.AccessControl;
    using Welririx.Core.Business;
    using Welririx.Core.Data;
    using Welririx.Core.Security;
    using Welririx.Core;
    using System;

    /// <summary>
    /// Holds no fields or instance state. Every member is static and each call builds its own
    /// components, so the methods can be called in any order and independently of one another.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// Returns Schema Table for the provided asset type
        /// </summary>
        /// <param name="tableName">asset type</param>
        /// <param name="cultureName">locale of the user</param>
        /// <param name="oUser">system user</param>
        /// <returns>Schema Table</returns>
        public static SchemaTable GetTable(string tableName, string cultureName, IAccessUser oUser)
        {
            // Starts empty, but every branch of the switch below either assigns a moniker or
            // throws, so the empty value never reaches NewComponent.
            string moniker = "";
            // Keys are matched after ToUpper, which uses the current culture, so "compwv" and
            // "CompWV" select the same case. A null tableName throws here before any lookup. Only
            // the switch key is uppercased: the unmatched default passes the caller's original
            // spelling on unchanged.
            switch (tableName.ToUpper())
            {
                // The plain "COMP" key yields the base Asset moniker, which has no counterpart
                // among the integer codes of BuildEmptyInventory or GetMonikerFromCompType.
                case "COMP":
                    moniker = "Welririx.AssetManagement.Asset"; break;
                case "COMPPEQ":
                    moniker = "Welririx.AssetManagement.Plant.PlantEquipment"; break;
                case "COMPFAC":
                    moniker = "Welririx.AssetManagement.Plant.PlantFacility"; break;
                case "COMPHY":
                    moniker = "Welririx.AssetManagement.Water.WaterHydrant"; break;
                case "COMPIN":
                    moniker = "Welririx.AssetManagement.Street.Intersection"; break;
                case "COMPLAND":
                    moniker = "Welririx.AssetManagement.Street.Landscape"; break;
                case "COMPLS":
                    moniker = "Welririx.AssetManagement.Sewer.SewerLiftStation"; break;
                case "COMPAPP":
                    moniker = "Welririx.AssetManagement.Street.StreetAppurtenance"; break;
                case "COMPPARK":
                    moniker = "Welririx.AssetManagement.Park.Park"; break;
                case "COMPSBF":
                    moniker = "Welririx.AssetManagement.Sewer.SewerBackflowPreventer"; break;
                case "COMPSIGN":
                    moniker = "Welririx.AssetManagement.Street.StreetSign"; break;
                case "COMPSMH":
                    moniker = "Welririx.AssetManagement.Sewer.SewerManhole"; break;
                case "COMPSMTR":
                    moniker = "Welririx.AssetManagement.Sewer.SewerMeter"; break;
                case "COMPSND":
                    moniker = "Welririx.AssetManagement.Sewer.SewerNode"; break;
                case "COMPSP":
                    moniker = "Welririx.AssetManagement.Sewer.SewerPump"; break;
                case "COMPSTIN":
                    moniker = "Welririx.AssetManagement.Storm.StormInlet"; break;
                case "COMPSTMH":
                    moniker = "Welririx.AssetManagement.Storm.StormManhole"; break;
                case "COMPSTND":
                    moniker = "Welririx.AssetManagement.Storm.StormNode"; break;
                case "COMPFSU":
                    moniker = "Welririx.AssetManagement.Plant.FluidStorageUnit"; break;
                case "COMPSV":
                    moniker = "Welririx.AssetManagement.Sewer.SewerValve"; break;
                case "COMPTR":
                    moniker = "Welririx.AssetManagement.Street.Tree"; break;
                case "COMPVEH":
                    moniker = "Welririx.AssetManagement.Fleet.Vehicle"; break;
                case "COMPWBF":
                    moniker = "Welririx.AssetManagement.Water.WaterBackflowPreventer"; break;
                case "COMPWELL":
                    moniker = "Welririx.AssetManagement.Water.WaterWell"; break;
                case "COMPWMTR":
                    moniker = "Welririx.AssetManagement.Water.WaterMeter"; break;
                case "COMPWND":
                    moniker = "Welririx.AssetManagement.Water.WaterNode"; break;
                case "COMPWP":
                    moniker = "Welririx.AssetManagement.Water.WaterPump"; break;
                case "COMPWSL":
                    moniker = "Welririx.AssetManagement.Water.WaterServiceLine"; break;
                // COMPWV gives the same moniker that type code 46 gives in the integer maps.
                // Table-name keys and type codes are tied only through these shared moniker
                // strings, not by any lookup between them.
                case "COMPWV":
                    moniker = "Welririx.AssetManagement.Water.WaterValve"; break;
                case "COMPSTP":
                    moniker = "Welririx.AssetManagement.Storm.StormPump"; break;
                case "COMPSTV":
                    moniker = "Welririx.AssetManagement.Storm.StormValve"; break;
                case "COMPBR":
                    moniker = "Welririx.AssetManagement.Street.Bridge"; break;
                case "COMPWSU":
                    moniker = "Welririx.AssetManagement.Water.WaterStorageUnit"; break;
                case "COMPSMS":
                    moniker = "Welririx.AssetManagement.Sewer.SewerMiscellaneous"; break;
                case "COMPWMS":
                    moniker = "Welririx.AssetManagement.Water.WaterMiscellaneous"; break;
                case "COMPSTMS":
                    moniker = "Welririx.AssetManagement.Storm.StormMiscellaneous"; break;
                case "COMPLGHT":
                    moniker = "Welririx.AssetManagement.Street.StreetLight"; break;
                case "COMPSGNL":
                    moniker = "Welririx.AssetManagement.Street.StreetSignal"; break;
                case "COMPPMS":
                    moniker = "Welririx.AssetManagement.Plant.PlantMiscellaneous"; break;
                case "COMPSTLS":
                    moniker = "Welririx.AssetManagement.Storm.StormLiftStation"; break;
                case "COMPWPS":
                    moniker = "Welririx.AssetManagement.Water.WaterPumpStation"; break;
                case "COMPIWBF":
                    moniker = "Welririx.AssetManagement.IndWaste.IndWasteBackflowPreventer"; break;
                case "COMPIWLS":
                    moniker = "Welririx.AssetManagement.IndWaste.IndWasteLiftStation"; break;
                case "COMPIWMH":
                    moniker = "Welririx.AssetManagement.IndWaste.IndWasteManhole"; break;
                case "COMPIWMS":
                    moniker = "Welririx.AssetManagement.IndWaste.IndWasteMiscellaneous"; break;
                case "COMPIWND":
                    moniker = "Welririx.AssetManagement.IndWaste.IndWasteNode"; break;
                case "COMPCPLX":
                    moniker = "Welririx.AssetManagement.UsageArea.Complex"; break;
                case "COMPSTBF":
                    moniker = "Welririx.AssetManagement.Storm.StormBackflowPreventer"; break;
                case "COMPSTMT":
                    moniker = "Welririx.AssetManagement.Storm.StormMeter"; break;
                case "COMPRAPP":
                    moniker = "Welririx.AssetManagement.Railway.RailAppurtenance"; break;
                case "COMPXING":
                    moniker = "Welririx.AssetManagement.Railway.RailCrossing"; break;
                case "COMPRSGN":
                    moniker = "Welririx.AssetManagement.Railway.RailSign"; break;
                case "COMPRSGL":
                    moniker = "Welririx.AssetManagement.Railway.RailSignal"; break;
                case "COMPRSTN":
                    moniker = "Welririx.AssetManagement.Railway.RailStation"; break;
                case "COMPRYRD":
                    moniker = "Welririx.AssetManagement.Railway.RailYard"; break;
                case "COMPBLDG":
                    moniker = "Welririx.AssetManagement.Building.Building"; break;
                case "COMPSW":
                    moniker = "Welririx.AssetManagement.Street.Sidewalk"; break;
                case "COMPSPL":
                    moniker = "Welririx.AssetManagement.Sewer.SewerTreatmentPlant"; break;
                case "COMPWPL":
                    moniker = "Welririx.AssetManagement.Water.WaterTreatmentPlant"; break;
                case "COMPRES":
                    moniker = "Welririx.AssetManagement.Reservoir.Reservoir"; break;
                case "COMPRSB":
                    moniker = "Welririx.AssetManagement.Reservoir.ReservoirStorageBasin"; break;
                case "COMPRSPL":
                    moniker = "Welririx.AssetManagement.Reservoir.ReservoirSpillway"; break;
                case "COMPREMB":
                    moniker = "Welririx.AssetManagement.Reservoir.ReservoirEmbankment"; break;
                case "COMPRINS":
                    moniker = "Welririx.AssetManagement.Reservoir.ReservoirInstrument"; break;
                case "COMPRMS":
                    moniker = "Welririx.AssetManagement.Reservoir.ReservoirMiscellaneous"; break;
                case "COMPSTSB":
                    moniker = "Welririx.AssetManagement.Storm.StormStorageBasin"; break;
                case "COMPAREA":
                    moniker = "Welririx.AssetManagement.UsageArea.UsageArea"; break;
                case "COMPFEQ":
                    moniker = "Welririx.AssetManagement.Fleet.FleetEquipment"; break;
                case "COMPSTLV":
                    moniker = "Welririx.AssetManagement.Storm.StormLevee"; break;
                case "COMPSUP":
                    moniker = "Welririx.AssetManagement.Street.Support"; break;
                case "COMPCUL":
                    moniker = "Welririx.AssetManagement.Street.Culvert"; break;
                case "COMPSMR":
                    moniker = "Welririx.AssetManagement.Sewer.SewerMeterRegister"; break;
                case "COMPSMC":
                    moniker = "Welririx.AssetManagement.Sewer.SewerMeterComponent"; break;
                case "COMPSTMR":
                    moniker = "Welririx.AssetManagement.Storm.StormMeterRegister"; break;
                case "COMPSTMC":
                    moniker = "Welririx.AssetManagement.Storm.StormMeterComponent"; break;
                case "COMPWMR":
                    moniker = "Welririx.AssetManagement.Water.WaterMeterRegister"; break;
                case "COMPWMC":
                    moniker = "Welririx.AssetManagement.Water.WaterMeterComponent"; break;
                case "COMPRBR":
                    moniker = "Welririx.AssetManagement.Railway.RailBridge"; break;
                case "COMPSSL":
                    moniker = "Welririx.AssetManagement.Sewer.SewerServiceLine"; break;
                case "COMPSTSL":
                    moniker = "Welririx.AssetManagement.Storm.StormServiceLine"; break;
                case "COMPIWSL":
                    moniker = "Welririx.AssetManagement.IndWaste.IndWasteServiceLine"; break;
                // The keys COMPSMN, COMPSTCH, COMPSTMN, COMPWMN, COMPIWMN, COMPSEG, COMPRW,
                // COMPRSEG and COMPRL give the same monikers as codes 21, 28, 31, 41, 81, 68, 100,
                // 89 and 101 in the integer maps.
                case "COMPSMN":
                    moniker = "Welririx.AssetManagement.Sewer.SewerMain"; break;
                case "COMPSTCH":
                    moniker = "Welririx.AssetManagement.Storm.StormChannel"; break;
                case "COMPSTMN":
                    moniker = "Welririx.AssetManagement.Storm.StormMain"; break;
                case "COMPWMN":
                    moniker = "Welririx.AssetManagement.Water.WaterMain"; break;
                case "COMPIWMN":
                    moniker = "Welririx.AssetManagement.IndWaste.IndWasteMain"; break;
                case "COMPSEG":
                    moniker = "Welririx.AssetManagement.Street.StreetSegment"; break;
                case "COMPRW":
                    moniker = "Welririx.AssetManagement.Roadway.Roadway"; break;
                case "COMPRSEG":
                    moniker = "Welririx.AssetManagement.Railway.RailSegment"; break;
                case "COMPRL":
                    moniker = "Welririx.AssetManagement.Railway.Railway"; break;
                // SEWERMAINLINETYPE, AREA and MIRCOMP resolve to monikers that no integer type
                // code in this class produces, so these can only be reached by table name.
                case "SEWERMAINLINETYPE":
                    moniker = "Welririx.AssetManagement.Sewer.SewerMainLineType"; break;
                case "AREA":
                    moniker = "Welririx.Property.Area"; break;
                // COMPWASTECONT gives the same moniker as type code 121 in the integer maps.
                case "COMPWASTECONT":
                    moniker = "Welririx.AssetManagement.SolidWaste.WasteContainer"; break;
                // ADDRESS is the only key whose moniker depends on cultureName. Every other key
                // ignores it, so any culture string, even an unsupported one, still works for
                // them.
                case "ADDRESS":
                    // The culture match is an exact, case-sensitive string comparison, so "en-us"
                    // or a neutral "en" fall through to the exception. A null cultureName also
                    // reaches default, and the message then has an empty gap where the name would
                    // be.
                    switch (cultureName)
                    {
                        case "en-US":
                            moniker = "Welririx.Property.USAddress"; break;
                        case "en-CA":
                            moniker = "Welririx.Property.CAAddress"; break;
                        case "en-GB":
                            moniker = "Welririx.Property.GBAddress"; break;
                        case "en-NZ":
                            moniker = "Welririx.Property.NZAddress"; break;
                        case "en-AU":
                            moniker = "Welririx.Property.AUAddress"; break;
                        default:
                            string errorMessage = string.Format("Culture {0} not supported", cultureName);
                            // Throws a plain System.Exception rather than falling back to a
                            // default address type, so GetTable never returns a schema table for
                            // ADDRESS when the culture is outside the five listed.
                            throw new System.Exception(errorMessage);
                    }
                    // Needed because the inner switch's break only leaves the inner switch; this
                    // break then leaves the outer one.
                    break;
                case "PARCEL":
                    moniker = "Welririx.Property.Parcel"; break;
                case "PROPERTYINFORMATION":
                    moniker = "Welririx.Property.PropertyInformation"; break;
                // MIRCOMP is the only key here whose moniker lies in the Welririx.GIS namespace;
                // every other entry points into AssetManagement or Property.
                case "MIRCOMP":
                    moniker = "Welririx.GIS.MIRCOMP"; break;
                // The three agency-defined monikers are reached here only by explicit table names.
                // The integer methods reach the same monikers by resolving a code from 1000 to
                // 4999 through GetClassFromGenericCompType.
                case "COMPAGENCYSIMPLE":
                    moniker = "Welririx.AssetManagement.AgencyDefined.SimpleAgencyAsset"; break;
                case "COMPAGENCYNETWORK":
                    moniker = "Welririx.AssetManagement.AgencyDefined.NetworkAgencyAsset"; break;
                case "COMPAGENCYSEGMENT":
                    moniker = "Welririx.AssetManagement.AgencyDefined.SegmentAgencyAsset"; break;
                default:
                    // Any unrecognised name, including an empty string, is used as a moniker
                    // itself, so callers may pass a full moniker directly. Whether it resolves is
                    // left to NewComponent.
                    moniker = tableName; break;
            }

            // The schema table is read from a freshly created component for oUser. The component
            // itself is neither returned nor kept, so every call creates a new one just to read
            // its schema.
            return ServerApplication.NewComponent(moniker, oUser).GetTheSchemaTable();
        }

        /// <summary>
        /// Create an empty Inventory object
        /// </summary>
        /// <param name="comptype">asset type</param>
        /// <param name="oUser">system user</param>
        /// <param name="cultureName">locale of the user</param>
        /// <returns>an empty Inventory object of provided asset type</returns>
        public static IComponent BuildEmptyInventory(int comptype, IAccessUser oUser, string cultureName)
        {
            // Declared without a value. C# definite assignment requires every path of the switch
            // to assign it or throw, which is why the default branches set it to null explicitly.
            IComponent oComponent;
            // Unlike GetMonikerFromCompType, an unknown code gives null instead of an exception,
            // so callers must check the result. For example, 27 and 47 have no case and lie
            // outside 1000 to 4999, so both return null.
            switch (comptype)
            {
                // Codes are sparse: gaps such as 17, 27, 39, 47, 50 to 65, 71 and 76 have no case
                // and fall to the default branch.
                case 3:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Plant.PlantEquipment", oUser); break;
                case 4:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Plant.PlantFacility", oUser); break;
                case 12:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterHydrant", oUser); break;
                case 13:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Intersection", oUser); break;
                case 14:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Landscape", oUser); break;
                case 15:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerLiftStation", oUser); break;
                case 16:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Street.StreetAppurtenance", oUser); break;
                case 18:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Park.Park", oUser); break;
                case 19:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerBackflowPreventer", oUser); break;
                case 20:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Street.StreetSign", oUser); break;
                case 21:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerMain", oUser); break;
                case 22:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerManhole", oUser); break;
                case 23:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerMeter", oUser); break;
                case 24:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerNode", oUser); break;
                case 25:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerPump", oUser); break;
                case 26:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerServiceLine", oUser); break;
                case 28:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormChannel", oUser); break;
                case 29:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormInlet", oUser); break;
                case 30:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormManhole", oUser); break;
                case 31:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormMain", oUser); break;
                case 32:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormNode", oUser); break;
                case 33:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormServiceLine", oUser); break;
                case 34:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Plant.FluidStorageUnit", oUser); break;
                case 35:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerValve", oUser); break;
                case 36:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Tree", oUser); break;
                case 37:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Fleet.Vehicle", oUser); break;
                case 38:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterBackflowPreventer", oUser); break;
                case 40:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterWell", oUser); break;
                case 41:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterMain", oUser); break;
                case 42:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterMeter", oUser); break;
                case 43:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterNode", oUser); break;
                case 44:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterPump", oUser); break;
                case 45:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterServiceLine", oUser); break;
                case 46:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterValve", oUser); break;
                case 48:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormPump", oUser); break;
                case 49:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormValve", oUser); break;
                case 66:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Bridge", oUser); break;
                case 67:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterStorageUnit", oUser); break;
                case 68:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Street.StreetSegment", oUser); break;
                case 69:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerMiscellaneous", oUser); break;
                case 70:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterMiscellaneous", oUser); break;
                case 72:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormMiscellaneous", oUser); break;
                case 73:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Street.StreetLight", oUser); break;
                case 74:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Street.StreetSignal", oUser); break;
                case 75:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Plant.PlantMiscellaneous", oUser); break;
                case 77:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormLiftStation", oUser); break;
                case 78:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterPumpStation", oUser); break;
                case 79:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.IndWaste.IndWasteBackflowPreventer", oUser); break;
                case 80:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.IndWaste.IndWasteLiftStation", oUser); break;
                case 81:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.IndWaste.IndWasteMain", oUser); break;
                case 82:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.IndWaste.IndWasteManhole", oUser); break;
                case 83:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.IndWaste.IndWasteMiscellaneous", oUser); break;
                case 84:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.IndWaste.IndWasteNode", oUser); break;
                case 85:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.IndWaste.IndWasteServiceLine", oUser); break;
                case 86:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.UsageArea.Complex", oUser); break;
                case 87:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormBackflowPreventer", oUser); break;
                case 88:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormMeter", oUser); break;
                case 89:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.RailSegment", oUser); break;
                case 90:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.RailAppurtenance", oUser); break;
                case 91:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.RailCrossing", oUser); break;
                case 92:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.RailSign", oUser); break;
                case 93:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.RailSignal", oUser); break;
                case 94:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.RailStation", oUser); break;
                case 95:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.RailYard", oUser); break;
                case 96:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Building.Building", oUser); break;
                case 97:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Sidewalk", oUser); break;
                case 98:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerTreatmentPlant", oUser); break;
                case 99:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterTreatmentPlant", oUser); break;
                case 100:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Roadway.Roadway", oUser); break;
                case 101:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.Railway", oUser); break;
                case 102:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Reservoir.Reservoir", oUser); break;
                case 103:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Reservoir.ReservoirStorageBasin", oUser); break;
                case 104:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Reservoir.ReservoirSpillway", oUser); break;
                case 105:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Reservoir.ReservoirEmbankment", oUser); break;
                case 106:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Reservoir.ReservoirInstrument", oUser); break;
                case 107:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Reservoir.ReservoirMiscellaneous", oUser); break;
                case 108:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormStorageBasin", oUser); break;
                case 109:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.UsageArea.UsageArea", oUser); break;
                case 110:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Fleet.FleetEquipment", oUser); break;
                case 111:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormLevee", oUser); break;
                case 112:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Support", oUser); break;
                case 113:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Street.Culvert", oUser); break;
                case 114:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerMeterRegister", oUser); break;
                case 115:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Sewer.SewerMeterComponent", oUser); break;
                case 116:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormMeterRegister", oUser); break;
                case 117:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Storm.StormMeterComponent", oUser); break;
                case 118:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterMeterRegister", oUser); break;
                case 119:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Water.WaterMeterComponent", oUser); break;
                case 120:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Railway.RailBridge", oUser); break;
                case 121:
                    oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.SolidWaste.WasteContainer", oUser); break;
                // Codes 5000 to 5002 are handled by explicit cases. They would not reach the
                // generic path anyway, because the range check below stops before 5000.
                case 5000:
                    oComponent = ServerApplication.NewComponent("Welririx.Property.Parcel", oUser); break;
                case 5002:
                    oComponent = ServerApplication.NewComponent("Welririx.Property.PropertyInformation", oUser); break;
                // 5001 is the only code that reads cultureName. An unsupported culture throws
                // rather than returning null, which differs from how this method handles unknown
                // codes.
                case 5001:
                    switch (cultureName)
                    {
                        case "en-US":
                            oComponent = ServerApplication.NewComponent("Welririx.Property.USAddress", oUser); break;
                        case "en-CA":
                            oComponent = ServerApplication.NewComponent("Welririx.Property.CAAddress", oUser); break;
                        case "en-GB":
                            oComponent = ServerApplication.NewComponent("Welririx.Property.GBAddress", oUser); break;
                        case "en-NZ":
                            oComponent = ServerApplication.NewComponent("Welririx.Property.NZAddress", oUser); break;
                        case "en-AU":
                            oComponent = ServerApplication.NewComponent("Welririx.Property.AUAddress", oUser); break;
                        default:
                            string errorMessage = string.Format("Culture {0} not supported", cultureName);
                            throw new System.Exception(errorMessage);
                    }
                    // Leaves the outer switch after the inner culture switch has assigned
                    // oComponent.
                    break;
                default:
                    // The lower bound is inclusive and the upper bound exclusive: 1000 and 4999
                    // are generic codes, 5000 is not. Worked example: 1500 passes the check and is
                    // looked up. If its CLASS is 2, a NetworkAgencyAsset is created.
                    if (comptype >= 1000 && comptype < 5000)
                    {
                        // Performs a load for every call. It uses the current user from
                        // UserSecurityService rather than oUser, so the class lookup and the
                        // component creation may run under different users.
                        int genericAssetClass = GetClassFromGenericCompType(comptype);

                        switch (genericAssetClass)
                        {
                            case 1: oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.AgencyDefined.SimpleAgencyAsset", oUser); break;
                            case 2: oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.AgencyDefined.NetworkAgencyAsset", oUser); break;
                            case 3: oComponent = ServerApplication.NewComponent("Welririx.AssetManagement.AgencyDefined.SegmentAgencyAsset", oUser); break;
                            // Class 0 comes back when the type record cannot be created, loaded or
                            // converted, or has a null class. Any other value outside 1 to 3 is
                            // also unmapped. Both give null.
                            default: oComponent = null; break;
                        }
                    }
                    else
                    {
                        // Codes below 1000, or 5003 and above, that have no explicit case land
                        // here; for example 0, negative numbers or 6000.
                        oComponent = null;
                    }
                    break;
            }

            // May be null from either default path. Otherwise it is whatever NewComponent returned
            // for the chosen moniker.
            return oComponent;
        }

        /// <summary>
        /// Returns Wing/Factory Moniker for the given Asset Type
        /// </summary>
        /// <param name="comptype">Asset Type</param>
        /// <param name="cultureName">Locale of the user</param>
        /// <returns>Wing/Factory Moniker</returns>
        public static string GetMonikerFromCompType(int comptype, string cultureName)
        {
            // Carries the same code-to-moniker pairs as BuildEmptyInventory but returns only the
            // string, without creating a component, and throws for every code it cannot map
            // instead of returning null.
            switch (comptype)
            {
                case 3:
                    return "Welririx.AssetManagement.Plant.PlantEquipment";
                case 4:
                    return "Welririx.AssetManagement.Plant.PlantFacility";
                case 12:
                    return "Welririx.AssetManagement.Water.WaterHydrant";
                case 13:
                    return "Welririx.AssetManagement.Street.Intersection";
                case 14:
                    return "Welririx.AssetManagement.Street.Landscape";
                case 15:
                    return "Welririx.AssetManagement.Sewer.SewerLiftStation";
                case 16:
                    return "Welririx.AssetManagement.Street.StreetAppurtenance";
                case 18:
                    return "Welririx.AssetManagement.Park.Park";
                case 19:
                    return "Welririx.AssetManagement.Sewer.SewerBackflowPreventer";
                case 20:
                    return "Welririx.AssetManagement.Street.StreetSign";
                case 21:
                    return "Welririx.AssetManagement.Sewer.SewerMain";
                case 22:
                    return "Welririx.AssetManagement.Sewer.SewerManhole";
                case 23:
                    return "Welririx.AssetManagement.Sewer.SewerMeter";
                case 24:
                    return "Welririx.AssetManagement.Sewer.SewerNode";
                case 25:
                    return "Welririx.AssetManagement.Sewer.SewerPump";
                case 26:
                    return "Welririx.AssetManagement.Sewer.SewerServiceLine";
                case 28:
                    return "Welririx.AssetManagement.Storm.StormChannel";
                case 29:
                    return "Welririx.AssetManagement.Storm.StormInlet";
                case 30:
                    return "Welririx.AssetManagement.Storm.StormManhole";
                case 31:
                    return "Welririx.AssetManagement.Storm.StormMain";
                case 32:
                    return "Welririx.AssetManagement.Storm.StormNode";
                case 33:
                    return "Welririx.AssetManagement.Storm.StormServiceLine";
                case 34:
                    return "Welririx.AssetManagement.Plant.FluidStorageUnit";
                case 35:
                    return "Welririx.AssetManagement.Sewer.SewerValve";
                case 36:
                    return "Welririx.AssetManagement.Street.Tree";
                case 37:
                    return "Welririx.AssetManagement.Fleet.Vehicle";
                case 38:
                    return "Welririx.AssetManagement.Water.WaterBackflowPreventer";
                case 40:
                    return "Welririx.AssetManagement.Water.WaterWell";
                case 41:
                    return "Welririx.AssetManagement.Water.WaterMain";
                case 42:
                    return "Welririx.AssetManagement.Water.WaterMeter";
                case 43:
                    return "Welririx.AssetManagement.Water.WaterNode";
                case 44:
                    return "Welririx.AssetManagement.Water.WaterPump";
                case 45:
                    return "Welririx.AssetManagement.Water.WaterServiceLine";
                case 46:
                    return "Welririx.AssetManagement.Water.WaterValve";
                case 48:
                    return "Welririx.AssetManagement.Storm.StormPump";
                case 49:
                    return "Welririx.AssetManagement.Storm.StormValve";
                case 66:
                    return "Welririx.AssetManagement.Street.Bridge";
                case 67:
                    return "Welririx.AssetManagement.Water.WaterStorageUnit";
                case 68:
                    return "Welririx.AssetManagement.Street.StreetSegment";
                case 69:
                    return "Welririx.AssetManagement.Sewer.SewerMiscellaneous";
                case 70:
                    return "Welririx.AssetManagement.Water.WaterMiscellaneous";
                case 72:
                    return "Welririx.AssetManagement.Storm.StormMiscellaneous";
                case 73:
                    return "Welririx.AssetManagement.Street.StreetLight";
                case 74:
                    return "Welririx.AssetManagement.Street.StreetSignal";
                case 75:
                    return "Welririx.AssetManagement.Plant.PlantMiscellaneous";
                case 77:
                    return "Welririx.AssetManagement.Storm.StormLiftStation";
                case 78:
                    return "Welririx.AssetManagement.Water.WaterPumpStation";
                case 79:
                    return "Welririx.AssetManagement.IndWaste.IndWasteBackflowPreventer";
                case 80:
                    return "Welririx.AssetManagement.IndWaste.IndWasteLiftStation";
                case 81:
                    return "Welririx.AssetManagement.IndWaste.IndWasteMain";
                case 82:
                    return "Welririx.AssetManagement.IndWaste.IndWasteManhole";
                case 83:
                    return "Welririx.AssetManagement.IndWaste.IndWasteMiscellaneous";
                case 84:
                    return "Welririx.AssetManagement.IndWaste.IndWasteNode";
                case 85:
                    return "Welririx.AssetManagement.IndWaste.IndWasteServiceLine";
                case 86:
                    return "Welririx.AssetManagement.UsageArea.Complex";
                case 87:
                    return "Welririx.AssetManagement.Storm.StormBackflowPreventer";
                case 88:
                    return "Welririx.AssetManagement.Storm.StormMeter";
                case 89:
                    return "Welririx.AssetManagement.Railway.RailSegment";
                case 90:
                    return "Welririx.AssetManagement.Railway.RailAppurtenance";
                case 91:
                    return "Welririx.AssetManagement.Railway.RailCrossing";
                case 92:
                    return "Welririx.AssetManagement.Railway.RailSign";
                case 93:
                    return "Welririx.AssetManagement.Railway.RailSignal";
                case 94:
                    return "Welririx.AssetManagement.Railway.RailStation";
                case 95:
                    return "Welririx.AssetManagement.Railway.RailYard";
                case 96:
                    return "Welririx.AssetManagement.Building.Building";
                case 97:
                    return "Welririx.AssetManagement.Street.Sidewalk";
                case 98:
                    return "Welririx.AssetManagement.Sewer.SewerTreatmentPlant";
                case 99:
                    return "Welririx.AssetManagement.Water.WaterTreatmentPlant";
                case 100:
                    return "Welririx.AssetManagement.Roadway.Roadway";
                case 101:
                    return "Welririx.AssetManagement.Railway.Railway";
                case 102:
                    return "Welririx.AssetManagement.Reservoir.Reservoir";
                case 103:
                    return "Welririx.AssetManagement.Reservoir.ReservoirStorageBasin";
                case 104:
                    return "Welririx.AssetManagement.Reservoir.ReservoirSpillway";
                case 105:
                    return "Welririx.AssetManagement.Reservoir.ReservoirEmbankment";
                case 106:
                    return "Welririx.AssetManagement.Reservoir.ReservoirInstrument";
                case 107:
                    return "Welririx.AssetManagement.Reservoir.ReservoirMiscellaneous";
                case 108:
                    return "Welririx.AssetManagement.Storm.StormStorageBasin";
                case 109:
                    return "Welririx.AssetManagement.UsageArea.UsageArea";
                case 110:
                    return "Welririx.AssetManagement.Fleet.FleetEquipment";
                case 111:
                    return "Welririx.AssetManagement.Storm.StormLevee";
                case 112:
                    return "Welririx.AssetManagement.Street.Support";
                case 113:
                    return "Welririx.AssetManagement.Street.Culvert";
                case 114:
                    return "Welririx.AssetManagement.Sewer.SewerMeterRegister";
                case 115:
                    return "Welririx.AssetManagement.Sewer.SewerMeterComponent";
                case 116:
                    return "Welririx.AssetManagement.Storm.StormMeterRegister";
                case 117:
                    return "Welririx.AssetManagement.Storm.StormMeterComponent";
                case 118:
                    return "Welririx.AssetManagement.Water.WaterMeterRegister";
                case 119:
                    return "Welririx.AssetManagement.Water.WaterMeterComponent";
                case 120:
                    return "Welririx.AssetManagement.Railway.RailBridge";
                case 121:
                    return "Welririx.AssetManagement.SolidWaste.WasteContainer";
                case 5000:
                    return "Welririx.Property.Parcel";
                case 5002:
                    return "Welririx.Property.PropertyInformation";
                case 5001:
                    // Every branch of this inner switch returns or throws, so control never runs
                    // out of case 5001 into the next label, which C# would otherwise reject.
                    switch (cultureName)
                    {
                        case "en-US":
                            return "Welririx.Property.USAddress";
                        case "en-CA":
                            return "Welririx.Property.CAAddress";
                        case "en-GB":
                            return "Welririx.Property.GBAddress";
                        case "en-NZ":
                            return "Welririx.Property.NZAddress";
                        case "en-AU":
                            return "Welririx.Property.AUAddress";
                        // Uses the same exact, case-sensitive culture match as GetTable; null or
                        // unlisted cultures end here.
                        default:
                            string errorMessage = string.Format("Culture {0} not supported", cultureName);
                            throw new System.Exception(errorMessage);
                    }
                default:
                    // Uses the same 1000 to 4999 range as BuildEmptyInventory. A class of 1, 2 or
                    // 3 returns directly from the inner switch.
                    if (comptype >= 1000 && comptype < 5000)
                    {
                        // Any failure inside the lookup is swallowed there and reported as class
                        // 0. A missing or unreadable type record therefore surfaces here as the
                        // unsupported-type exception below, not as a data-access error.
                        int genericAssetClass = GetClassFromGenericCompType(comptype);

                        // No default label: an unmatched class leaves the inner switch and falls
                        // through to the throw after the range check.
                        switch (genericAssetClass)
                        {
                            case 1: return "Welririx.AssetManagement.AgencyDefined.SimpleAgencyAsset";
                            case 2: return "Welririx.AssetManagement.AgencyDefined.NetworkAgencyAsset";
                            case 3: return "Welririx.AssetManagement.AgencyDefined.SegmentAgencyAsset";
                        }
                    }
                    // Reached by codes with no case outside the range, and by generic codes whose
                    // class is not 1, 2 or 3. Example: 27 fails the range check and throws with 27
                    // in the message. A code of 2000 whose lookup yields 0 throws the same way.
                    throw new Exception(string.Format("Provided asset type {0} not supported.", comptype));
            }
        }

        /// <summary>
        /// Returns if the provided date is a Welririx custom date
        /// </summary>
        /// <param name="dateValue">The provided date</param>
        /// <returns></returns>
        public static bool IsEmptyValue(object dateValue)
        {
            // A null argument throws here because ToString is called on it. DBNull.Value and an
            // empty string both render as an empty string, so a database null counts as empty
            // without reaching the conversion.
            if (dateValue.ToString().Length == 0)
            {
                // Returns before any conversion, so empty input never reaches Convert.ToDateTime,
                // which would reject an empty string with FormatException.
                return true;
            }
            else
            {
                // Convert.ToDateTime accepts a DateTime, or a string parsed with the current
                // culture. An unparseable string throws FormatException and a type with no date
                // conversion throws InvalidCastException; neither is caught here.
                DateTime tmpDate = Convert.ToDateTime(dateValue);

                // Year, month and day are compared as unpadded integer strings, so the month
                // literal must be written without a leading zero. The time of day is not examined,
                // so any time on the sentinel day counts as empty.
                string year = tmpDate.Year.ToString();
                string month = tmpDate.Month.ToString();
                string day = tmpDate.Day.ToString();

                // Only this one calendar day is treated as the sentinel. Every other valid date,
                // earlier or later, returns false.
                if (year == "1899" && month == "12" && day == "30")
                {
                    return true;
                }
            }
            // Reached for any non-empty value that converts to a date other than the sentinel day.
            return false;
        }

        /// <summary>
        /// Returns the class value of the provided Generic Asset Type
        /// </summary>
        /// <param name="compType">Generic Asset Type</param>
        /// <returns>Class value</returns>
        public static int GetClassFromGenericCompType(int compType)
        {
            // Zero doubles as the "unknown" result. It is returned when the component cannot be
            // created, when loading or conversion fails, or when CLASS is null, and both callers
            // treat it as unsupported.
            int assetClass = 0;
            
            // Taken from the ambient security context rather than from a parameter, so the result
            // depends on which user is current at the time of the call.
            IAccessUser user = UserSecurityService.CurrentUser;

            // Creation, load and conversion share one try block, so a failure at any of the three
            // steps yields the same result of 0.
            try
            {
                // A new AssetType component is created on every call. Nothing is cached, so
                // resolving the same code again repeats the load.
                IComponent component = ServerApplication.NewComponent("Welririx.AssetManagement.AssetType", user);

                // A null component skips the load and leaves the result at 0 rather than throwing.
                if (component != null)
                {
                    // The key is assigned first so that the following LoadByKey runs against the
                    // requested type code.
                    component.PrimaryKey = compType;
                    component.LoadByKey();

                    // Convert.ToInt32 turns a null reference into 0. DBNull or a non-numeric
                    // string throws instead; that exception is caught below and also gives 0.
                    assetClass = Convert.ToInt32(component.GetDataValue("CLASS"));
                }
            }
            catch
            {
                // The catch takes every exception type, so creation, load or conversion errors
                // never reach the caller. They look the same as a record whose class is 0.
                assetClass = 0;
            }

            // Both callers map only 1, 2 and 3 to agency-defined monikers. Any other value,
            // including 0, becomes null in BuildEmptyInventory and an exception in
            // GetMonikerFromCompType.
            return assetClass;
        }
    }
}
