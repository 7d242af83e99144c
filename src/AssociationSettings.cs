using System;
using System.IO;
using System.Web;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Welririx.Core;

namespace Welririx.GIS
{
	/// <summary>
	/// AssociationSetting class is used serialize and deserialize GIS associated settings.
	/// </summary>
	[Serializable]
	public class AssociationSetting : ISerializable
	{
		private int m_iAssetType;
		private string m_sFeatureClassName = "";
		private string m_sUOM = "";
		private bool m_bUseOffsetSettings;
		private bool m_bUseAscendingMValue = true;
		private bool m_bRightOffsetPositive = true;
		/// <summary>
		/// Created by Init in the constructor. The property has no setter, so the XML serializer
		/// fills this existing collection when it reads.
		/// </summary>
		private AssociationSettingCollection _assocSettings;

		#region Public Properties

		/// <summary>
		/// Get / set asset type value.
		/// </summary>
		public int AssetType
		{
			get { return m_iAssetType; }
			set { m_iAssetType = value; }
		}

		/// <summary>
		/// Get / set feature class name for road, bridge and others.
		/// </summary>
		public string FeatureClassName
		{
			get { return m_sFeatureClassName; }
			set { m_sFeatureClassName = value; }
		}

		/// <summary>
		/// Get / set canlong unit of measure.
		/// </summary>
		public string UOM
		{
			get { return m_sUOM; }
			set { m_sUOM = value; }
		}

		/// <summary>
		/// Get / set use offset settings.
		/// </summary>
		public bool UseOffsetSettings
		{
			get { return m_bUseOffsetSettings; }
			set { m_bUseOffsetSettings = value; }
		}

		/// <summary>
		/// Get / set use ascending M value.
		/// </summary>
		public bool UseAscendingMValue
		{
			get { return m_bUseAscendingMValue; }
			set { m_bUseAscendingMValue = value; }
		}

		/// <summary>
		/// Get / set right offset position.
		/// </summary>
		public bool RightOffsetPositive
		{
			get { return m_bRightOffsetPositive; }
			set { m_bRightOffsetPositive = value; }
		}

		/// <summary>
		/// Get association setting value.
		/// </summary>
		[XmlArrayItem("Item")]
		public AssociationSettingCollection AssociationSettings
		{
			// XmlSerializer reads a get-only collection by adding items to the instance returned
			// here, so this must not be null before deserializing.
			get { return _assocSettings; }
		}

		/// <summary>
		/// Get the config file folder path for serialization.
		/// </summary>
		public string ConfigFilePath
		{
			// Resolves against the current web request. HttpContext.Current is null outside a
			// request, so this throws there. Being get-only, it is not written by XmlSerializer.
			get { return HttpContext.Current.Server.MapPath("~/config/GIS/"); }
		}

		/// <summary>
		/// Get the config file full path for serialization.
		/// </summary>
		public string AssociationSettingsConfigFile
		{
			get { return ConfigFilePath + "associationsettings.xml"; }
		}

		#endregion

		#region Constructor
		/// <summary>
		/// Public Construcotr
		/// </summary>
		public AssociationSetting()
		{
			// Must run before any XML read, because the serializer adds items to this collection
			// rather than replacing it.
			Init();
		}

