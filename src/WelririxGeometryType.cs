namespace Welririx.GIS
{
    /// <summary>
    /// Enumeration: type of Welririx feature
    /// </summary>
    public enum WelririxGeometryType
    {
        /// <summary>
        /// Numbering starts at 1, so the default 0 names no geometry type.
        /// </summary>
        Linear = 1,
        PointOrPolygon = 2
    }

}
