/*
 * Carries one layer's settings as plain get/set properties over private fields, with no checks or
 * defaults, so each value stays null, zero or false until a caller sets it. The class is marked
 * serializable, and XML serialization writes its two collections as repeated Item elements.
 */
using System;
using System.Xml.Serialization;

namespace Welririx.GIS
{
	[Serializable()]
	public class LayerArgs:IDisposable
	{

		private WelririxGeometryType _geomtype;
		/// <summary>
		/// 图层图形对象类型
		/// </summary>
		public WelririxGeometryType Geomtype
		{
			get
			{
				return _geomtype;
			}
			set
			{
				_geomtype=value;
			}
		}

		private QAQCDataSetType _datasettype;
		public QAQCDataSetType Datasettype
		{
			get
			{
				return _datasettype;
			}
			set
			{
				_datasettype=value;
			}
		}

		private int _iWelririxObjtype;
		public int WelririxObjtype
		{
			get
			{
				return _iWelririxObjtype;
			}
			set
			{
				_iWelririxObjtype=value;
			}
		}

		private UnittypeCollection _sUnittypes;
		/// <summary>
		/// 地物元素类型集(leixing1,lexing2)
		/// </summary>
		[XmlArrayItem("Item")]
		public UnittypeCollection Unittypes
		{
			get
			{
				return _sUnittypes;
			}
			set
			{
				_sUnittypes=value;
			}
		}

		private string _sTableName;
		public string WelririxTableName
		{
			get
			{
				return _sTableName;
			}
			set
			{
				_sTableName=value;
			}
		}

		private string _featureclass;
		public string FeatureClass
		{
			get
			{
				return _featureclass;
			}
			set
			{
				_featureclass=value;
			}
		}

		private FieldMappingCollection _Mappings;
		[XmlArrayItem("Item")]
		public FieldMappingCollection Mappings
		{
			get
			{
				return _Mappings;
			}
			set
			{
				_Mappings=value;
			}
		}




		private string _sCatalogName;
		public string CatalogName
		{
			get
			{
				return _sCatalogName;
			}
			set
			{
				_sCatalogName=value;
			}
		}
		/// <summary>
		/// Nothing in this class sets or clears the flag, so its meaning and its reset are left
		/// entirely to callers.
		/// </summary>
		private bool _IsLayerBusy;
		public bool IsLayerBusy
		{
			get
			{
				return _IsLayerBusy;
			}
			set
			{
				_IsLayerBusy=value;
			}
		}
		/// <summary>
		/// Empty body: disposing releases nothing and leaves every property as it was, so an
		/// instance can sit in a using block without side effects.
		/// </summary>
		public void Dispose()
		{}
	}
}
