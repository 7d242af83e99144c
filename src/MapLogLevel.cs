namespace Welririx.GIS
{
    /// <summary>
    /// Log Levels
    /// </summary>
    public enum MapLogLevel
    {
        /// <summary>
        /// Values rise in member order, from All as 0 to Error as 3.
        /// </summary>
        All,
        Info,
        Warning,
        Error
    }
}
