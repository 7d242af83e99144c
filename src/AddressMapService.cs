using System.IO;
using System.Web;
using System.Threading;
using System.Xml.Serialization;

namespace Welririx.GIS
{
    /// <summary>
    /// Maintains the configuration related to the address mappings. Required field originate from the interface definition -
    /// while mappings are maintained via the configurator.
    /// </summary>
	public class AddressMapService
	{
        /// <summary>Loads the address map from configuration, creating the configuration with the defaults if it does not exist.</summary>
		public static AddressMap LoadAddressMap()
		{
			string aspFolder = System.IO.Path.Combine(Welririx.Core.ServerApplication.Path, @"Config\GIS\");
			string aspFile = System.IO.Path.Combine(Welririx.Core.ServerApplication.Path, @"Config\GIS\AddressMap.xml");

			// Defaults for the current culture are built first; they are written when no file
			// exists and returned when the saved map belongs to another culture.
			AddressMap am = new AddressMap();
			//Set up front so that a newly created address mapping is appropriate for the user's culture/locale.
			AddressMapService.SetOverrideWelririxMappings(am);

			if (!Directory.Exists(aspFolder))
				Directory.CreateDirectory(aspFolder);
			//if the file doesn't already exist go ahead and create it
			if (!File.Exists(aspFile))
			{
				AddressMapService.SaveAddressMap(am);
			}

			AddressMap savedMap = SerializationUtility.Deserialize<AddressMap>(aspFile);
			// A map saved under another culture is ignored but not overwritten, so the file keeps
			// its old settings until the next save.
			if (savedMap.LastKnownCulture == Thread.CurrentThread.CurrentCulture.Name)
				am = savedMap;
			return am;
		}

        /// <summary>Saves address field mappings to configuration.</summary>
		public static void SaveAddressMap(AddressMap addressMap )
		{
			string aspFile = System.IO.Path.Combine(Welririx.Core.ServerApplication.Path, @"Config\GIS\AddressMap.xml");
			// Re-applies the forced flags and stamps the current culture before writing, so caller
			// changes to the flags set there are replaced.
			AddressMapService.SetOverrideWelririxMappings(addressMap);
			SerializationUtility.Serialize<AddressMap>(addressMap,aspFile);
		}

        /// <summary>
        /// Defines which fields are required to have a value during interface processings. The defaults
        /// ensure that these fields MUST have a reference to a jurisdication or else rejection. The locale
        /// also dictates which address fields are required.
        /// </summary>
		private static void SetOverrideWelririxMappings(AddressMap addressMap)
		{
            // set the required address fields
			addressMap.LastKnownCulture              = Thread.CurrentThread.CurrentCulture.Name;
			addressMap.StreetName.RequireAddress     = true;
			addressMap.StreetName.RequireBlock       = true;
			addressMap.StreetName.RequireRange       = true;
			addressMap.StreetName.RequireIntersection= true;
			addressMap.StreetName2.RequireIntersection= true;
			addressMap.StreetName2.RequireBlock	     = true;
			addressMap.StreetName3.RequireBlock      = true;
			// These flags are forced off only outside en-GB; under en-GB they keep whatever value
			// the map already had.
			if (addressMap.LastKnownCulture != "en-GB" )
			{
				addressMap.StreetNumber.RequireIntersection = false;
				addressMap.HighStreetNumber.RequireAddress = false;
				addressMap.HighStreetNumber.RequireBlock   = false;
				addressMap.HighStreetNumber.RequireIntersection = false;

				addressMap.SubDesignation.RequireBlock = false;
				addressMap.SubDesignation.RequireIntersection = false;

				addressMap.CompassDirection.RequireAddress = false;
				addressMap.CompassDirection.RequireBlock = false;
				addressMap.CompassDirection.RequireRange = false;
			}
		}


	}
}
