namespace Welririx.GIS
{
    /// <summary>
    /// Enumeration for types of data sets to use for QAQC
    /// </summary>
    public enum QAQCDataSetType
    {
        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no member.
        /// </summary>
        SelectedFeatures = 1,
        SelectedByWelririxType = 2,
    }
}
