/*
 * Holds one field's descriptive settings (tag, name, numeric type, length, agency flag, table
 * owner, table alias and object moniker) as plain get/set properties, and takes part in runtime
 * serialization through ISerializable. GetObjectData and the serialization constructor must use
 * the same eight key names, so a key renamed on one side only makes deserialization of saved data
 * fail.
 */
using System;
using System.Runtime.Serialization;

namespace Welririx.GIS
{
	[Serializable()]
	public class FieldMapping : ISerializable
	{
		private ushort m_uType;
		private int m_iLength;
		private string m_sTag = "";
		private string m_sName = "";
		private bool m_IsAgencyField;
		private string m_sTableOwner = "";
		private string m_sTableName = "";
		private string m_sObjectMoniker = "";

		public FieldMapping()
		{
			// Name and Tag are set back to null here, overriding the empty-string field
			// initializers, so a default-constructed mapping has null Name and Tag but empty
			// TableOwner, TableAlias and ObjectMoniker.
			Name = null;
			Tag = null;
			Type = 0;
			Length = 0;
			IsAgencyField = false;
			TableOwner = String.Empty;
			TableAlias = String.Empty;
			ObjectMoniker = String.Empty;
		}

		public string Tag
		{
			get
			{
				return (m_sTag);
			}
			set
			{
				m_sTag = value;
			}
		}

		public string Name
		{
			get
			{
				return (m_sName);
			}
			set
			{
				m_sName = value;
			}
		}

		public ushort Type
		{
			get
			{
				return (m_uType);
			}
			set
			{
				m_uType = value;
			}
		}

		public int Length
		{
			get
			{
				return (m_iLength);
			}
			set
			{
				m_iLength = value;
			}
		}

		public bool IsAgencyField
		{
			get
			{
				return (m_IsAgencyField);
			}
			set
			{
				m_IsAgencyField = value;
			}
		}

		public string TableOwner
		{
			get { return (m_sTableOwner); }
			set { m_sTableOwner = value; }
		}

		public string TableAlias
		{
			get { return (m_sTableName); }
			set { m_sTableName = value; }
		}

		public string ObjectMoniker
		{
			get { return (m_sObjectMoniker); }
			set { m_sObjectMoniker = value; }
		}

		/// <summary>
		/// Values are read by key name, so the order need not match GetObjectData; TableAlias is
		/// read from the key "TableName", the same key GetObjectData writes it under.
		/// </summary>
		public FieldMapping(SerializationInfo info, StreamingContext ctxt)
		{
			Name = (string)info.GetValue("Name", typeof(string));
			Tag = (string)info.GetValue("Tag", typeof(string));
			Length = (int)info.GetValue("Length", typeof(int));
			Type = (ushort)info.GetValue("Type", typeof(ushort));
			IsAgencyField = (bool)info.GetValue("IsAgencyField", typeof(bool));
			TableOwner = (string)info.GetValue("TableOwner", typeof(string));
			TableAlias = (string)info.GetValue("TableName", typeof(string));
			ObjectMoniker = (string)info.GetValue("ObjectMoniker", typeof(string));
		}

		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("Name", this.Name);
			info.AddValue("Tag", this.Tag);
			info.AddValue("Length", this.Length);
			info.AddValue("Type", this.Type);
			info.AddValue("IsAgencyField", this.IsAgencyField);
			info.AddValue("TableOwner", this.TableOwner);
			info.AddValue("TableName", this.TableAlias);
			info.AddValue("ObjectMoniker", this.ObjectMoniker);
		}

	}
}