		/// <summary>
		/// Initilaze AssociationSettings collection
		/// </summary>
		public void Init()
		{
			// Replaces the collection, so calling it again discards all entries.
			_assocSettings = new AssociationSettingCollection();
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Loads AssociationSettings values from serialized xml file based on assettype.
		/// </summary>
		public Result Load()
		{
			Result result = Result.Success;

			try
			{
				// When the file is missing, the current instance is written first so the read
				// below has something to parse. The Result of Save is not checked; a failed write
				// surfaces as the read's exception.
				if (File.Exists(AssociationSettingsConfigFile) == false)
					Save();

				// The file is read before Clear, so a file that cannot be read leaves the current
				// entries untouched.
				AssociationSetting assSettings = SerializationUtility.Deserialize<AssociationSetting>(AssociationSettingsConfigFile);
				AssociationSettings.Clear();
				// Only the nested entries are copied. The file's top-level AssetType, UOM and
				// flags are not applied to this instance.
				foreach (AssociationSetting item in assSettings.AssociationSettings)
				{
					AssociationSettings.Add(item);
				}
			}
			catch (Exception ex)
			{
				// Errors are returned, not thrown. Save uses the same code 1019, so the two can
				// only be told apart by message.
				result = new Result(1019, ResultSeverity.Critical, "Exception in Load AssociationSettingsConfigFile", ex);
			}

			return result;
		}

		/// <summary>
		/// Serializes assoc settings object to xml string.
		/// </summary>
		/// <returns>Xml string.</returns>
		public string StoreToString()
		{
			XmlSerializer serializer = new XmlSerializer(typeof(AssociationSetting));
			StringWriter textWriter = new StringWriter();
			// XmlSerializer ignores GetObjectData and works from the public read/write properties
			// plus the get-only collection.
			serializer.Serialize(textWriter, this);

			return textWriter.ToString();
		}

		/// <summary>
		/// Saves AssociationSettings values into serialized xml file based on assettype. If file doesn't exist it will create
		/// a new one.

		/// </summary>
		public Result Save()
		{
			Result result = Result.Success;

			try
			{
				SerializationUtility.Serialize<AssociationSetting>(this, AssociationSettingsConfigFile);
			}
			catch (Exception ex)
			{
				result = new Result(1019, ResultSeverity.Critical, "Exception in AssociationSettingsConfigFile", ex);
			}

			return result;
		}

		/// <summary>
		/// Add setting to AssociationSettings collection.
		/// </summary>
		/// <param name="setting">AssociationSetting value.</param>
		public void AddAssociationSettings(AssociationSetting setting)
		{
			AssociationSettings.Add(setting);
		}

		/// <summary>
		/// Clears AssociationSettings collection.
		/// </summary>
		public void ClearAssociationSettings()
		{
			AssociationSettings.Clear();
		}

		/// <summary>
		/// Get AssociationSettings collection count.
		/// </summary>
		public int GetAssociationSettingsCount()
		{
			return AssociationSettings.Count;
		}

		/// <summary>
		/// Get AssociationSetting value from the collection.
		/// </summary>
		/// <param name="idx">Index value.</param>
		/// <returns>AassociationSetting value.</returns>
		public AssociationSetting GetAssociationSetting(int idx)
		{
			if (idx >= 0 && idx < AssociationSettings.Count)
			{
				return AssociationSettings[idx];
			}

			// An out-of-range index returns null rather than throwing.
			return null;
		}

		#endregion

		#region Deserialize/serialize
		/// <summary>
		/// Deserialization constructor.
		/// </summary>
		public AssociationSetting(SerializationInfo info, StreamingContext ctxt)
		{
			AssetType = (int)info.GetValue("AssetType", typeof(int));
			FeatureClassName = (string)info.GetValue("FeatureClassName", typeof(string));
			UOM = (string)info.GetValue("UOM", typeof(string));
			UseOffsetSettings = (bool)info.GetValue("UseOffsetSettings", typeof(bool));
			UseAscendingMValue = (bool)info.GetValue("UseAscendingMValue", typeof(bool));
			RightOffsetPositive = (bool)info.GetValue("RightOffsetPositive", typeof(bool));

			// The key is AssocSettings, not the property name, and must match the key written in
			// GetObjectData. A missing key makes GetValue throw.
			_assocSettings = (AssociationSettingCollection)info.GetValue("AssocSettings", typeof(AssociationSettingCollection));
		}

		/// <summary>
		/// Writes the settings to the serialization info.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("AssetType", AssetType);
			info.AddValue("FeatureClassName", FeatureClassName);
			info.AddValue("UOM", UOM);
			info.AddValue("UseOffsetSettings", UseOffsetSettings);
			info.AddValue("UseAscendingMValue", UseAscendingMValue);
			info.AddValue("RightOffsetPositive", RightOffsetPositive);
			info.AddValue("AssocSettings", AssociationSettings);
		}
		#endregion
	}
}
