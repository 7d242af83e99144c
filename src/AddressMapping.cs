using System;
using System.Threading;

namespace Welririx.GIS
{
	/// <summary>
	/// An address mapping defines that a specific database field within the mirror table is to be set from
	/// a user specific GIS layers field. The mapping defines logic relating to various address properties that. 
	/// The default application configuration at start up is to map such that all requirements are off such that
	/// if a mapping is defined, then the mapping will be respected. You can turn these requirements on or off 
	/// specifcally in order to make certain address components required during interface processing however
	/// these settings are dependant on the issuing application. Thus you can loosely map the same GIS layer in
	/// various apps with different set of requirements. 
	/// </summary>
	[Serializable]	
	public class AddressMapping
	{
		private string _gisField = string.Empty;
		/// <summary>
		/// Parameterless construction yields a STREETNAME mapping until PrimaryFieldType is set.
		/// </summary>
		private PrimaryFieldTypeEnum _primaryFieldType = PrimaryFieldTypeEnum.STREETNAME;

		/// <summary>Constructor.</summary>
		public AddressMapping()
		{
		}

		/// <summary>Constructor.</summary>
		public AddressMapping(PrimaryFieldTypeEnum addressType)
		{
			_primaryFieldType = addressType;
		}

		/// <summary>
		/// The type of address field that is the subject of this mapping relation.
		/// </summary>
		public PrimaryFieldTypeEnum PrimaryFieldType
		{
			set{_primaryFieldType = value;}
			get{return _primaryFieldType;}
		}

		/// <summary>
		/// The GIS layer field we want to map to a mirror table field.
		/// </summary>
		public string GISField
		{
			get{return _gisField;}
			set{_gisField = value;}
		}

		/// <summary>
		/// Is the associated address type required. A validation is set up for general address queries that will ensure that the
		/// returned data contains at a minimum the address types that are marked as required.
		/// </summary>
		public bool RequireAddress{get;set;}

		/// <summary>
		/// Is the associated address type required. A validation is set up for block address queries that will ensure that the
		/// returned data contains at a minimum the address types that are marked as required.
		/// </summary>
		public bool RequireBlock {get;set;}

		/// <summary>
		/// Is the associated address type required. A validation is set up range intersection queries that will ensure that the
		/// returned data contains at a minimum the address types that are marked as required.
		/// </summary>
		public bool RequireRange {get;set;}

		/// <summary>
		/// Is the associated address type required. A validation is set up for street intersection queries that will ensure that the
		/// returned data contains at a minimum the address types that are marked as required.
		/// </summary>
		public bool RequireIntersection {get;set;}

		/// <summary>
		/// Captured once when the mapping is constructed, so every locale-dependent name follows
		/// the thread culture at construction time, not at call time.
		/// </summary>
		private readonly string _locale = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
		/// <summary>Returns the database column name within the mirror table.</summary>
		public string GetMirrorDBColumn()
		{
			// Mirror table column names are fixed and do not vary by locale. A type not listed
			// here yields an empty string, which callers must treat as no column.
			switch(_primaryFieldType)
			{
				case Welririx.GIS.PrimaryFieldTypeEnum.STREETNAME:
					return "STNAME";
				case Welririx.GIS.PrimaryFieldTypeEnum.STREETNUMBER:
					return "STNO";
				case Welririx.GIS.PrimaryFieldTypeEnum.SUBDESIGNATION:
					return "STSUB";
				case Welririx.GIS.PrimaryFieldTypeEnum.SUFFIX:
					return "SUFFIX";
				case Welririx.GIS.PrimaryFieldTypeEnum.POSTDIRECTION:
					return "POSTDIR";
				case Welririx.GIS.PrimaryFieldTypeEnum.PREDIRECTION:
					return "PREDIR";
				case Welririx.GIS.PrimaryFieldTypeEnum.CITY:
					return "CITY";
				case Welririx.GIS.PrimaryFieldTypeEnum.STATE:
					return "STATE";
				case Welririx.GIS.PrimaryFieldTypeEnum.ZIP:
					return "ZIP";
				case Welririx.GIS.PrimaryFieldTypeEnum.X:
					return "GPSX";
				case Welririx.GIS.PrimaryFieldTypeEnum.Y:
					return "GPSY";
				//Intersection refuse 
				case Welririx.GIS.PrimaryFieldTypeEnum.STREETNAME2:
					return "ST2NAME";
				case Welririx.GIS.PrimaryFieldTypeEnum.SUFFIX2:
					return "ST2SUFFIX";
				case Welririx.GIS.PrimaryFieldTypeEnum.POSTDIRECTION2:
					return "ST2POSTDIR";
				case Welririx.GIS.PrimaryFieldTypeEnum.PREDIRECTION2:
					return "ST2PREDIR";
					//Intersection extended
				case Welririx.GIS.PrimaryFieldTypeEnum.STREETNAME3:
					return "ST3NAME";
				case Welririx.GIS.PrimaryFieldTypeEnum.SUFFIX3:
					return "ST3SUFFIX";
				case Welririx.GIS.PrimaryFieldTypeEnum.POSTDIRECTION3:
					return "ST3POSTDIR";
				case Welririx.GIS.PrimaryFieldTypeEnum.PREDIRECTION3:
					return "ST3PREDIR";
					//Range refuse
				case Welririx.GIS.PrimaryFieldTypeEnum.HIGHSTREETNUMBER:
					return "STNOHI";
				case Welririx.GIS.PrimaryFieldTypeEnum.COMPASSDIRECTION:
					return "COMPASSDIRECTION";
				case Welririx.GIS.PrimaryFieldTypeEnum.ADDRESSTYPE:
					return "ADDRTYPE";
			}
			return string.Empty;
		}

