namespace Welririx.GIS
{
    /// <summary>
    /// Enumeration: direction of syncronization operation
    /// Note that synchronizations are structured in the same way
    /// all the time, so...
    /// "FromGIS" means "the destination of the sync gets a relationship
    /// to a new GIS feature, based on its old (existing) GIS feature"
    /// or "destination" is the feature that we are copying data values into
    /// and "source" is the feature that we are copying data values from
    /// </summary>
    public enum SyncDirectionType
    {
        /// <summary>
        /// The numbers are set explicitly for any code that stores or casts them. An unset field
        /// holds 0, which is FromGIS.
        /// </summary>
        FromGIS = 0,
        FromWelririx = 1,
        INVALIDDIRECTION = 2,
        ApplyAndSync = 3
    }
}
