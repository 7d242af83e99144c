/*
 * Holds one GIS record, a layer name plus a collection of GIS fields, and writes those field
 * values onto a platform component. UpdateComponent makes three passes over the fields: first onto
 * agency components built per agency moniker, then onto the component itself, then onto an asset
 * component that shares its primary key. Each field's name is mapped to a column, foreign-key
 * references are resolved to primary keys, and values are converted to the property's type by
 * UpdateComponentProperty. The agency component list is built once and cached on the record, so
 * later calls reuse it. Errors accumulate in a Result rather than being thrown.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Data;
using Welririx.Core.Business;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Property;

namespace Welririx.GIS
{
	/// <summary>
	/// A single data record of GISFields.
	/// </summary>
	[Serializable]
	public class GISRecord
	{
		private int _iComptype;

		private string _sLayerName;

		/// <summary>
		/// Created by the constructor so that loops over the fields work on a new record; the
		/// setter can replace it.
		/// </summary>
		private GISFieldCollection _oFieldCol;

		private DataInconsistencyType _dataType;

		private SyncDirectionType _syncDirectionType;

		private string _sResult;

		private int _num;

		/// <summary>
		/// Cache of agency components for this record, filled by LoadAgencyComponents only while it
		/// is empty and saved together by UpdateAgencyComponents after pass 0.
		/// </summary>
		private readonly List<IComponent> AgencyComponents = new List<IComponent>();
		
		public int Comptype
		{
			get
			{
				return _iComptype;
			}
			set
			{
				_iComptype = value;
			}
		}
		
		public string LayerName
		{
			get
			{
				return _sLayerName; 
			}
			set
			{
				_sLayerName = value;
			}
		}
		/// <summary>
		/// Each field is serialized as an XML element named Item inside the FieldCol array.
		/// </summary>
		[XmlArrayItem("Item")]
		public GISFieldCollection FieldCol
		{
			get
			{
				return _oFieldCol;
			}
			set
			{
				_oFieldCol = value;
			}
		}
		
		public DataInconsistencyType DataInconsistencyType
		{
			get
			{
				return _dataType;
			}
			set
			{
				_dataType = value;
			}
		}
		
		/// <summary>
		/// Record-level direction; UpdateComponent ignores it and checks each field's own
		/// SyncDirection instead.
		/// </summary>
		public SyncDirectionType SyncDirectionType
		{
			get
			{
				return _syncDirectionType;
			}
			set
			{
				_syncDirectionType = value;
			}
		}
		
		public string Result
		{
			get
			{
				return _sResult;
			}
			set
			{
				_sResult = value;
			}
		}

		public int Num
		{
			get
			{
				return _num;
			}
			set
			{
				_num = value;
			}
		}

		/// <summary>
		/// Set GISRecord properties to initially empty value.
		/// </summary>
		public GISRecord()
		{
			// Only the field collection is created here; the other fields keep their defaults
			// until they are set.
			_oFieldCol = new GISFieldCollection();
		}

		/// <summary>
		/// Pushes every ApplyAndSync field onto oComp and its related components, saves whatever
		/// changed, and then reloads oComp. If a step fails, the loop stops at that field and the
		/// error is returned in the Result. The returned Result accumulates messages from every
		/// pass, except when an exception occurs.
		/// </summary>
		public Result UpdateComponent(IComponent oComp)
		{
			Result result = Welririx.Core.Result.Success;
			string location = "GISRecord.UpdateComponent";

			try
			{
				IComponent addButDoNotSaveComponent = null;

				// Three parts:
				// Agency objects
				// Normal SetDataValue type fields
				// Properties

                for (int pass = 0; pass < 3; pass++)
                {
                    IComponent tempUpdater = null;

                    // Pass 2 writes to an Asset component loaded with oComp's key, but not for
                    // parcels, property information or addresses. If that load fails, the
                    // component is set to null, so pass 2 updates nothing.
                    if (pass == 2)
                    {
                        if ((oComp is IParcel == false) && (oComp is IPropertyInformation == false) && (oComp is IAddress == false))
                        {
                            addButDoNotSaveComponent = ServerApplication.NewComponent("Welririx.AssetManagement.Asset", oComp.UserInfo);
                            addButDoNotSaveComponent.PrimaryKey = oComp.PrimaryKey;

                            if (!addButDoNotSaveComponent.LoadByKey().IsSuccess)
                            {
                                addButDoNotSaveComponent = null;
                            }
                        }
                    }

                    foreach (GISField field in this._oFieldCol)
                    {
                        if (field.SyncDirection == SyncDirectionType.ApplyAndSync)
                        {
                            switch (pass)
                            {
                                case 0:
                                    // Fields with no agency moniker are skipped in pass 0.
                                    // GetAgencyComponent builds the agency cache on first use and
                                    // adds any load errors to result through the ref parameter.
                                    tempUpdater = (field.AgencyMoniker != string.Empty ? GetAgencyComponent(oComp, field.AgencyMoniker, ref result) : null);
                                    break;
                                case 1:
                                    tempUpdater = oComp;
                                    break;
                                case 2:
                                    tempUpdater = addButDoNotSaveComponent;
                                    break;
                            }

                            // An unloaded target is skipped silently rather than reported as an
                            // error.
                            if (tempUpdater != null && tempUpdater.IsLoaded)
                            {
                                // Split fieldName into the Welririx column name and the foreign key column name by dot.
                                string columnName = field.Name;
                                string foreignKeyColumnName = "";
                                // E.g. OWNER.FIRSTNAME, where OWNER is the Welririx column name and FIRSTNAME is Welririx Moniker's Column Name. Legacy is supported   
                                if (field.Name.Contains("."))
                                {
                                    // Only the first two tokens are used. For example,
                                    // OWNER.FIRSTNAME gives column OWNER and foreign-key column
                                    // FIRSTNAME.
                                    string[] tokens = field.Name.Split('.');
                                    columnName = tokens[0];
                                    foreignKeyColumnName = tokens[1];
                                }
                                string fieldName = GetCultureSpecificColumnName(tempUpdater, columnName);
                                if (tempUpdater.UnderlyingDataStore.ColumnExists(fieldName))
                                {
                                    // Get tablename
                                    SchemaTable table = tempUpdater.GetTheSchemaTable();
                                    object oldValue = tempUpdater.GetDataValue(fieldName);
                                    string sOldValue = oldValue.ToString();
									// Only the old value is trimmed. Stored "ABC " against
									// incoming "ABC" counts as unchanged, but incoming "ABC "
									// against stored "ABC" counts as a change.
									sOldValue = sOldValue.Trim();
                                    string sNewValue = Convert.ToString(field.Value);
                                    // restore normal field name.
                                    field.Name = columnName;
                                    // Foreign Key column should be updated with the right business key.
                                    if (foreignKeyColumnName != "" && !StringExtensions.IsNullOrWhitespace(sNewValue))
                                    {
                                        SchemaColumn schemaColumn = table.Columns.GetByName(columnName);
                                        if (schemaColumn != null)
                                        {
                                            // The foreign-key component type comes from the
                                            // column's FKey schema entry, prefixed with the
                                            // namespace root.
                                            IComponent foreignKeyComponent = ServerApplication.NewComponent("Welririx." + schemaColumn.FKey, (IComponent)null, oComp.UserInfo);
                                            SchemaTable foreignKeyTable = foreignKeyComponent.GetTheSchemaTable();
                                            SchemaColumnCollection foreignKeyColumnCollection = foreignKeyTable.Columns;
                                            DBOperativeCollection updateOperativeCollection = new DBOperativeCollection();
                                            SchemaColumn foreignKeyColumn = foreignKeyColumnCollection.GetByName(foreignKeyColumnName);
                                            if (foreignKeyColumn != null)
                                            {
                                                string idName = string.Format("{0}.{1}", foreignKeyTable.CommonID, foreignKeyColumn.CommonID);
                                                // Filters the foreign table on the given column
                                                // being equal to the incoming value, so a business
                                                // value such as a name can be looked up.
                                                updateOperativeCollection.Add(new IDOperativeByCommonID(foreignKeyComponent.TablesProductFamily, idName, ComparisonOperator.Equal, field.Value));
                                                // Search to get the primary id.
                                                Result loadResult = foreignKeyComponent.Load(null, updateOperativeCollection, null, false);

                                                if (loadResult.IsSuccess && !loadResult.IsNoDataFound)
                                                {
                                                    // On a match the incoming value is replaced by the
                                                    // row's first primary-key column, so the column is
                                                    // later set to the key rather than the business
                                                    // value.
                                                    field.Value = foreignKeyComponent.GetDataValue(foreignKeyTable.PrimaryKeyColl[0].ToString()).ToString();
                                                    sNewValue = field.Value.ToString();
                                                }
                                                else
                                                {
                                                    result += loadResult + new Result(-1, ResultSeverity.Error, string.Format("'{0}' is not a valid {1}.", field.Value, foreignKeyComponent.PrettyName));
                                                    // The field is blanked, and because result now
                                                    // fails, nothing is written for this field.
                                                    field.Value = "";
                                                }
                                            }
                                            else
                                            {
                                                result += new Result(-1, ResultSeverity.Error, string.Format("'{0}' was not found in {1}.", foreignKeyColumnName, foreignKeyTable.Name));
                                                field.Value = "";
                                            }
                                        }
                                    }

                                    // A write happens only while no earlier step has failed and
                                    // the compared strings differ.
                                    if (result.IsSuccess && sOldValue != sNewValue)
                                    {
                                        if (table.Columns.GetByName(fieldName) != null
                                            && !String.IsNullOrEmpty(table.Columns.GetByName(fieldName).CommonID))
                                        {
                                            // The typed property is set first, and the raw data
                                            // value is set only if that succeeded. Both use the
                                            // converted or resolved field.Value.
                                            result += UpdateComponentProperty(field, tempUpdater, table);

                                            if (result.IsSuccess)
                                            {
                                                tempUpdater.SetDataValue(fieldName, field.Value);
                                            }
                                        }
                                        else
                                        {
                                            result += new Result(-1, ResultSeverity.Error, String.Format("Could not locate a corresponding property on Welririx's object. Tablename='{0}'/tablemoniker='{1}'/columnname='{2}'.",
                                                table.Name,
                                                table.Moniker,
                                                fieldName));

                                            // Leaves the field loop, so later fields in this pass
                                            // are not applied. The check after the loop then skips
                                            // saving.
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // Stops processing fields at the first failure, whichever pass it happens
                        // in.
                        if (!result.IsSuccess) break;
                    }

                    if (result.IsSuccess)
                    {
                        if (pass == 0)
                        {
                            // Save Agency components after setting values.
                            result += this.UpdateAgencyComponents(((oComp.BatchFlags & ComponentBatchFlags.BypassWorkflow) == ComponentBatchFlags.BypassWorkflow));
                        }
                        else if (tempUpdater != null && tempUpdater.IsDirty())
                        {
                            // tempUpdater is whatever the last ApplyAndSync field set. If no field
                            // applies, it stays null and no save happens.
                            tempUpdater.BatchFlags |= oComp.BatchFlags;
                            result += tempUpdater.Update();
                        }
                    }
                }

                // Reloads oComp so the caller sees what was persisted, including changes saved
                // through other components.
                result += oComp.LoadByKey();
			}
			catch (Exception exc)
			{
				// Replaces any accumulated result with a single error that carries the location
				// and the exception message.
				result = new Result(1023, ResultSeverity.Error, "Exception in " + location + ". " + exc.Message);
			}
			
			return result;
		}

		/// <summary>
		/// Converts field.Value to fit the property behind the column's CommonID and sets it on
		/// tempUpdater. It handles three cases: component references, enums, and plain scalar
		/// columns, where only integer, DateTime and Char field types are set.
		/// </summary>
		private Result UpdateComponentProperty(GISField field, IComponent tempUpdater, SchemaTable table)
		{
			Result result = Welririx.Core.Result.Success;

			string fieldName = GetCultureSpecificColumnName(tempUpdater, field.Name);

			object tempPropValue = tempUpdater.GetProperty(table.Columns.GetByName(fieldName).CommonID);

			if (tempPropValue is IComponent)
			{
				IComponent comp = tempPropValue as IComponent;

				if (field.Type == GISFieldType.UInt32 || field.Type == GISFieldType.UInt64 ||
					field.Type == GISFieldType.Int32 || field.Type == GISFieldType.Int64)
				{

                    // For integer field types, the value 1 means no reference, so the referenced
                    // component is cleared. For example, 1 clears it, and 42 loads the record with
                    // key 42.
                    if (field.Value != null && Converter.CastToInt(field.Value) == 1)
                    {
                        result += comp.Clear();
                    }
                    else if (field.Value != null)
				    {
				        comp.PrimaryKey = Converter.CastToInt(field.Value);
				        result += comp.Load();
			
				        if (!comp.IsLoaded)
				        {
				            result += new Result(-1, ResultSeverity.Error, "'" + field.Value.ToString() + "' is not a valid " + comp.PrettyName + ".");
				        }
				    }
					else
					{
                        result += new Result(-1, ResultSeverity.Error, String.Format("Value {0} is not a valid value for {1}. Northwind Civic foriegn key references must use 1 for null or default values.", field.Value, fieldName));
					}
				}
				else
				{
					if (!string.IsNullOrEmpty(Convert.ToString(field.Value)))
					{
                        // With an integer key, the string is assigned to the property of the first
                        // ID column and the key is reset to 0 before loading. Otherwise the string
                        // itself becomes the key.
                        if (comp.PrimaryKey is int)
                        {
                            SchemaTable foreignTable = comp.GetTheSchemaTable();
                            SchemaColumn foreignColumn = foreignTable.Columns.GetByName(comp.IDColumns[0].Column);
                            result += comp.SetProperty(foreignColumn.CommonID, field.Value.ToString());
                            comp.PrimaryKey = 0;
                        }
                        else
                        {
                            comp.PrimaryKey = field.Value.ToString();
                        }
				       
						result += comp.Load();

						if (!comp.IsLoaded)
						{
							result += new Result(-1, ResultSeverity.Error, "'" + field.Value.ToString() + "' is not a valid " + comp.PrettyName + ".");
						}
					}
					else
					{
						// An empty or null non-integer value clears the reference.
						result += comp.Clear();
					}
				}

				if (result.IsSuccess)
				{
				    // The modified reference object is assigned back to the owner only if its load
				    // or clear succeeded.
				    result += tempUpdater.SetProperty(table.Columns.GetByName(fieldName).CommonID, tempPropValue);
				}
			}
			else if (tempPropValue.GetType().IsEnum)
			{
				if (field.Type == GISFieldType.UInt32 || field.Type == GISFieldType.UInt64)
				{
					// Unsigned field types give the enum's numeric value directly.
					result += tempUpdater.SetProperty(table.Columns.GetByName(fieldName).CommonID, Enum.ToObject(tempPropValue.GetType(), Converter.CastToInt(field.Value)));
				}
				else
				{
					// PadRight(1) ensures at least one character, so an empty value becomes a
					// space. The uppercased first character's code becomes the enum's underlying
					// value; for example, "y" becomes 'Y'.
					result += tempUpdater.SetProperty(table.Columns.GetByName(fieldName).CommonID, Enum.ToObject(tempPropValue.GetType(), Convert.ToString(field.Value).ToUpper().PadRight(1).ToCharArray()[0]));
				}
			}
			else
			{
				// Field types not listed in this switch set no property here, though the caller
				// still sets the raw data value afterwards.
				SchemaColumn schemaColumn = table.Columns.GetByName(fieldName);

				switch (field.Type)
				{
					case GISFieldType.UInt32:
					case GISFieldType.UInt64:
					case GISFieldType.Int32:
					case GISFieldType.Int64:
						// The value is converted to the column's DbType, and unconvertible values
						// are passed through unchanged.
						result += tempUpdater.SetProperty(schemaColumn.CommonID, ConvertToColumnType(field.Value, schemaColumn.DbType));
						break;
					case GISFieldType.DateTime:
						// Null or empty dates are stored as the platform's default date rather
						// than as null.
						if (field.Value == null || Utilities.IsEmptyValue(field.Value))
							result += tempUpdater.SetProperty(schemaColumn.CommonID, NullDefault.DateTimeDefault);
						else
							result += tempUpdater.SetProperty(schemaColumn.CommonID, Convert.ToDateTime(field.Value));
						break;
					case GISFieldType.Char:
						// Some agencies are specifying zero---represented as a space---as a column value.  Because the GIS client-side
						// software must manipulate fields as string objects, there is no representation for a zero value (here) since there
						// is no way to represent a single character in C#.  MOGIS will always interpret a space as a zero for integer
						// values.  So, when sending a character field, if the value is set to an empty string we will replace it with
						// a space.  This will avoid a BIND_KEY_VALUE error.
						string charStringValue = Convert.ToString(field.Value);

						if (charStringValue.Length == 0)
						{
							charStringValue = " ";
						}

						result += tempUpdater.SetProperty(schemaColumn.CommonID, charStringValue);
						break;
				}
			}

			return result;
		}

		/// <summary>
		/// For address components, a field name is replaced by its configured database column when
		/// the address map has an entry for it. In every other case the name is returned unchanged.
		/// The address map is loaded on every call.
		/// </summary>
		private string GetCultureSpecificColumnName(IComponent parentObject, string fieldname)
		{
			if (parentObject is IAddress)
			{
				AddressMap configAddressMap = AddressMapService.LoadAddressMap();
				AddressMapping addMapping = configAddressMap.GetAddressMapping(fieldname);

				if (addMapping != null)
				{
					return addMapping.GetWelririxDBColumn();
				}
			}

			return fieldname;
		}

		// Agencycomponent uses getter.
		private IComponent GetAgencyComponent(IComponent oComp, string sAgencyMoniker, ref Result result)
		{
			// Returns the first cached component whose moniker matches exactly, or null if none
			// matches.
			IComponent agencyComponent = null;
			result += LoadAgencyComponents(oComp);

			//See if the right agencyComponent has been found
			foreach (IComponent aComp in this.AgencyComponents)
			{
				if (aComp.MonikerName == sAgencyMoniker)
				{
					agencyComponent = aComp;
					break;
				}
			}

			return agencyComponent;
		}

		/// <summary>
		/// Saves each cached agency component. Its batch flags are set temporarily for this save
		/// and always restored in the finally block, even when Update throws.
		/// </summary>
		private Result UpdateAgencyComponents(bool skipWorkflow)
		{
			Result result = Welririx.Core.Result.Success;

			foreach (IComponent comp in this.AgencyComponents)
			{
				var batchFlags = comp.BatchFlags;
				try
				{
					if (skipWorkflow)
						comp.BatchFlags |= ComponentBatchFlags.BypassWorkflow;

					result += comp.Update();
				}
				catch (Exception e)
				{
					throw e;
				}
				finally
				{
					comp.BatchFlags = batchFlags;
				}
			}

			return result;
		}

		/// <summary>
		/// Builds the agency component cache from the distinct agency monikers in the field
		/// collection. Components that are not already loaded are linked to the parent and added.
		/// </summary>
		private Result LoadAgencyComponents(IComponent oComp)
		{
			Result result = Welririx.Core.Result.Success;

			List<string> agencyMonikers = new List<string>();

			IComponent addComp;
			// The country-specific address types are swapped for the generic Address component
			// loaded with the same key, and agency components are created against that component.
			if (oComp.MonikerName == "Welririx.Property.USAddress"
			|| oComp.MonikerName == "Welririx.Property.CAAddress"
		    || oComp.MonikerName == "Welririx.Property.GBAddress"
            || oComp.MonikerName == "Welririx.Property.NZAddress"
            || oComp.MonikerName == "Welririx.Property.AUAddress")
			{
				addComp = ServerApplication.NewComponent("Welririx.Property.Address", oComp.UserInfo);
				addComp.PrimaryKey = oComp.PrimaryKey;
				result += addComp.LoadByKey();
			}
			else
				addComp = oComp;


			// The cache is built only while it is empty. If every agency load failed, it stays
			// empty and is rebuilt on the next call.
			if (this.AgencyComponents.Count == 0)
			{
				IEnhancedComponent agencyComponent;

				// MOGIS field columns can specify an agency element, such as ST_SPLIT_ADD_LINE.  Here we find all
				// agency elements specified in the field columns so we can create the necessary agency components
				// with which to update the agency properties.
				foreach (GISField field in this._oFieldCol)
				{
					if (field.AgencyMoniker != string.Empty && !agencyMonikers.Contains(field.AgencyMoniker))
					{
						agencyComponent = null;

						// Client-side extensions must use LoadPersonalizedComponent() since the object does not inherit from the existing
						// agency component supplied with the product.
						result += ServerApplication.LoadPersonalizedComponent(field.AgencyMoniker, addComp, out agencyComponent);

						if (result.IsSuccess)
						{
							if (!agencyComponent.IsLoaded)
							{
								// A new agency component is linked by copying the parent's
								// ParentProperty value into its ChildProperty before it is added.
								result += agencyComponent.SetProperty(agencyComponent.ChildProperty, addComp.GetProperty(agencyComponent.ParentProperty));
								result += agencyComponent.Add();
							}
						}
						else
						{
						    result += new Result(-1, ResultSeverity.Error, "Could not find or add defined agency object: " + field.AgencyMoniker);
						}

						if (agencyComponent != null)
							AgencyComponents.Add(agencyComponent);
						// The moniker is recorded even when loading failed, so each moniker is
						// tried only once per build.
						agencyMonikers.Add(field.AgencyMoniker);
					}
				}
			}

			return result;
		}

		/// <summary>
		/// return field object with specific field name.
		/// </summary>
		public GISField FindField(string fieldname)
		{
			// Exact, case-sensitive match returning the first hit, or null. UpdateComponent
			// rewrites dotted names to their first token, so lookups by the dotted name fail after
			// an update.
			foreach (GISField field in _oFieldCol)
			{
				if (field.Name == fieldname)
				{
					return field;
				}
			}
			return null;
		}

		// Convert object "value" to a specific DB Type returned. on failure, return the initial value
		private object ConvertToColumnType(object value, DbType dbType)
        {
			// Returns the value converted for the given DbType. Any conversion error, or a DbType
			// not listed, returns the original object; for example, "12" as Int32 gives 12, while
			// "abc" as Int32 gives "abc" back.
			try
			{
                 switch (dbType)
                {
                        case DbType.AnsiString: return Convert.ChangeType(value, typeof(string));
                        case DbType.AnsiStringFixedLength: return Convert.ChangeType(value, typeof(string));
                        case DbType.Binary: return Convert.ChangeType(value, typeof(byte[]));
                        case DbType.Boolean: return Convert.ChangeType(value, typeof(bool));
                        case DbType.Byte: return Convert.ChangeType(value, typeof(byte));
                        case DbType.Currency: return Convert.ChangeType(value, typeof(decimal));
                        case DbType.Date: return Convert.ChangeType(value, typeof(DateTime));
                        case DbType.DateTime: return Convert.ChangeType(value, typeof(DateTime));
                        case DbType.Decimal: return Convert.ChangeType(value, typeof(decimal));
                        // Double and Single are parsed from the value's string form instead of
                        // using ChangeType.
                        case DbType.Double: return Convert.ToDouble(value.ToString());
                        case DbType.Guid: return Convert.ChangeType(value, typeof(Guid));
                        case DbType.Int16: return Convert.ChangeType(value, typeof(Int16));
                        case DbType.Int32: return Convert.ChangeType(value, typeof(Int32));
                        case DbType.Int64: return Convert.ChangeType(value, typeof(Int64));
                        case DbType.Object: return value; //no change
                        case DbType.SByte: return Convert.ChangeType(value, typeof(sbyte));
                        case DbType.Single: return Convert.ToSingle(value.ToString());
                        case DbType.String: return Convert.ChangeType(value, typeof(string));
                        case DbType.StringFixedLength: return Convert.ChangeType(value, typeof(string));
                        case DbType.Time: return Convert.ChangeType(value, typeof(DateTime));
                        case DbType.UInt32: return Convert.ChangeType(value, typeof(UInt32));
                        case DbType.UInt64: return Convert.ChangeType(value, typeof(UInt64));
                        case DbType.VarNumeric: return Convert.ChangeType(value, typeof(decimal));
                }
			}
            catch (Exception)
			{
			}
			return value;
		}

        /// <summary>
        /// Maps UNITID and COMPKEY to the parcel or property key column names, depending on the
        /// component type. Parcel is tested first, and every other name or component type passes
        /// through unchanged.
        /// </summary>
        private string GetPhysicalFieldName(IComponent comp, string fieldName)
        {
            // Parcel
            if (comp is IParcel)
            {
                switch (fieldName)
                {
                    case "UNITID":
                        return "PRCLID";
                    case "COMPKEY":
                        return "PRCLKEY";
                    default:
                        return fieldName;
                }
            }

            // Property
            if (comp is IPropertyInformation)
            {
                switch (fieldName)
                {
                    case "UNITID":
                        return "PROPID";
                    case "COMPKEY":
                        return "PROPKEY";
                    default:
                        return fieldName;
                }
            }

            return fieldName;
        }

	}
}
