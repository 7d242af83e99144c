/*
 * Names a map layer's kind as None, GIS or Welririx.
 */
namespace Welririx.GIS
{
    public enum MapLayerType
    {
        None,
        GIS,
        Welririx
    }
}
