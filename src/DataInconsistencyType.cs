namespace Welririx.GIS
{
    /// <summary>
    /// Possible Types of Errors when querying
    /// the data
    /// </summary>
    public enum DataInconsistencyType
    {
        WelririxOrphans,
        GISOrphans,
        ChangedKeys,
        BadData,
        ExtendedFields,
        /// <summary>
        /// Values follow declaration order, so NONE is 5 and the default value is WelririxOrphans.
        /// </summary>
        NONE,
        NewGISVersion,
        NewIPSVersion,
        NoGISCurrentVer,
        AttributeDifference
    };
}