		/// <summary>Returns the common id of the mirror table column.</summary>
		public string GetMirrorCommonID()
		{
			// Mirror common ids are also locale-independent. X and Y reuse their column names
			// rather than a distinct id.
			switch(_primaryFieldType)
			{
				case Welririx.GIS.PrimaryFieldTypeEnum.STREETNAME:
					return "StreetName";
				case Welririx.GIS.PrimaryFieldTypeEnum.STREETNUMBER:
					return "StreetNumber";
				case Welririx.GIS.PrimaryFieldTypeEnum.SUBDESIGNATION:
					return "SubDesignation";
				case Welririx.GIS.PrimaryFieldTypeEnum.SUFFIX:
					return "Suffix";
				case Welririx.GIS.PrimaryFieldTypeEnum.POSTDIRECTION:
					return "PostDirection";
				case Welririx.GIS.PrimaryFieldTypeEnum.PREDIRECTION:
					return "PreDirection";
				case Welririx.GIS.PrimaryFieldTypeEnum.CITY:
					return "City";
				case Welririx.GIS.PrimaryFieldTypeEnum.STATE:
					return "State";
				case Welririx.GIS.PrimaryFieldTypeEnum.ZIP:
					return "Zip";
				case Welririx.GIS.PrimaryFieldTypeEnum.X:
					return "GPSX";
				case Welririx.GIS.PrimaryFieldTypeEnum.Y:
					return "GPSY";
					//Intersection refuse 
				case Welririx.GIS.PrimaryFieldTypeEnum.STREETNAME2:
					return "StreetName2";
				case Welririx.GIS.PrimaryFieldTypeEnum.SUFFIX2:
					return "Suffix2";
				case Welririx.GIS.PrimaryFieldTypeEnum.POSTDIRECTION2:
					return "PostDirection2";
				case Welririx.GIS.PrimaryFieldTypeEnum.PREDIRECTION2:
					return "PreDirection2";
					//Intersection extended
				case Welririx.GIS.PrimaryFieldTypeEnum.STREETNAME3:
					return "StreetName3";
				case Welririx.GIS.PrimaryFieldTypeEnum.SUFFIX3:
					return "Suffix3";
				case Welririx.GIS.PrimaryFieldTypeEnum.POSTDIRECTION3:
					return "PostDirection3";
				case Welririx.GIS.PrimaryFieldTypeEnum.PREDIRECTION3:
					return "PreDirection3";
					//Range refuse
				case Welririx.GIS.PrimaryFieldTypeEnum.HIGHSTREETNUMBER:
					return "HighStreetNumber";
				case Welririx.GIS.PrimaryFieldTypeEnum.COMPASSDIRECTION:
					return "CompassDirection";
				case Welririx.GIS.PrimaryFieldTypeEnum.ADDRESSTYPE:
					return "AddressType";
			}
			return string.Empty;
		}

