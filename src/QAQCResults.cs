/*
 * Converts a list of QAQC records to and from XML through XmlSerializer, with short element names:
 * R for a record, F for a field and n, v, t inside a field. Each record holds a layer name, an
 * inconsistency type, a sync direction and a set of name/value fields. Equals compares two records
 * of the same layer by key fields read from those pairs.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
namespace Welririx.GIS
{
	[XmlRoot(Namespace="", IsNullable=false)]
	public class QAQCRecords {

		/// <remarks/>
		[XmlElement("R", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public QAQCRecord[] Items;

		/// <summary>
		/// The serializer is built on every call; XML that does not fit this shape makes
		/// Deserialize throw InvalidOperationException.
		/// </summary>
		public static QAQCRecords Load(string xml)
		{
			XmlSerializer serializer = new XmlSerializer(typeof(QAQCRecords));
			StringReader reader = new StringReader(xml);
			return (QAQCRecords)serializer.Deserialize(reader);
		}
		/// <summary>
		/// Stores the records to a string
		/// </summary>
		/// <returns></returns>
		public string StoreToString()
		{
			XmlSerializer serializer = new XmlSerializer(typeof(QAQCRecords));
			StringWriter writer = new StringWriter();
			// StringWriter reports UTF-16, so the XML declaration in the result names that
			// encoding.
			serializer.Serialize(writer, this);

			return writer.ToString();
		}
	}
	public class QAQCRecord
	{
		/// <remarks/>
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public DataInconsistencyType DataInconsistencyType;

		/// <remarks/>
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int WelririxType;

		/// <remarks/>
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int Num;

		/// <remarks/>
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Result;

		/// <remarks/>
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public SyncDirectionType DirectionType;

		/// <remarks/>
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Layername;

		/// <remarks/>
		[XmlElement("Fields",Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public QAQCFields Fields;

		/// <summary>
		/// Records match only when both are exactly QAQCRecord and have the same Layername, and
		/// both Fields must be set. If either record is an AttributeDifference, the COMPTYPE value
		/// and the key value (COMPKEY or ADDRKEY, names compared without case) must be equal after
		/// trimming, and a missing value counts as empty. Otherwise both records need a FEATUREID,
		/// and the first one on each side is compared without case or surrounding spaces.
		/// </summary>
		public override bool Equals(object other)
		{
			if (other != null && other.GetType() == typeof(QAQCRecord))
			{
				QAQCRecord item = (QAQCRecord)other;
				if (item.Layername == this.Layername)
				{
					if (item.DataInconsistencyType == DataInconsistencyType.AttributeDifference || this.DataInconsistencyType == DataInconsistencyType.AttributeDifference)
					{
						string otherType ="";
						string otherKey ="";
						string thisType = "";
						string thisKey = "";
						// A later COMPKEY or ADDRKEY overwrites an earlier one until both key and
						// type are non-empty.
						foreach (var field in item.Fields.Fields)
						{
							if (field != null)
							{
								if (string.Compare(field.n,"COMPKEY",true) == 0 || string.Compare(field.n,"ADDRKEY",true) == 0)
								{
									otherKey = field.v.Trim();
								}
							}
							if (field != null && string.Compare(field.n,"COMPTYPE",true) == 0)
							{
								otherType = field.v.Trim();
							}
							if (otherKey != "" && otherType != "")
								break;
						}
						foreach (var field in this.Fields.Fields)
						{
							if (field != null)
							{
								if (string.Compare(field.n,"COMPKEY",true) == 0 || string.Compare(field.n,"ADDRKEY",true) == 0)
								{
									thisKey = field.v.Trim();
								}
							}
							if (field != null && string.Compare(field.n,"COMPTYPE",true) == 0)
							{
								thisType = field.v.Trim();
							}
							if (thisKey != "" && thisType != "")
								break;
						}
						// Example: COMPTYPE " 5 " and COMPKEY "12" on both sides match after
						// trimming, whatever the other fields hold; unlike FEATUREID, these values
						// are compared with case.
						return (otherType == thisType && otherKey == thisKey);
					}
					foreach (var field in item.Fields.Fields)
					{
						if (field != null && string.Compare(field.n,"FEATUREID",true) == 0)
						{
							foreach (var field2 in this.Fields.Fields)
							{
								if (field2 != null && string.Compare(field2.n,"FEATUREID",true) == 0)
								{
									return field2.v.Trim().ToUpper() == field.v.Trim().ToUpper();
								}
							}
							break;
						}
					}
				}
			}
			return false;
		}

		public override int GetHashCode()
		{
			// Equals picks the keys by the records' types, so the layer is all that equal records are sure to share
			string strHash = Layername ?? "";
			return strHash.GetHashCode();
		}
	}
	public class QAQCFields
	{

		/// <remarks/>
		[XmlElement("F", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public QAQCField[] Fields;
	}

	/// <remarks/>
	public class QAQCField {
		/// <remarks/>
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string n;

		/// <remarks/>
		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string v;

		[XmlElement(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string t;
	}
}
