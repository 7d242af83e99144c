/*
 * Keeps catalog-to-table field mappings in one XML file under ~/config/GIS/ and edits them in
 * memory through classes bound to XmlSerializer. A FieldMap holds Catalogs, a Catalog holds
 * Mappings selected by feature class and comptype, and a Mapping holds Tables of Fields.
 * FieldMap.Init must run first, during a web request, because it reads or creates the file and
 * builds the name index that the other FieldMap methods read. Save and DeleteCatalog update the
 * array and the index together, then rewrite the whole file from StoreToString.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Web;
using System.IO;
using System.Collections.Specialized;
using Welririx.Core;

namespace Welririx.GIS
{

    public class Catalog
	{
		[XmlElementAttribute("mapping", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] 
		public Mapping[] mappings;
		[XmlElementAttribute("name", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string name;

        public Catalog() {}

        /// <summary>
        /// Deserializes xml into a temporary Catalog through Load and takes its mappings and name;
        /// malformed xml throws from the serializer.
        /// </summary>
        public Catalog(string xml)
        {
            Catalog newCatalog = Catalog.Load(xml);
            mappings = newCatalog.mappings;
            name = newCatalog.name;
        }

        /// <summary>
        /// Serializes this catalog on its own, so the root element is Catalog rather than FieldMap.
        /// </summary>
        public string StoreToString()
        {
            XmlSerializer xs = new XmlSerializer(typeof(Catalog));
            StringWriter sw = new StringWriter();
            xs.Serialize(sw, this);
            return sw.ToString();
        }

        /// <summary>
        /// Deep copy: each Mapping is cloned. A null or empty mappings array leaves the copy's
        /// mappings null.
        /// </summary>
        public Catalog Clone()
        {
            Catalog newCatalog = new Catalog();
            
            newCatalog.name = this.name;

            if( this.mappings != null && mappings.Length > 0 )
            {
                newCatalog.mappings = new Mapping[this.mappings.Length];
                for( int i = 0; i < this.mappings.Length; i++ )
                {
                    newCatalog.mappings[i] = this.mappings[i].Clone();
                }
            }

            return newCatalog;
        }

        public static Catalog Load(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(Catalog));
            StringReader sr = new StringReader(xml);
            return (Catalog)serializer.Deserialize(sr);
        }
    }

    public class Field
    {
        public enum Owner
        {
            Welririx,
            GIS
        }

        [XmlElementAttribute("tag", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	    public string tag;
	    /// <summary>
	    /// Serialized as the fname element, not name.
	    /// </summary>
	    [XmlElementAttribute("fname", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	    public string name;
	    [XmlElementAttribute("owner", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	    public Owner owner;
	    [XmlElementAttribute("type", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
	    public ushort type;
        [XmlElementAttribute("length", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
	    public int length;
  	    [XmlElementAttribute("domain", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] 
	    public ushort domain;

        /// <summary>
        /// Every member is a string, enum or number, so this member-by-member copy shares nothing
        /// mutable.
        /// </summary>
        public Field Clone()
        {
            Field cloneField = new Field();
            cloneField.name = this.name;
            cloneField.tag = this.tag;
            cloneField.owner = this.owner;
            cloneField.type = this.type;
            cloneField.length = this.length;
            cloneField.domain = this.domain;

            return cloneField;
        }
    }

    public class Fields
    {
        public Fields()
        {
           
        }
        [XmlElementAttribute("field", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Field[] colfield;
    }

    /// <summary>
    /// Root of fieldmap.xml, in no namespace. XmlSerializer writes only the public catalogs array;
    /// the private name index is rebuilt by Init.
    /// </summary>
    [System.Xml.Serialization.XmlRootAttribute (Namespace="", IsNullable=false)]
    public class FieldMap
    {
        #region variables
        [XmlElementAttribute("catalog", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Catalog[] catalogs;
        /// <summary>
        /// Name-to-Catalog index; it stays null until Init runs. Its unique keys keep catalog names
        /// unique.
        /// </summary>
        private System.Collections.Hashtable _catalognames;
        #endregion

        #region constructor
        public FieldMap()
        {
        }
        #endregion

        #region properties

        #region public properties

        /// <summary>
        /// Maps the virtual folder through the current request, so it needs HttpContext.Current;
        /// the trailing slash lets FieldmapConfigFile append the file name.
        /// </summary>
        public string ConfigFilePath
        {
            get { return HttpContext.Current.Server.MapPath("~/config/GIS/"); }
        }

        public string FieldmapConfigFile
        {
            get { return ConfigFilePath + "fieldmap.xml"; }
        }

        #endregion

        #endregion

        #region public methods

        /// <summary>
        /// Creates the folder and an empty &lt;FieldMap&gt;&lt;/FieldMap&gt; file when they are
        /// missing, then deserializes the file and rebuilds the index. bexist ends false when there
        /// are no catalog elements or when anything throws. Errors are returned as a severe Result
        /// with code 1019, not rethrown. A duplicate or null catalog name makes Hashtable.Add throw
        /// into that catch after catalogs is already set.
        /// </summary>
        public Result Init(out bool bexist)
        {
            Result result = Result.Success;
            bexist = true; // the catalogs exist in the Fieldmap
            try
            {
                XmlDocument xdfieldmap = new XmlDocument();
                // With no resolver, external DTDs or entities named in the file are not fetched.
                xdfieldmap.XmlResolver = null;

                if (System.IO.Directory.Exists(ConfigFilePath) == false)
                {
                    System.IO.Directory.CreateDirectory(ConfigFilePath);
                }

                if (System.IO.File.Exists(FieldmapConfigFile) == false)
                {
                    xdfieldmap.LoadXml("<FieldMap></FieldMap>");
                    xdfieldmap.Save(FieldmapConfigFile);
                }
                else
                {
                    xdfieldmap.Load(FieldmapConfigFile);
                }

                // The text goes back through FieldMap.Load, the same XmlSerializer path used
                // elsewhere.
                string strfieldmap = xdfieldmap.OuterXml;
                

                FieldMap fieldmap = FieldMap.Load(strfieldmap);
                catalogs = fieldmap.catalogs;
                _catalognames = new System.Collections.Hashtable();
                if( catalogs != null )
                {
                    foreach (Catalog cat in catalogs)
                        _catalognames.Add(cat.name, cat);
                }
                else
                    bexist = false;
            }
            catch( Exception e )
            {
                result = new Result(1019, ResultSeverity.Severe, "Exception in FieldMap Init()", e);
                bexist = false;
            }

            return result;
        }


        /// <summary>
        /// Key order follows the Hashtable, not the file; this throws if Init has not run.
        /// </summary>
        public StringCollection GetCatalogNames()
        {
            StringCollection strColl = new StringCollection();
            foreach (object catalogName in _catalognames.Keys)
            {
                strColl.Add(catalogName.ToString());
            }
            return strColl;
        }

        /// <summary>
        /// An empty FieldMap element yields catalogs == null, which Init reports through bexist.
        /// </summary>
        public static FieldMap Load(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(FieldMap));
            StringReader sr = new StringReader(xml);
            return (FieldMap)serializer.Deserialize(sr);
        }

        /// <summary>
        /// Removes the name from the index, then rebuilds the array without it and rewrites the
        /// file. With no catalogs loaded it returns Success and does nothing; an unknown name
        /// returns a severe 1019 Result. Example: catalogs A, B, C with name B produce a 2-slot
        /// array holding clones of A and C.
        /// </summary>
        public Result DeleteCatalog(string strCatalogname)
        {
            Result result = Result.Success;
            try
            {
                if (catalogs != null)
                {
                    if (_catalognames.ContainsKey(strCatalogname))
                    {
                        _catalognames.Remove(strCatalogname);
                        if (catalogs.Length > 0 && FindCatalog(strCatalogname))
                        {
                            // One slot smaller because the unique index keys mean exactly one
                            // catalog carries this name.
                            Catalog[] newCatalogs = new Catalog[catalogs.Length - 1];

                            int index = 0;
                            for (int i = 0; i < catalogs.Length; i++)
                            {
                                if (catalogs[i].name != strCatalogname)
                                {
                                    newCatalogs[index++] = catalogs[i].Clone();
                                }
                            }
                            // clear out catalogs and make it pointing to newly created one
                            catalogs = newCatalogs;


                            XmlDocument xdfieldmap = new XmlDocument();
                            xdfieldmap.LoadXml(this.StoreToString());
                            xdfieldmap.Save(FieldmapConfigFile);
                        }
                    }
                    else
                        throw new Exception("Can't find the catalog.");
                }
            }
            catch( Exception e )
            {
                result = new Result(1019, ResultSeverity.Severe, "Exception in DeleteCatalog", e);
            }

            return result;
        }

        public string StoreToString()
        {
            XmlSerializer xs = new XmlSerializer(typeof(FieldMap));
            StringWriter sw = new StringWriter();
            xs.Serialize(sw, this);
            return sw.ToString();
        }

        /// <summary>
        /// Reads only the index and returns the stored object itself; it returns null when nothing
        /// is loaded or the name is unknown.
        /// </summary>
        public Catalog GetCatalog(string strCatalogname)
        {
            if (catalogs != null)
            {
                if (_catalognames.ContainsKey(strCatalogname))
                    return (Catalog)_catalognames[strCatalogname];
                else
                    return null;
            }
            else
                return null;
        }

        /// <summary>
        /// Replaces the catalog with the same name, in the index and in every array slot with that
        /// name, or appends newCatalog itself after clones of the existing catalogs. Either way it
        /// then rewrites fieldmap.xml from the whole map. A null name, or an index never built by
        /// Init, comes back as a severe 1019 Result.
        /// </summary>
        public Result Save(Catalog newCatalog)
        {
            Result result = Result.Success;
            try
            {
                XmlDocument xdfieldmap = new XmlDocument();
                if (catalogs != null)
                {
                    // only add once if its name doesn't exist already
                    if (_catalognames.ContainsKey(newCatalog.name))
                    {
                        _catalognames[newCatalog.name] = newCatalog;
                        for (int i = 0; i < catalogs.Length; i++)
                        {
                            if (catalogs[i].name == newCatalog.name)
                            {
                                catalogs[i] = newCatalog.Clone();
                            }
                        }
                    }
                    else
                    {
                        Catalog[] newCatalogs = new Catalog[catalogs.Length + 1];
                        for (int i = 0; i < catalogs.Length; i++)
                        {
                            newCatalogs[i] = catalogs[i].Clone();
                        }
                        newCatalogs[catalogs.Length] = newCatalog;

                        _catalognames.Add(newCatalog.name, newCatalog);
                        catalogs = newCatalogs;
                    }
                }
                else
                {
                    catalogs = new Catalog[1];
                    catalogs[0] = newCatalog;
                    _catalognames.Add(newCatalog.name, newCatalog);
                }

                if (System.IO.Directory.Exists(ConfigFilePath) == false)
                {
                    System.IO.Directory.CreateDirectory(ConfigFilePath);
                }

                xdfieldmap.LoadXml(this.StoreToString());
                xdfieldmap.Save(FieldmapConfigFile);
            }
            catch (Exception e)
            {
                result = new Result(1019, ResultSeverity.Severe, "Exception in FieldMap", e);
            }

            return result;
        }

        /// <summary>
        /// Searches only catalogs with this name and returns the first mapping's stored Tables (not
        /// a copy) where both featclass and comptype match, or null. Example: ("X", "Pole", 2)
        /// stops at the first mapping in X with featclass "Pole" and comptype 2.
        /// </summary>
        public Tables GetMapping(string catalogname, string strFeatureClass, int comptype)
        {
            Tables tables = null;
            for (int i = 0; catalogs != null && i < catalogs.Length; i++)
            {
                if (catalogname == catalogs[i].name)
                {
                    if (catalogs[i].mappings != null)
                    {
                        for (int j = 0; j < catalogs[i].mappings.Length; j++)
                        {
                            if (strFeatureClass == catalogs[i].mappings[j].featclass && comptype == catalogs[i].mappings[j].comptype)
                            {
                                return catalogs[i].mappings[j].tables;
                            }
                        }
                    }
                }
            }

            return tables;
        }

        /// <summary>
        /// Scans the array, not the index, and keeps going after a match; it is false when catalogs
        /// is null.
        /// </summary>
        public bool FindCatalog(string strCatalogname)
        {
            bool found = false;
            for (int i = 0; catalogs != null && i < catalogs.Length; i++)
            {
                if (catalogs[i].name == strCatalogname)
                {
                    found = true;
                }
            }

            return found;
        }

        #endregion
    }

    public class Mapping
    {
        [XmlElementAttribute("featclass", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string featclass;
        [XmlElementAttribute("comptype", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int comptype;
        [XmlElementAttribute("tbls", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)] 
        public Tables tables;

        /// <summary>
        /// Always builds a fresh Tables; a source with no table list yields an empty Tables with a
        /// null coltable.
        /// </summary>
        public Mapping Clone()
        {
            Mapping cloneMapping = new Mapping();
            cloneMapping.featclass = this.featclass;
            cloneMapping.comptype = this.comptype;

            cloneMapping.tables = new Tables();
            if( this.tables.coltable != null )
            {
                cloneMapping.tables.coltable = new Table[this.tables.coltable.Length];

                if( this.tables.coltable != null )
                {
                    for( int i = 0; i < this.tables.coltable.Length; i++ )
                    {
                        cloneMapping.tables.coltable[i] = this.tables.coltable[i].Clone();
                    }
                }
            }

            return cloneMapping;
                
        }
    }

    public class Table
    {
        [XmlElementAttribute("tname", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name;
        [XmlElementAttribute("keyfield", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string keyfield;
		[XmlElementAttribute("productfamily", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
		public string productfamily;
        [XmlElementAttribute("fields", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Fields fields;
        /// <summary>
        /// Starts as an empty string; IsNullable lets a null value be written as an element marked
        /// nil.
        /// </summary>
        [XmlElementAttribute("agencymoniker", Form=System.Xml.Schema.XmlSchemaForm.Unqualified, IsNullable = true)]
        public string agencymoniker = string.Empty;

        /// <summary>
        /// Copies the strings and clones each Field into a new Fields, so the copy's field array is
        /// independent.
        /// </summary>
        public Table Clone()
        {
            Table newTable = new Table();
            newTable.name = this.name;
            newTable.keyfield = this.keyfield;
			newTable.productfamily = this.productfamily;
            newTable.agencymoniker = this.agencymoniker;

            newTable.fields = new Fields();
            newTable.fields.colfield = new Field[this.fields.colfield.Length];

            for( int i = 0; i < this.fields.colfield.Length; i++ )
            {
                newTable.fields.colfield[i] = this.fields.colfield[i].Clone();
            }

            return newTable;
        }
    }

    public class Tables
    {
        [XmlElementAttribute("table", Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public Table[] coltable;
    }
}
