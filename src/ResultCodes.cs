/*
 * Gathers shared result codes, map enumerations and culture names. ResultCodes holds Int64 failure
 * and success codes from 1000 to 1027 for XML loading, parsing, querying and repair, while
 * MapResultCodes holds int category codes from 100 to 600 in steps of 100. MapObjectState,
 * MapFeatureType, MapQueryType, MapCommandType and MapFilterType start with none, so their default
 * value is none.
 */
using System;

namespace Welririx.GIS
{
    /// <summary>
    /// Return Codes...
    /// </summary>
    public struct ResultCodes
    {
        /// <summary>
        /// These codes run consecutively from 1000 through 1027 with no gaps, so the next free
        /// value is 1028.
        /// </summary>
        public const Int64 FailedToLoadXML_ParseError = 1000;
        public const Int64 FailedToLoadXML_FileDoesNotExist = 1001;

        //
        // Generic XML Codes
        //
        public const Int64 BadXPath = 1002;
        public const Int64 XmlErrorNodeMissing = 1003;
        public const Int64 NullParent = 1004;
        public const Int64 XmlErrorNodeAttributeMissing = 1005;
        public const Int64 IntParseFailed = 1006;
        public const Int64 DoubleParseFailed = 1007;
        public const Int64 NoDataFound = 1008;


        public const Int64 XmlErrorNodeAttributeHasInvalidValue = 1009;

        public const Int64 NotImplemented = 1010;

        /// <summary>
        /// Success is 1011 rather than zero, so a success check must compare against this constant
        /// instead of testing for zero.
        /// </summary>
        public const Int64 Success = 1011;

        public const Int64 QueryWelririxOrphansException = 1012;
        public const Int64 QueryGISOrphansException = 1013;
        public const Int64 QueryBadDataException = 1014;
        public const Int64 QueryChangedKeyException = 1015;
        public const Int64 QueryExtendedFieldsException = 1016;


        public const Int64 CheckMirColumnExistException = 1017;
        public const Int64 ExecuteSQLStatmentException = 1018;

        public const Int64 XmlRelatedError = 1019;


        public const Int64 CreateWelririxInventoryException = 1020;

        public const Int64 SetPrimaryKeyException = 1021;
        public const Int64 RepairBadDataException = 1022;
        public const Int64 RepairExtendedFieldsException = 1023;

        public const Int64 GeneratePointAssetException = 1024;
        public const Int64 Create2EndpointsException = 1025;
        public const Int64 AssignAddressException = 1026;
        public const Int64 PerformQAQCException = 1027;
    }

    public enum MapObjectState
    {
        none,
        on,
        off,
        scaleoff,
        na
    }

    public enum MapFeatureType
    {
        none,
        point,
        area,
        linear,
        image
    }

    public enum MapQueryType
    {
        none,
        locate,
        extent,
        buffer,
        point,
        geometry
    }

    public enum MapCommandType
    {
        none,
        point,
        context,
        action,
        query,
        report
    }

    public enum MapFilterType
    {
        none,
        compproperty,
        sql
    }

    public enum MapFieldType
    {
        general,
        geometry,
        link,
        fid,
        /// <summary>
        /// Here none is the last member, so its value is 4 and default(MapFieldType) is general.
        /// </summary>
        none
    }

    // Welririx Table
    public enum MirTable
    {
        MirComp,
        MirAddress,
        MirCode
    }

    public enum MapImageType
    {
        Icon,
        Main,
        Overview,
        Overlay,
        file
    }

    /// <summary>
    /// These int codes share no values with ResultCodes, which start at 1000.
    /// </summary>
    public struct MapResultCodes
    {
        public const int None = 100;
        public const int Exception = 200;
        public const int ConfigError = 300;
        public const int UserError = 400;
        public const int DataNotFound = 500;
        public const int FileDoesNotExist = 600;
    }

    public enum MapResultSeverity
    {
        Success,
        Error
    }

    /// <summary>
    /// Culture names use the language-region form that CultureInfo accepts.
    /// </summary>
    public static class CultureType
    {
        public const string UnitedStates = "en-US";
        public const string Canada = "en-CA";
        public const string UnitedKingdom = "en-GB";
        public const string NewZealand = "en-NZ";
        public const string Austrailia = "en-AU";
    }

}
