/*
 * Declares the run states None, Running, Stopped, Error and Done.
 */
namespace Welririx.GIS
{
    public enum MapEnum
    {
        None,
        Running,
        Stopped,
        Error,
        Done
    };
}
