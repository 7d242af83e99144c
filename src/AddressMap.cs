using System;
using System.Collections.Generic;
using System.Reflection;
using System.Web;
using System.Xml.Serialization;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.GIS
{
	/// <summary>
	/// The AddressMap is a container object for specifying the mapping relations between GIS fields and mirror table 
	/// database fields.
	/// </summary>
	[Serializable]
	public class AddressMap
	{

		/// <summary>
		/// Each field starts with its own type code, so a new map has all 22 mappings present, with
		/// or without a GIS field.
		/// </summary>
		private AddressMapping _AddressType = new AddressMapping(PrimaryFieldTypeEnum.ADDRESSTYPE);
		private AddressMapping _StreetNumber = new AddressMapping(PrimaryFieldTypeEnum.STREETNUMBER);
		private AddressMapping _StreetName = new AddressMapping(PrimaryFieldTypeEnum.STREETNAME);
		private AddressMapping _PreDirection = new AddressMapping(PrimaryFieldTypeEnum.PREDIRECTION);
		private AddressMapping _PostDirection = new AddressMapping(PrimaryFieldTypeEnum.POSTDIRECTION);
		private AddressMapping _Suffix = new AddressMapping(PrimaryFieldTypeEnum.SUFFIX);
		private AddressMapping _SubDesignation = new AddressMapping(PrimaryFieldTypeEnum.SUBDESIGNATION);
		private AddressMapping _City = new AddressMapping(PrimaryFieldTypeEnum.CITY);
		private AddressMapping _State = new AddressMapping(PrimaryFieldTypeEnum.STATE);
		private AddressMapping _ZipCode = new AddressMapping(PrimaryFieldTypeEnum.ZIP);
		private AddressMapping	_HighStreetNumber = new AddressMapping(PrimaryFieldTypeEnum.HIGHSTREETNUMBER);

		private AddressMapping	_StreetName2 = new AddressMapping(PrimaryFieldTypeEnum.STREETNAME2);
		private AddressMapping	_PreDirection2 = new AddressMapping(PrimaryFieldTypeEnum.PREDIRECTION2);
		private AddressMapping	_PostDirection2 = new AddressMapping(PrimaryFieldTypeEnum.POSTDIRECTION2);
		private AddressMapping	_Suffix2 = new AddressMapping(PrimaryFieldTypeEnum.SUFFIX2);

		private AddressMapping	_StreetName3 = new AddressMapping(PrimaryFieldTypeEnum.STREETNAME3);
		private AddressMapping	_PreDirection3 = new AddressMapping(PrimaryFieldTypeEnum.PREDIRECTION3);
		private AddressMapping	_PostDirection3 = new AddressMapping(PrimaryFieldTypeEnum.POSTDIRECTION3);
		private AddressMapping	_Suffix3 = new AddressMapping(PrimaryFieldTypeEnum.SUFFIX3);
		private AddressMapping	_CompassDirection = new AddressMapping(PrimaryFieldTypeEnum.COMPASSDIRECTION);

		private AddressMapping _X = new AddressMapping(PrimaryFieldTypeEnum.X);
		private AddressMapping _Y = new AddressMapping(PrimaryFieldTypeEnum.Y);

        /// <summary>
        /// The user's last known culture setting. If the culture has changed since this class was last persisted
        /// then this class will not be reloaded from the configuration. In other words the "default" configuration
        /// will be loaded.
        /// </summary>
        public string LastKnownCulture { get; set; }

		/// <summary>The addressType mapping.</summary>
		public AddressMapping AddressType
		{
			get{return _AddressType;}
			set{_AddressType = value;}
		}

		/// <summary>The streetNumber mapping.</summary>
		public AddressMapping StreetNumber
		{
			get{return _StreetNumber;}
			set{_StreetNumber = value;}
		}

		/// <summary>The streetName mapping.</summary>
		public AddressMapping StreetName
		{
			get{return _StreetName;}
			set{_StreetName = value;}
		}

		/// <summary>The preDirection mapping.</summary>
		public AddressMapping PreDirection
		{
			get{return _PreDirection;}
			set{_PreDirection = value;}
		}

		/// <summary>The postDirection mapping.</summary>
		public AddressMapping PostDirection
		{
			get{return _PostDirection;}
			set{_PostDirection = value;}
		}

		/// <summary>The suffix mapping.</summary>
		public AddressMapping Suffix
		{
			get{return _Suffix;}
			set{_Suffix = value;}
		}

		/// <summary>The subDesignation mapping.</summary>
		public AddressMapping SubDesignation
		{
			get{return _SubDesignation;}
			set{_SubDesignation = value;}
		}

		/// <summary>The city mapping.</summary>
		public AddressMapping City
		{
			get{return _City;}
			set{_City = value;}
		}

		/// <summary>The state mapping.</summary>
		public AddressMapping State
		{
			get{return _State;}
			set{_State = value;}
		}

		/// <summary>The zipCode mapping.</summary>
		public AddressMapping ZipCode
		{
			get{return _ZipCode;}
			set{_ZipCode = value;}
		}

		/// <summary>The highStreetNumber mapping.</summary>
		public AddressMapping HighStreetNumber
		{
			get{return _HighStreetNumber;}
			set{_HighStreetNumber = value;}
		}

		/// <summary>The streetName2 mapping.</summary>
		public AddressMapping StreetName2
		{
			get{return _StreetName2;}
			set{_StreetName2 = value;}
		}

		/// <summary>The preDirection2 mapping.</summary>
		public AddressMapping PreDirection2
		{
			get{return _PreDirection2;}
			set{_PreDirection2 = value;}
		}

		/// <summary>The postDirection2 mapping.</summary>
		public AddressMapping PostDirection2
		{
			get{return _PostDirection2;}
			set{_PostDirection2 = value;}
		}

		/// <summary>The suffix2 mapping.</summary>
		public AddressMapping Suffix2
		{
			get{return _Suffix2;}
			set{_Suffix2 = value;}
		}

		/// <summary>The streetName3 mapping.</summary>
		public AddressMapping StreetName3
		{
			get{return _StreetName3;}
			set{_StreetName3 = value;}
		}

		/// <summary>The preDirection3 mapping.</summary>
		public AddressMapping PreDirection3
		{
			get{return _PreDirection3;}
			set{_PreDirection3 = value;}
		}

		/// <summary>The postDirection3 mapping.</summary>
		public AddressMapping PostDirection3
		{
			get{return _PostDirection3;}
			set{_PostDirection3 = value;}
		}

		/// <summary>The suffix3 mapping.</summary>
		public AddressMapping Suffix3
		{
			get{return _Suffix3;}
			set{_Suffix3 = value;}
		}

		/// <summary>The compassDirection mapping.</summary>
		public AddressMapping CompassDirection
		{
			get{return _CompassDirection;}
			set{_CompassDirection = value;}
		}

		/// <summary>The X position mapping.</summary>
		public AddressMapping X 
		{
			get{return _X;}
			set{_X = value;}
		}

		/// <summary>The Y position mapping.</summary>
		public AddressMapping Y
		{
			get{return _Y;}
			set{_Y = value;}
		}


		/// <summary>
		/// Gets all mappings that have a GIS field assigned. The address type mapping is always included.
		/// </summary>
		/// <returns>
		/// A list of the mapped address mappings.
		/// </returns>
		public List<AddressMapping> GetAllMappedFields()
		{
            // A mapping counts as mapped only when its GIS field is neither null nor empty.
            Func<AddressMapping, bool> mine = delegate(AddressMapping s)
			{ return (!String.IsNullOrEmpty(s.GISField)); };
            List<AddressMapping> addrMapList = MineForAddressMappings(mine);
            // The address type is added at the end when it has no GIS field, so validation can
            // still read the address type.
            if (!addrMapList.Contains(this.AddressType))
			{ addrMapList.Add(this.AddressType);}
			return addrMapList;
		}

		/// <summary>
		/// <para>
		/// When performing address queries against the mirror database we need to verify that there
		/// are some required address component fields. For example a general address query will demand
		/// that at the very least there be a value in the STNAME field for any mirror record returned.
		/// It does this to avoid throwing errors below when a puke of reference data is requested.
		/// </para>
		/// <para>
		/// to use this method do something like the following where you first get the required address fields and
		/// then loop through them setting queries on your mirror search accordingly.
		/// foreach (AddressMapping s in mapping.GetRequired("A"))
		///	{ searchCriteria.Add(s.GetMirrorDBColumn(), SqlCompare.IsNotNull, 0); }
		/// </para>
		/// </summary>
		/// <param name="AddressType">"A" is for general address queries, 
		/// "B" is for block address lookup, 
		/// "R" is for range queries,
		/// "I" is for street intersection queries.
		/// </param>
		/// <returns>
		/// A list of the mappings where address fields as required. 
		/// </returns>
		public List<AddressMapping> GetRequired(string AddressType)
		{
            // The codes are case sensitive. Any value other than "A", "B", "R" or "I" matches
            // nothing and returns an empty list. Each && binds before ||, so each line is one code
            // paired with its flag.
            Func<AddressMapping, bool> mine = delegate(AddressMapping s)
			{ return (AddressType == "A" && s.RequireAddress == true ||
						AddressType == "B" && s.RequireBlock == true ||
						AddressType == "R" && s.RequireRange == true ||
						AddressType == "I" && s.RequireIntersection == true); };

			return MineForAddressMappings(mine);
		}


		/// <summary>Utility method to get this map instance's mirror column name for each field that will be mapped.</summary>
		/// <returns>
		/// A list of strings representing all the column names in the mirror talbe that are mapped.
		/// </returns>
		public List<string> GetMirrorTableColumnNames()
		{
			// This takes all 22 mappings, including unmapped ones. The list is not filtered by GIS
			// field despite the summary.
			Func<AddressMapping, bool> GetReqAddress = delegate(AddressMapping x)
			{ return true; };

			List<AddressMapping> addrMapList = MineForAddressMappings(GetReqAddress);

			List<string>mirColNameList = new List<string>();
			foreach( AddressMapping addrMap in addrMapList)
			{
				mirColNameList.Add(addrMap.GetMirrorDBColumn());
			}

			return mirColNameList;
		}

		/// <summary>
		/// Utility method to get this map insance's string name for the GIS field name that will be mapped.
		/// </summary>
		/// <returns>
		/// A lilst of string representing all the GIS fields names that are mapped.
		/// </returns>
		public List<string> GetGISFieldNames()
		{
			// Every mapping is included, so entries for unmapped fields come back as null or empty
			// strings.
			Func<AddressMapping, bool> GetReqAddress = delegate(AddressMapping x)
			{ return true; };

			List<AddressMapping> addrMapList = MineForAddressMappings(GetReqAddress);

			List<string>mirColNameList = new List<string>();
			foreach( AddressMapping addrMap in addrMapList)
			{
				mirColNameList.Add(addrMap.GISField);
			}

			return mirColNameList;
		}

		/// <summary>Returns the AddressMapping for a type given a mirror table column id.</summary>
		/// <param name="mirColumnID">The mirror table column name.</param>
		/// <returns>
		/// The AddressMapping matching the column name given to the method.
		/// </returns>
		public AddressMapping GetAddressMapping(string mirColumnID)
		{
			// The match is an exact, case-sensitive string comparison on the mirror column name.
			Func<AddressMapping, bool> GetReqAddress = delegate(AddressMapping x)
			{ return (x.GetMirrorDBColumn() == mirColumnID); };

			List<AddressMapping> addrMapList = MineForAddressMappings(GetReqAddress);

			// If several mappings share a column, the first one in property order wins. Null means
			// no mapping uses that column.
			if (addrMapList.Count > 0)
				return addrMapList[0];
			else
				return null;
		}


		/// <summary>
		/// Used to mine out the properties of this class that should be included in the search result.
		/// To use, supply a delegate function that takes as an input an AddressMapping instance and if that
		/// address mapping instance matched a criteria return true.  For example to search for address type
		/// mappings that are required to be selected in an address look up query you should do the following:
		///<para>
		///Func&lt;AddressMapping,bool&gt; findGISLayerMappings= delegate(AddressMapping s)
		///{ return (s.RequireAddress == true); };
		///</para>
		///</summary>
		/// <param name="mineMappings">
		/// A function that returns true if the passed in AddressMapping instance matches some criteria and
		/// is therefore to be included in the result set.
		/// </param>
		/// <returns>
		/// A list of mappings.
		/// </returns>
		private List<AddressMapping> MineForAddressMappings(Func<AddressMapping, bool> mineMappings)
		{
			List<AddressMapping> mappedAddressTypes = new List<AddressMapping>();
			// A null predicate gives an empty list, not an exception.
			if (mineMappings != null)
			{
				// Reflection picks up every public property whose type is exactly AddressMapping,
				// so a new mapping becomes part of every lookup here just by adding a property.
				// LastKnownCulture is skipped because it is a string. The order of the results
				// follows GetProperties, which .NET does not guarantee to be declaration order.
				PropertyInfo[] properties = typeof(AddressMap).GetProperties();
				foreach(PropertyInfo p in properties)
				{
					// The type must match exactly. A property declared as a subclass or interface
					// of AddressMapping would be left out of every lookup.
					if (p.PropertyType.Equals(typeof(AddressMapping)))
					{
						// If a setter was given null, the predicate receives null.
						// GetAllMappedFields and GetAddressMapping read members of it without a
						// check.
						AddressMapping propValue = (p.GetValue(this, null) as AddressMapping);
						if (mineMappings(propValue))
							mappedAddressTypes.Add(propValue);
					}
				}
			}
			return mappedAddressTypes;
		}

		/// <summary>
		/// Used by the shell in conjunction with other validation operations this method will throw an error if the data
		/// being passed in has opted out of some address field.
		/// </summary>
		/// <remarks><para>
		///		This is an example of using the various property's on the
		///		AddressMapping type. To do address specific VALIDATION you
		///		generally want to use ALL the boolean attributes on the
		///		Address Mapping type.
		///	</para>
		///	<para>
		///		This method would especially be useful in the event of a mirror
		///		table query. We want to validate that key fields are populated in
		///		whatever Address type was returned from the database. While we can
		///		query database only things like sub desingations (suffix and prefix
		///		fields for instance) we don't want to index so we need a safe lookup.
		/// 
		///		Since we have opted in or out specific address types to the query
		///		we can fail gracefully in the event fake address type is quered.
		///	</para>
		/// <para>
		///		Another scenario where you won't want to use all the boolean 
		///		attributes is in the event of loading a mapping in order to
		///		populate a mirror table. You don't want to use a different map to load
		///		some application specific points and another type to load others do you?
		/// </para>
		///		
		/// </remarks>
		/// <param name="address">
		/// The address to validate against the configuration settings with respect to
		/// what type of address it is.
		/// </param>
		/// <returns>
		/// The validation result; it holds an error for the first required field that is not populated.
		/// </returns>
		public Result ValidateRequiredFields (Welririx.Property.IAddress address)
		{
			Result result = new Result();
			Welririx.Property.AddressType at = ((IComponent)address).GetProperty<Welririx.Property.AddressType>("Type");

			// Only mapped fields and the address type are checked. A field marked as required but
			// with no GIS field is never validated.
			List<AddressMapping> requiredFields  = GetAllMappedFields();
			foreach(AddressMapping addressMapping in requiredFields)
			{
				// Address and BLDG both use the RequireAddress flag. Any other address type makes
				// nothing required, so the result stays empty.
				bool required = ((at == Welririx.Property.AddressType.Address || at == Welririx.Property.AddressType.BLDG) && addressMapping.RequireAddress ||
					at == Welririx.Property.AddressType.Block && addressMapping.RequireBlock ||
					at == Welririx.Property.AddressType.Range && addressMapping.RequireRange ||
					at == Welririx.Property.AddressType.Intersection && addressMapping.RequireIntersection);

				bool attributeIsPopulated = false;
				// The value is fetched by the mapping's common ID, not by its GIS field or mirror
				// column.
				object requiredFieldValue = ((IComponent)address).GetProperty(addressMapping.GetWelririxCommonID());
				if(requiredFieldValue is IComponentCode)
				{
					// For code values the code is trimmed first, so a code of "  " counts as not
					// populated.
					attributeIsPopulated = 
						!string.IsNullOrEmpty(((IComponentCode)(requiredFieldValue)).Code.Trim());
				}
				else if(requiredFieldValue is double)
				{
					// Numeric values of zero count as missing. For example, an X or Y of 0.0 fails
					// validation the same way an absent value would.
					double val = 0.0;
					// The double is turned into a string and parsed back. If parsing fails, the
					// field is treated as not populated.
					if(Double.TryParse((System.Convert.ToString(requiredFieldValue)),out val))
						attributeIsPopulated = (val!=0.0);
					else
						attributeIsPopulated = false;
				}
				else
					attributeIsPopulated = !string.IsNullOrEmpty(System.Convert.ToString(requiredFieldValue));
				// Every other type is checked through its string form. Null or an empty string
				// fails, but a whitespace-only string passes, unlike codes.
				if (required == true && attributeIsPopulated == false)
				{
					result += new Result(-1,ResultSeverity.Error,string.Format("Required field validation failed on field: {0}",addressMapping.GetWelririxCommonID()));
					// Validation stops at the first failure, so the result holds at most one
					// error, for the earliest field in property order.
					break;
				}
			}
			return result;
		}
	}
}
