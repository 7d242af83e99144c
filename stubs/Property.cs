// Stand-in for the Welririx application framework (Welririx.Property): the address
// components of each culture, over their registered tables.
using Welririx.Core.Business;

namespace Welririx.Property
{
    /// <summary>The kinds of address, each stored as its character.</summary>
    public enum AddressType
    {
        Address = 'A',
        Block = 'B',
        Range = 'R',
        Intersection = 'I',
        BLDG = 'G'
    }

    public interface IAddress : IComponent { }
    public interface IUSAddress : IAddress { }
    public interface ICAAddress : IAddress { }
    public interface IGBAddress : IAddress { }
    public interface INZAddress : IAddress { }
    public interface IAUAddress : IAddress { }
    public interface IParcel { }
    public interface IPropertyInformation { }

    public class USAddress : Component, IUSAddress { }
    public class CAAddress : Component, ICAAddress { }
    public class GBAddress : Component, IGBAddress { }
    public class NZAddress : Component, INZAddress { }
    public class AUAddress : Component, IAUAddress { }
}
