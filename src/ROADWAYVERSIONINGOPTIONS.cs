namespace Welririx.GIS
{
    /// <summary>
    /// Options for roadway versioning attributes
    /// non zero means yes
    /// </summary>
    public enum ROADWAYVERSIONINGOPTIONS
    {
        /// <summary>
        /// Each value is a distinct bit; for example, rvAssociated | rvLanes gives 9.
        /// </summary>
        rvAssociated = 1,
        rvAttributes = 2,
        rvElements = 4,
        rvLanes = 8,
        rvMarkings = 16,
        rvDistanceMarkers = 32
    };
}
