/*
 * Keeps a list of status codes to filter on, plus expired-display and versioning options,
 * persisted to a configuration file under the server application path. Load reads that file into
 * the current instance, first writing the current values out with Save when the file does not
 * exist yet. GetAllAvailableStatusCodes gathers the distinct status codes from twelve asset-area
 * service status collections created for a given user.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Welririx.AssetManagement.Building;
using Welririx.AssetManagement.Fleet;
using Welririx.AssetManagement.IndWaste;
using Welririx.AssetManagement.Park;
using Welririx.AssetManagement.Plant;
using Welririx.AssetManagement.Railway;
using Welririx.AssetManagement.Reservoir;
using Welririx.AssetManagement.Sewer;
using Welririx.AssetManagement.SolidWaste;
using Welririx.AssetManagement.Storm;
using Welririx.AssetManagement.UsageArea;
using Welririx.AssetManagement.Water;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;

namespace Welririx.GIS
{
	[Serializable]
	public class StatusCodeFilters
	{
		/// <summary>
		/// Computed once per instance from ServerApplication.Path; Save and Load both use this
		/// path.
		/// </summary>
		private readonly string configFilePath = Path.Combine(ServerApplication.Path, @"Config\GIS\StatusCodeFilters.xml");

		public string[] FilteredStatusCodes { get; set; }
		public bool ShowExpired { get; set; }
		public bool EnableGISVersioning { get; set; }
		public long RoadwayVersioningOptions { get; set; }

		public StatusCodeFilters()
		{
			// A new instance has an empty, not null, array, so GetFilteredStatusCodes can iterate
			// it right away.
			FilteredStatusCodes = new string[]{};
		}

		public void Save()
		{
			SerializationUtility.Serialize<StatusCodeFilters>(this, configFilePath);
		}

		public void Load()
		{
			if (!File.Exists(configFilePath))
			{
				// With no file present, the instance's current values are written first (for a
				// fresh object: no codes, false, false and 0), so the read below has a file to
				// read.
				Save();
			}

			// The loaded values are copied onto this instance property by property, so code
			// holding a reference to this object sees the loaded settings.
			StatusCodeFilters tmpFilter = SerializationUtility.Deserialize<StatusCodeFilters>(configFilePath);
			FilteredStatusCodes = tmpFilter.FilteredStatusCodes;
			ShowExpired = tmpFilter.ShowExpired;
			EnableGISVersioning = tmpFilter.EnableGISVersioning;
			RoadwayVersioningOptions = tmpFilter.RoadwayVersioningOptions;
		}

		public List<string> GetFilteredStatusCodes()
		{
			// Returns a new list, so callers can change it without touching FilteredStatusCodes.
			List<string> filterStatusCodes = new List<string>();

			foreach ( string statusCode in FilteredStatusCodes )
			{
				filterStatusCodes.Add(statusCode);
			}

			return filterStatusCodes;
		}

		public string[] GetAllAvailableStatusCodes(IAccessUser user)
		{
			List<string> statusCodeList = new List<string>();

			GetAllAvailableStatusCodes(ServerApplication.NewComponent<IBuildingServiceStatusCollection>(user), statusCodeList);
			GetAllAvailableStatusCodes(ServerApplication.NewComponent<IFleetServiceStatusCollection>(user), statusCodeList);
			GetAllAvailableStatusCodes(ServerApplication.NewComponent<IIndWasteServiceStatusCollection>(user), statusCodeList);
			GetAllAvailableStatusCodes(ServerApplication.NewComponent<IParkServiceStatusCollection>(user), statusCodeList);
			GetAllAvailableStatusCodes(ServerApplication.NewComponent<IPlantServiceStatusCollection>(user), statusCodeList);
			GetAllAvailableStatusCodes(ServerApplication.NewComponent<IRailServiceStatusCollection>(user), statusCodeList);
			GetAllAvailableStatusCodes(ServerApplication.NewComponent<IReservoirServiceStatusCollection>(user), statusCodeList);
			GetAllAvailableStatusCodes(ServerApplication.NewComponent<ISewerServiceStatusCollection>(user), statusCodeList);
			GetAllAvailableStatusCodes(ServerApplication.NewComponent<IWasteContainerServiceStatusCollection>(user), statusCodeList);
			GetAllAvailableStatusCodes(ServerApplication.NewComponent<IStormServiceStatusCollection>(user), statusCodeList);
			GetAllAvailableStatusCodes(ServerApplication.NewComponent<IUsageAreaServiceStatusCollection>(user), statusCodeList);
			GetAllAvailableStatusCodes(ServerApplication.NewComponent<IWaterServiceStatusCollection>(user), statusCodeList);

			return statusCodeList.ToArray();
		}

		private Result GetAllAvailableStatusCodes(IComponentCollection statusCodeCollection, List<string> currentCodes)
		{
			Result result = Result.Success;

			// The collection is loaded before it is iterated, and its Result is added into the
			// value this method returns.
			result += statusCodeCollection.Load();

			foreach (IComponentCode statusCode in statusCodeCollection)
			{
				// Codes are de-duplicated with List.Contains, which uses case-sensitive string
				// equality, and keep first-seen order. For example, a code found in both the
				// building and water collections is listed once, at the building position.
				if (!currentCodes.Contains(statusCode.Code))
				{
					currentCodes.Add(statusCode.Code);
				}
			}

			return result;
		}
	}
}
