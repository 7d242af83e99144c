/*
 * Bundles a business component with an icon path and a tag.
 */
namespace Welririx.GIS
{
    public class MarkerRequest
    {
        public MarkerRequest()
        { }

        public Core.Business.IComponent Component { get; set; }
        public string IconPath { get; set; }

        public string Tag { get; set; }
    }
}
