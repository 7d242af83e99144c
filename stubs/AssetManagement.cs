// Stand-in for the Welririx application framework (Welririx.AssetManagement): the service
// status collections of each asset family, read from their registered tables.
using Welririx.Core.Business;

namespace Welririx.AssetManagement.Building
{
    public interface IBuildingServiceStatusCollection : IComponentCollection { }
    public class BuildingServiceStatusCollection : ComponentCollection, IBuildingServiceStatusCollection { }
}

namespace Welririx.AssetManagement.Fleet
{
    public interface IFleetServiceStatusCollection : IComponentCollection { }
    public class FleetServiceStatusCollection : ComponentCollection, IFleetServiceStatusCollection { }
}

namespace Welririx.AssetManagement.IndWaste
{
    public interface IIndWasteServiceStatusCollection : IComponentCollection { }
    public class IndWasteServiceStatusCollection : ComponentCollection, IIndWasteServiceStatusCollection { }
}

namespace Welririx.AssetManagement.Park
{
    public interface IParkServiceStatusCollection : IComponentCollection { }
    public class ParkServiceStatusCollection : ComponentCollection, IParkServiceStatusCollection { }
}

namespace Welririx.AssetManagement.Plant
{
    public interface IPlantServiceStatusCollection : IComponentCollection { }
    public class PlantServiceStatusCollection : ComponentCollection, IPlantServiceStatusCollection { }
}

namespace Welririx.AssetManagement.Railway
{
    public interface IRailServiceStatusCollection : IComponentCollection { }
    public class RailServiceStatusCollection : ComponentCollection, IRailServiceStatusCollection { }
}

namespace Welririx.AssetManagement.Reservoir
{
    public interface IReservoirServiceStatusCollection : IComponentCollection { }
    public class ReservoirServiceStatusCollection : ComponentCollection, IReservoirServiceStatusCollection { }
}

namespace Welririx.AssetManagement.Sewer
{
    public interface ISewerServiceStatusCollection : IComponentCollection { }
    public class SewerServiceStatusCollection : ComponentCollection, ISewerServiceStatusCollection { }
}

namespace Welririx.AssetManagement.SolidWaste
{
    public interface IWasteContainerServiceStatusCollection : IComponentCollection { }
    public class WasteContainerServiceStatusCollection : ComponentCollection, IWasteContainerServiceStatusCollection { }
}

namespace Welririx.AssetManagement.Storm
{
    public interface IStormServiceStatusCollection : IComponentCollection { }
    public class StormServiceStatusCollection : ComponentCollection, IStormServiceStatusCollection { }
}

namespace Welririx.AssetManagement.UsageArea
{
    public interface IUsageAreaServiceStatusCollection : IComponentCollection { }
    public class UsageAreaServiceStatusCollection : ComponentCollection, IUsageAreaServiceStatusCollection { }
}

namespace Welririx.AssetManagement.Water
{
    public interface IWaterServiceStatusCollection : IComponentCollection { }
    public class WaterServiceStatusCollection : ComponentCollection, IWaterServiceStatusCollection { }
}
