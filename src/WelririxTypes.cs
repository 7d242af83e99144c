/*
 * Converts a list of type entries to and from XML text using XmlSerializer. Each entry is an
 * unqualified "T" element holding a number, a flag and a result string. Load and StoreToString
 * share no state and can be called in any order.
 */
using System.Xml.Serialization;
using System;
using System.Xml.Schema;
using System.IO;

namespace Welririx.GIS {
	/// <remarks/>
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class WelririxTypes {
    
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute("T", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public WelririxType[] Items;

		public static WelririxTypes Load(string xml)
		{
			XmlSerializer ser = new XmlSerializer(typeof(WelririxTypes));

			StringReader stream = new StringReader(xml);

			// XmlSerializer throws InvalidOperationException if the XML is malformed or its root
			// does not match.
			return (WelririxTypes)ser.Deserialize(stream);
		}

		public string StoreToString()
		{
			XmlSerializer ser = new XmlSerializer(typeof(WelririxTypes));

			StringWriter writer = new StringWriter();

			ser.Serialize(writer, this);

			// Returns the whole document that was built in memory.
			return writer.ToString();
		}
	}

	/// <remarks/>
	public class WelririxType {
    
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public int Type;
    
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public bool RuntimeFlag;
    
		/// <remarks/>
		[System.Xml.Serialization.XmlElementAttribute(Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string Result;
	}

}
