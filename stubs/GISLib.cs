// Stand-in for the Welririx application framework (Welririx.GISLib).
namespace Welririx.GISLib
{
    public interface IGISMapMarker { }

    public interface IGISComponent
    {
        /// <summary>The properties the component is located through; null when it locates itself.</summary>
        string[] LocatingProperties { get; }
    }
}