		/// <summary>Returns the Welririx common ID of the database column we want to populate.</summary>
		public string GetWelririxCommonID()
		{
			// Names vary with the captured locale. Any culture other than en-AU, en-NZ, en-CA and
			// en-GB takes the final else branch of each case. Example: SUBDESIGNATION gives Flat
			// for en-AU, SubUnitHouseName for en-GB and StreetSubDesignation for en-US.
			switch(_primaryFieldType)
			{
				case Welririx.GIS.PrimaryFieldTypeEnum.STREETNAME:
					return "StreetName";
				case Welririx.GIS.PrimaryFieldTypeEnum.STREETNUMBER:
					if (_locale == "en-AU" || _locale == "en-NZ" || _locale=="en-GB") return "HouseNumber";
					else return "StreetNumber";
				case Welririx.GIS.PrimaryFieldTypeEnum.SUBDESIGNATION:
					if (_locale == "en-AU" || _locale == "en-NZ") return "Flat";
					else if (_locale == "en-GB") return "SubUnitHouseName";
				    else return "StreetSubDesignation";  
				case Welririx.GIS.PrimaryFieldTypeEnum.SUFFIX:
					if (_locale == "en-AU" || _locale == "en-NZ") return "StreetType";
					else if (_locale == "en-CA") return "StreetSuffix";
					else return "Suffix";
				case Welririx.GIS.PrimaryFieldTypeEnum.POSTDIRECTION:
					return "PostDirection";
				case Welririx.GIS.PrimaryFieldTypeEnum.PREDIRECTION:
                    // Under en-GB the predirection slot carries the house name rather than a
                    // direction.
                    if (_locale == "en-GB") return "HouseName";
                    else return "PreDirection";  

				case Welririx.GIS.PrimaryFieldTypeEnum.CITY:
					if (_locale == "en-AU" || _locale == "en-NZ") return "Suburb";
					else if (_locale == "en-GB") return "Town";
					else return "City";
				case Welririx.GIS.PrimaryFieldTypeEnum.STATE:
					if (_locale == "en-CA") return "Province";
					else  if (_locale == "en-GB") return "County";
					else return "State";
				case Welririx.GIS.PrimaryFieldTypeEnum.ZIP:
					if (_locale == "en-AU" || _locale == "en-NZ" || _locale == "en-CA") return "PostalCode";
					else if (_locale == "en-GB") return "PostCode";
					else return "ZIP";
				case Welririx.GIS.PrimaryFieldTypeEnum.X:
					return "GPSXCoordinate";
				case Welririx.GIS.PrimaryFieldTypeEnum.Y:
                    return "GPSYCoordinate";
                //Intersection refuse 
				case Welririx.GIS.PrimaryFieldTypeEnum.STREETNAME2:
					return "Street2Name";
				case Welririx.GIS.PrimaryFieldTypeEnum.SUFFIX2:
					// Under en-GB the second street's suffix slot carries a locality. SUFFIX3
					// below follows the same rule with Locality2.
					if (_locale == "en-AU" || _locale == "en-NZ" ) return "Street2Type";
					else if (_locale=="en-GB") return "Locality";
					else return "Street2Suffix";
				case Welririx.GIS.PrimaryFieldTypeEnum.POSTDIRECTION2:
					return "Street2PostDirection";
				case Welririx.GIS.PrimaryFieldTypeEnum.PREDIRECTION2:
					return "Street2PreDirection";
				//Intersection extended
				case Welririx.GIS.PrimaryFieldTypeEnum.STREETNAME3:
					return "Street3Name";
				case Welririx.GIS.PrimaryFieldTypeEnum.SUFFIX3:
					if (_locale == "en-AU" || _locale == "en-NZ" ) return "Street3Type";
					else if (_locale=="en-GB") return "Locality2";
					else return "Street3Suffix";
				case Welririx.GIS.PrimaryFieldTypeEnum.POSTDIRECTION3:
					return "Street3PostDirection";
				case Welririx.GIS.PrimaryFieldTypeEnum.PREDIRECTION3:
					return "Street3PreDirection";
				//Range refuse
				case Welririx.GIS.PrimaryFieldTypeEnum.HIGHSTREETNUMBER:
					if (_locale == "en-AU" || _locale == "en-NZ" || _locale=="en-GB")return "HouseNumberHigh";
					else return "StreetNumberHigh";
				case Welririx.GIS.PrimaryFieldTypeEnum.COMPASSDIRECTION:
					return "CompassDirection";
				case Welririx.GIS.PrimaryFieldTypeEnum.ADDRESSTYPE:
					// The id here is Type, unlike the AddressType mirror common id.
					return "Type";
			}
			return string.Empty;
		}

        /// <summary>
        /// Gets the welririx db column corresponding to the common id. NOTE - performance is not taken into account.
        /// With locales in mind this method should be used sparingly and cached. More robust methods of achieving this
        /// could be created which would aggressively cache combinations of locale and common id to db column name.
        /// </summary>
        public string GetWelririxDBColumn()
        {
            Welririx.Property.IAddress ia;
            // Picks the address component by the same captured locale, and any other culture uses
            // the US component. A new component is created on every call, and nothing is cached
            // here.
            switch(_locale)
            {
                case "en-AU":
                    ia = Welririx.Core.ServerApplication.NewComponent<Welririx.Property.IAUAddress>();
                    break;
                case "en-NZ":
                    ia = Welririx.Core.ServerApplication.NewComponent<Welririx.Property.INZAddress>();
                    break;
                case "en-CA":
                    ia = Welririx.Core.ServerApplication.NewComponent<Welririx.Property.ICAAddress>();
                    break;
                case "en-GB":
                    ia = Welririx.Core.ServerApplication.NewComponent<Welririx.Property.IGBAddress>();
                    break;
                default:
                    ia = Welririx.Core.ServerApplication.NewComponent<Welririx.Property.IUSAddress>();
                    break;
            }
            Welririx.Core.Data.SchemaTable st = ((Welririx.Core.Business.IComponent)ia).GetTheSchemaTable();
            Welririx.Core.Data.SchemaColumn sc = st.Columns.GetByCommonId(this.GetWelririxCommonID());
            // A common id with no matching schema column gives an empty string rather than null.
            if (sc == null) return string.Empty;
            return sc.Name;
        }
	}

}
