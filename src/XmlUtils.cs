#region Directives

using System;
using System.Xml;
using System.Globalization;
using System.IO;
using System.Xml.XPath;
using System.Collections.Generic;

#endregion

namespace Welririx.GIS
{


    /// <summary>
    /// Provides Static Methods For Extracting Values From XML 
    /// </summary>
    public class XmlUtils
    {
        /// <summary>
        /// Parses the text as an element fragment, not a whole document, inside its own namespace
        /// scope. A null resolver stops any external DTD or entity from being fetched. The caller
        /// owns the returned reader and must close it.
        /// </summary>
        public static System.Xml.XmlTextReader ReadXml(string XmlFragment)
        {

            //try to fix up some namespace stuff
            //http://msdn.microsoft.com/en-us/library/aa720262(VS.71).aspx            
            XmlNamespaceManager manager = new XmlNamespaceManager(new NameTable());
            XmlParserContext context = new XmlParserContext(null, manager, null, XmlSpace.None);
            return new System.Xml.XmlTextReader(XmlFragment, System.Xml.XmlNodeType.Element, context)
            {

                WhitespaceHandling = WhitespaceHandling.Significant,
                XmlResolver = null
            };
        }

        /// <summary>
        /// Returns the first node that subNodeType selects under parent whose attribute equals
        /// attValue exactly, case-sensitive, or null if none does. No namespace manager is used.
        /// Each selected node needs an Attributes collection, so the path must select elements.
        /// </summary>
        public static System.Xml.XmlNode FindSubNode(System.Xml.XmlNode parent, string subNodeType,
            string attNameToMatch, string attValue)
        {

            System.Xml.XmlNode matchingNode = null;
            XmlNodeList descendents = parent.SelectNodes(subNodeType);
            bool found = false;
            System.Xml.XmlNode test = null;

            // The found flag ends the scan at the first match, so later duplicates are ignored.
            for (int i = 0; !found && i < descendents.Count; i++)
            {

                test = descendents[i];

                // could validate that XmlType = subNodePath ... don't know what would make this better though...
                System.Xml.XmlNode attribute = test.Attributes.GetNamedItem(attNameToMatch);
                if (attribute != null && attribute.Value == attValue)
                {

                    found = true;
                    matchingNode = test;
                }
            }

            return matchingNode;

        }

        /// <summary>
        /// Loads And Returns XML DOM From XML File At Give Path 
        /// </summary>
        /// <param name="FullFilePath"></param>
        /// <returns>XML DOM From XML File At Give Path </returns>
        /// <exception cref="System.Exception"></exception>
        public static System.Xml.XmlDocument LoadXMLDomFromFile(string FullFilePath)
        {
            //create a XmlDocument and return it
            XmlDocument xmlDoc = null;

            //load it into a stream manually, rather than
            //using the xmlDoc.Load() method with the path:
            //i need to open it for read sharing
            //for ESRI, since we may already be using
            //that file for something else...

            if (File.Exists(FullFilePath))
            {
                //need FileShare.ReadWrite with FileAccess.Read to share nicely
                FileStream fs = null;
                // Opening is wrapped separately, so a missing, locked or unreadable file is
                // reported with its path.
                try
                {
                    fs = new System.IO.FileStream(FullFilePath,
                        System.IO.FileMode.Open,
                        System.IO.FileAccess.Read,
                        System.IO.FileShare.ReadWrite);
                }
                //if we fail here, probably due to permissions problem
                catch (System.Exception e)
                {
                    throw new System.Exception("Failed to open " +
                        FullFilePath + " ." +
                        e.Message, e);
                }
                // Only XmlException is wrapped here. Other errors pass through unchanged, and the
                // stream is closed either way.
                try
                {
                    xmlDoc = new XmlDocument();
                    // A null resolver means no DTD or external entity is fetched while loading.
                    xmlDoc.XmlResolver = null;
                    xmlDoc.Load(fs);
                }
                //if we fail here, probably due to invalid xml
                catch (System.Xml.XmlException e)
                {
                    throw new System.Exception("Failed to parse xml from " +
                        FullFilePath + " ." +
                        e.Message, e);
                }
                finally
                {
                    //clean up file
                    if (fs != null)
                    {
                        fs.Close();
                    }
                }
            }
            else
            {
                // The existence check only improves the message. A file removed before it is
                // opened is still caught by the first try.
                throw new System.Exception("File " +
                    FullFilePath + " not found.");
            }

            //slam it outta there
            return xmlDoc;
        }

        /// <summary>
        /// Replaces problem characters so string can be used as XML node element value
        /// </summary>
        /// <param name="convertString">Original string</param>
        /// <returns>new string with problem characters replaced</returns>
        public static string XmlEscapeString(string convertString)
        {
            if (convertString != null)
            {
                // The ampersand must be replaced first. Otherwise the entities added below would
                // be escaped again, for example "<" would become "&lt;" and then "&amp;lt;".
                convertString = convertString.Replace("&", "&amp;");
                convertString = convertString.Replace("<", "&lt;");
                convertString = convertString.Replace("\'", "&apos;");
                convertString = convertString.Replace("\"", "&quot;");
                convertString = convertString.Replace(">", "&gt;");
                // Line breaks become character references so they survive attribute value
                // normalization, which would otherwise turn them into spaces.
                convertString = convertString.Replace("\n", "&#xa;");
                convertString = convertString.Replace("\r", "&#xd;");
            }

            return convertString;
        }


        /// <summary>
        /// UnReplaces problem characters so string can be displayed to the user
        /// </summary>
        /// <param name="convertString">converted string</param>
        /// <returns>string with problem charactrers replaced </returns>
        public static string XmlUnEscapeString(string convertString)
        {
            if (convertString != null)
            {
                convertString = convertString.Replace("&lt;", "<");
                convertString = convertString.Replace("&apos;", "\'");
                convertString = convertString.Replace("&quot;", "\"");
                convertString = convertString.Replace("&gt;", ">");
                convertString = convertString.Replace("&#xa;", "\n");
                convertString = convertString.Replace("&#xd;", "\r");
                // The ampersand is restored last, so "&amp;lt;" comes back as the text "&lt;"
                // rather than "<". This keeps XmlUnEscapeString(XmlEscapeString(s)) equal to s.
                convertString = convertString.Replace("&amp;", "&");
            }

            return convertString;
        }

        #region Error & Exception Strings
        /// <summary>
        /// Placeholders: {0} source, {1} XPath, {2} attribute, {3} valid list, {4} actual value.
        /// Format arguments must be passed in this order.
        /// </summary>
        private static readonly string ERRMSG_XmlErrorNodeMissing = "{1} node not found in {0}"; //should throw ResultCodes.XmlErrorNodeMissing
        private static readonly string ERRMSG_XmlErrorNodeAttributeMissing = "{1} @{2} attribute not found in {0}"; //should throw ResultCodes.XmlErrorNodeAttributeMissing
        private static readonly string ERRMSG_XmlErrorNodeAttributeHasInvalidValue = "{1} @{2} attribute has invalid value (\"{4}\") in {0}. Valid values are {3}."; //should throw ResultCodes.XmlErrorNodeAttributeHasInvalidValue
        /// <summary>
        /// {0} is the document name and {1} is the file name, as for the parse error message below.
        /// </summary>
        private static readonly string ERRMSG_FailedToLoadXML_FileDoesNotExist = "Failed to load {0} from {1}"; //should throw ResultCodes.FailedToLoadXML_FileDoesNotExist
        private static readonly string ERRMSG_FailedToLoadXML_ParseError = "Parse error loading {0} from {1}"; //should throw ResultCodes.FailedToLoadXML_ParseError
        /// <summary>
        /// {0} is the source and {1} is the XPath, as for the malformed XPath message.
        /// </summary>
        private static readonly string ERRMSG_NullParent = "Null parent node loading {1} from {0}"; //should throw ResultCodes.NullParent
        private static readonly string ERRMSG_BadXPath = "Malformed XPath \"{1}\" in {0}";
        /// <summary>
        /// {0} is the text that failed to parse and {1} describes where it came from.
        /// </summary>
        private static readonly string ERRMSG_IntParseFailed = "Failed to parse integer({0}) at {1}";
        private static readonly string ERRMSG_DoubleParseFailed = "Failed to parse double({0}) at {1}";
        #endregion

        #region Statics

        /// <summary>
        /// Reads An XML File And Returns The XML DOM As A XmlDocument 
        /// </summary>
        /// <param name="FileName">File name to look for XML in</param>
        /// <param name="DocName">Document name (inside the file) to find XML in</param>
        /// <returns>XmlDocument representing the displayed XML file</returns>
        /// <exception cref="System.Exception">
        /// Will throw ResultCodes.FailedToLoadXML_FileDoesNotExist or 
        /// ResultCodes.FailedToLoadXML_ParseError if necessary.
        /// </exception>
        public static XmlDocument LoadXMLFromFile(string FileName, string DocName)
        {
            //try to stick it into an XML doc
            XmlDocument XmlDoc = null;

            //yes, file exists (in case XmlDoc.load() provides
            //a confusing error message for the user...)
            if (File.Exists(FileName))
            {
                try
                {
                    //make an instance
                    XmlDoc = new XmlDocument();
                    // A null resolver means no DTD or external entity is fetched while loading.
                    XmlDoc.XmlResolver = null;

                    //give it the loaded XML from the full path of the file
                    //note: can load from FULL PATH or from URL
                    XmlDoc.Load(FileName);
                }
                catch (System.Xml.XmlException e)
                {
                    // Only XmlException is wrapped. I/O and permission errors reach the caller
                    // unwrapped.
                    throw new System.Exception(string.Format(ERRMSG_FailedToLoadXML_ParseError, DocName, FileName), e);
                }

            }
            //file doesn't exist...
            else
            {
                throw new System.Exception(string.Format(ERRMSG_FailedToLoadXML_FileDoesNotExist, DocName, FileName));
            }
            //return the doc
            return XmlDoc;
        }


        /// <summary>
        /// Returns XML Dom For XmlString 
        /// </summary>
        /// <param name="XmlString">XML in a string</param>
        /// <param name="DocName">Document name (inside the file) to find XML in</param>
        /// <returns>XmlDocument representing the displayed XML string</returns>
        /// <exception cref="System.Exception">
        /// Will throw ResultCodes.FailedToLoadXML_ParseError if necessary.
        /// </exception>
        public static XmlDocument LoadXMLFromString(string XmlString, string DocName)
        {
            //try to stick it into an XML doc
            XmlDocument XmlDoc = null;

            try
            {
                //create an instance
                XmlDoc = new XmlDocument();
                XmlDoc.XmlResolver = null;
                XmlDoc.LoadXml(XmlString);
            }
            catch (System.Xml.XmlException e)
            {
                // There is no file name for a string, so a fixed marker takes its place in the
                // message.
                throw new System.Exception(string.Format(ERRMSG_FailedToLoadXML_ParseError, DocName, "*XMLString*"), e);
            }
            //return the doc
            return XmlDoc;
        }


        /// <summary>
        /// Returns A Single Node From An XmlNode 
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <returns>XmlNode object representing single node</returns>
        /// <exception cref="System.Exception">
        /// May throw ResultCodes.XMLNodeMissing, ResultCodes.BadXPath, or ResultCodes.NullParent.
        /// </exception>
        public static XmlNode GetNode(XmlNode ParentNode, string Source, string XPath)
        {
            // Missing is an error here.
            return GetNode(ParentNode, Source, XPath, true);
        }


        /// <summary>
        /// Returns A Single Node From An XmlNode 
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <param name="MissingIsError">If node is missing, an Exception should be thrown</param>
        /// <returns>XmlNode object representing single node</returns>
        /// <exception cref="System.Exception">
        /// May throw ResultCodes.XMLNodeMissing, ResultCodes.BadXPath, or ResultCodes.NullParent if MissingIsError is set.
        /// </exception>
        public static XmlNode GetNode(XmlNode ParentNode, string Source, string XPath, bool MissingIsError)
        {
            //start returning a null XmlNode object
            XmlNode Node = null;

            //YES, The parent node is OK
            if (ParentNode != null)
            {
                // The shared XMLNSManager is used. While it is null, a prefixed XPath throws
                // XPathException and is reported as a malformed XPath.
                try
                {
                    // get the child XmlNodeList...with the supplied namespace manager, if any
                    Node = ParentNode.SelectSingleNode(XPath, XMLNSManager);
                }
                catch (System.Xml.XPath.XPathException)
                {
                    throw new System.Exception(string.Format(ERRMSG_BadXPath, Source, XPath));
                }

                //YES, The node wasn't found
                if (Node == null)
                {
                    // With MissingIsError false, a missing node returns null.
                    if (MissingIsError)
                    {
                        throw new System.Exception(string.Format(ERRMSG_XmlErrorNodeMissing, Source, XPath));
                    }
                } // Do nothing, since missing is not an error
            }
                //NO, the parent node wasn't OK
            else
            {
                // A null parent throws whatever MissingIsError is.
                throw new System.Exception(string.Format(ERRMSG_NullParent, Source, XPath));
            }
            //slam it outta there
            return Node;
        }


        /// <summary>
        /// Returns XMLNodeList From A XmlNode 
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <returns>XMLNodeList representing required XML node(s)</returns>
        /// <exception cref="System.Exception">
        /// May throw ResultCodes.XmlErrorNodeMissing, ResultCodes.BadXPath, or ResultCodes.NullParent.
        /// </exception>
        public static XmlNodeList GetNodes(XmlNode ParentNode, string Source, string XPath)
        {
            return GetNodes(ParentNode, Source, XPath, true);
        }


        /// <summary>
        /// Returns XMLNodeList From A XmlNode 
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <param name="MissingIsError">If node is missing, an Exception should be thrown</param>
        /// <returns>XMLNodeList representing required XML node(s)</returns>
        /// <exception cref="System.Exception">
        /// May throw ResultCodes.XmlErrorNodeMissing, ResultCodes.BadXPath, or ResultCodes.NullParent if MissingIsError is set.
        /// </exception>
        public static XmlNodeList GetNodes(XmlNode ParentNode, string Source, string XPath, bool MissingIsError)
        {
            //start returning a null XmlNodeList object
            XmlNodeList Node = null;

            //YES, The parent node is OK
            if (ParentNode != null)
            {
                // The shared XMLNSManager is used, as in GetNode.
                try
                {
                    // get the child XmlNodeList...with the supplied namespace manager, if any
                    Node = ParentNode.SelectNodes(XPath, XMLNSManager);
                }
                catch (System.Xml.XPath.XPathException)
                {
                    throw new System.Exception(string.Format(ERRMSG_BadXPath, Source, XPath));
                }

                //YES, The node wasn't found
                if (Node == null || Node.Count == 0)
                {
                    // An empty list counts as missing. When missing is not an error, the empty
                    // list is returned, not null.
                    if (MissingIsError)
                    {
                        throw new System.Exception(string.Format(ERRMSG_XmlErrorNodeMissing, Source, XPath));
                    }
                }//do nothing missing not an error...
            }
                //NO, the parent node wasn't OK
            else
            {
                throw new System.Exception(string.Format(ERRMSG_NullParent, Source, XPath));
            }
            //slam it outta there
            return Node;
        }


        /// <summary>
        /// Returns Int Value Of Extracted Attribute 
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <param name="Attribute">Name of the required attribute</param>
        /// <returns>Int value of extracted attribute</returns>
        /// <exception cref="System.Exception">
        /// May throw ResultCodes.XmlErrorNodeAttributeMissing, ResultCodes.BadXPath,
        /// ResultCodes.NullParent, ResultCodes.IntParseFailed.
        /// </exception>
        public static int ExtractAttributeValueAsInt(XmlNode ParentNode, string Source, string XPath, string Attribute)
        {
            // Missing is an error here, and the default is 0.
            return ExtractAttributeValueAsInt(ParentNode, Source, XPath, Attribute, true, 0);
        }


        /// <summary>
        /// Returns Int Value Of Extracted Attribute 
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <param name="Attribute">Name of the required attribute</param>
        /// <param name="MissingIsError">If node is missing, an Exception should be thrown</param>
        /// <param name="NDFValue">The default value of the attribute in case there is no node or it is missing</param>
        /// <returns>Int value of extracted attribute</returns>
        /// <exception cref="System.Exception">
        /// May throw ResultCodes.XmlErrorNodeAttributeMissing, ResultCodes.BadXPath,
        /// ResultCodes.NullParent, ResultCodes.IntParseFailed.
        /// </exception>
        public static int ExtractAttributeValueAsInt(XmlNode ParentNode, string Source, string XPath, string Attribute, bool MissingIsError, int NDFValue)
        {
            int Value = 0;
            string StringValue = "";
            // The default goes in as text, so a missing attribute comes back as that text and is
            // parsed again below.
            StringValue = ExtractAttributeValueAsString(ParentNode, Source, XPath, Attribute, MissingIsError, NDFValue.ToString());
            // An attribute present but empty yields NDFValue instead of a parse error.
            if ((StringValue != null) && (StringValue != ""))
            {
                //try to get an integer
                Value = TryIntParse(StringValue, Source + ":  " + XPath + " node, " + Attribute + " attribute");
            }
            else
            {
                Value = NDFValue;
            }
            return Value;
        }


        /// <summary>
        /// Returns Double Value Of Extracted Attribute 
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <param name="Attribute">Name of the required attribute</param>
        /// <returns>Double value of extracted attribute</returns>
        /// <exception cref="System.Exception">
        /// May throw ResultCodes.XmlErrorNodeAttributeMissing, ResultCodes.BadXPath,
        /// ResultCodes.NullParent, ResultCodes.DoubleParseFailed.
        /// </exception>
        public static double ExtractAttributeValueAsDouble(XmlNode ParentNode, string Source, string XPath, string Attribute)
        {
            return ExtractAttributeValueAsDouble(ParentNode, Source, XPath, Attribute, true, 0.0);
        }


        /// <summary>
        /// Returns Double Value Of Extracted Attribute 
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <param name="Attribute">Name of the required attribute</param>
        /// <param name="MissingIsError">If node is missing, an Exception should be thrown</param>
        /// <param name="NDFValue">Value if node is missing or has no value</param>
        /// <returns>Double value of extracted attribute</returns>
        /// <exception cref="System.Exception">
        /// May throw ResultCodes.XmlErrorNodeAttributeMissing, ResultCodes.BadXPath,
        /// ResultCodes.NullParent, ResultCodes.DoubleParseFailed.
        /// </exception>
        public static double ExtractAttributeValueAsDouble(XmlNode ParentNode, string Source, string XPath, string Attribute, bool MissingIsError, double NDFValue)
        {
            double Value = 0.0;
            // The default is formatted invariantly so TryDoubleParse can read it back. For
            // example, 1.5 stays "1.5" even where the current culture writes "1,5".
            string StringValue = ExtractAttributeValueAsString(ParentNode, Source, XPath, Attribute, MissingIsError, NDFValue.ToString(CultureInfo.InvariantCulture));
            if ((StringValue != null) && (StringValue != ""))
            {
                //try to get a double
                Value = TryDoubleParse(StringValue, Source + ":  " + XPath + " node, " + Attribute + " attribute");
            }
            else
            {
                Value = NDFValue;
            }
            return Value;
        }

        /// <summary>
        /// Returns True If The Extracted Attribute Is "1", False If It Is Missing Or Anything Else
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <param name="Attribute">Name of the required attribute</param>
        /// <returns>True or False based on whether extracted value is "1"</returns>
        public static bool ExtractAttributeValueAsBool(XmlNode ParentNode, string Source, string XPath, string Attribute)
        {
            // Only "1" counts as true, compared case-insensitively.
            return ExtractAttributeValueAsBool(ParentNode, Source, XPath, Attribute, "1");
        }

        /// <summary>
        /// Returns String Value Of Extracted Attribute If It Equals TrueString
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <param name="Attribute">Name of the required attribute</param>
        /// <param name="TrueString">String Value of Extracted Attribute</param>
        /// <returns>True or False based on whether extracted value equals the TrueString</returns>
        public static bool ExtractAttributeValueAsBool(XmlNode ParentNode, string Source, string XPath, string Attribute, string TrueString)
        {
            // A missing node or attribute is never an error here. Missing or empty gives false.
            string Value = ExtractAttributeValueAsString(ParentNode, Source, XPath, Attribute, false, null);
            if ((string.IsNullOrEmpty(Value)))
                return false;

            // The match is case-insensitive and untrimmed, so " 1" is false.
            return TrueString.Equals(Value, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Returns String Value Of Extracted Attribute 
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <param name="Attribute">Name of the required attribute</param>
        /// <param name="MissingIsError">True if the Exception should be thrown if the node is missing</param>
        /// <param name="NDFValue">default value</param>
        /// <returns>String value of extracted attribute</returns>
        /// <exception cref="System.Exception">
        /// May throw ResultCodes.XmlErrorNodeAttributeMissing, ResultCodes.BadXPath,
        /// ResultCodes.NullParent.
        /// </exception>
        public static string ExtractAttributeValueAsString(XmlNode ParentNode, string Source, string XPath, string Attribute, bool MissingIsError, string NDFValue)
        {
            String Value = "";
            if (ParentNode != null)
            {
                XmlNode Node = null;
                //if we are passed an empty XPATH we assume that our node has no child nodes and
                //we want to go after the attribute in the parent node.
                if ((XPath == null) || (XPath == ""))
                {
                    //we go after the attribute in the parent node...which we asume is the node we want...<MyNode blah="blah"/>
                    Node = ParentNode;
                    // The XPath is rebuilt from the node only so error messages can name it.
                    XPath = GetXPathForNode(ParentNode);
                }
                else
                {//otherwise we grab the node using the supplied XPath and go after it
                    try
                    {
                        // Unlike GetNode, no namespace manager is used, so a prefixed XPath throws
                        // and is reported as malformed.
                        Node = ParentNode.SelectSingleNode(XPath);
                    }
                    catch (System.Xml.XPath.XPathException)
                    {
                        throw new System.Exception(string.Format(ERRMSG_BadXPath, Source, XPath));
                    }
                }

                // A missing node and a missing attribute are treated the same way.
                if (Node == null || Node.Attributes[Attribute] == null)
                {
                    if (MissingIsError)
                    {
                        throw new System.Exception(string.Format(ERRMSG_XmlErrorNodeAttributeMissing, Source, XPath, Attribute));
                    } //do nothing missing but missing is not an error
                    else
                        Value = NDFValue;
                }
                else
                    Value = Node.Attributes[Attribute].Value;
            }
            else
            {
                // A null parent throws even when MissingIsError is false.
                throw new System.Exception(string.Format(ERRMSG_NullParent, Source, XPath));
            }

            return Value;
        }


        /// <summary>
        /// Returns String Value Of Extracted Attribute 
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <param name="Attribute">Name of the required attribute</param>
        /// <returns>String value of extracted attribute</returns>
        /// <exception cref="System.Exception">
        /// May throw ResultCodes.XmlErrorNodeAttributeMissing, ResultCodes.BadXPath,
        /// ResultCodes.NullParent.
        /// </exception>
        public static string ExtractAttributeValueAsString(XmlNode ParentNode, string Source, string XPath, string Attribute)
        {
            // Missing is an error here, and the default is null.
            return ExtractAttributeValueAsString(ParentNode, Source, XPath, Attribute, true, null);
        }

        /// <summary>
        /// Returns String Value Of Extracted Attribute, which is in the list prodvided
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <param name="Attribute">Name of the required attribute</param>
        /// <param name="ValidList">string containing the list of valid entries</param>
        /// <param name="ListDel">Char used to delimit items in the List</param>
        /// <param name="IgnoreCase">Should the List delims be ignored</param>
        /// <returns>String value of extracted attribute</returns> <exception cref="System.Exception"> May throw ResultCodes.XmlErrorNodeAttributeMissing, ResultCodes.BadXPath, ResultCodes.XmlErrorNodeAttributeHasInvalidValue, ResultCodes.NullParent. </exception>
        public static string ExtractAttributeValueAsStringFromList(XmlNode ParentNode,
            string Source, string XPath, string Attribute, string ValidList, char ListDel, bool IgnoreCase)
        {
            // MissingNotError is false, so a missing attribute throws.
            return ExtractAttributeValueAsStringFromList(ParentNode, Source, XPath, Attribute, ValidList, ListDel, IgnoreCase, false, null);
        }


        /// <summary>
        /// Returns String Value Of Extracted Attribute 
        /// </summary>
        /// <param name="ParentNode">Parent node</param>
        /// <param name="Source">Source of XML</param>
        /// <param name="XPath">XPath to required XML node</param>
        /// <param name="Attribute">Name of the required attribute</param>
        /// <param name="ValidList">string containing the list of valid entries</param>
        /// <param name="IgnoreCase">Should the List delims be ignored</param>
        /// <param name="ListDel">Char used to delimit items in the List</param>
        /// <param name="MissingNotError">Is Missing not an Error</param>
        /// <param name="NDFValue">default value</param>
        /// <returns>String value of extracted attribute</returns> <exception cref="System.Exception"> May throw ResultCodes.XmlErrorNodeAttributeMissing, ResultCodes.BadXPath, ResultCodes.XmlErrorNodeAttributeHasInvalidValue, ResultCodes.NullParent. </exception>
        public static string ExtractAttributeValueAsStringFromList(XmlNode ParentNode,
            string Source, string XPath, string Attribute, string ValidList, char ListDel, bool IgnoreCase, bool MissingNotError, string NDFValue)
        {
            String Value = null;
            // MissingNotError is inverted into MissingIsError. A non-null default comes back
            // through here and must itself be in ValidList, or it throws.
            String Value2 = ExtractAttributeValueAsString(ParentNode, Source, XPath, Attribute, !MissingNotError, NDFValue);
            // Null only when the attribute is missing and the default is null. That case is
            // returned without checking the list.
            if (Value2 != null)
            {
                // Items are split on ListDel exactly and not trimmed. With "on, off" and ',', the
                // second item is " off", so "off" fails.
                String[] listItems = ValidList.Split(ListDel);

                bool Found = false;
                foreach (string SLItem in listItems)
                {
                    // IgnoreCase controls how the value is compared with each list item.
                    if (string.Compare(Value2, SLItem, IgnoreCase) == 0)
                    {
                        // The attribute's own spelling is returned, not the list item's, so "ON"
                        // stays "ON" when case is ignored.
                        Value = Value2;
                        Found = true;
                        break;
                    }
                }
                if (!Found)
                    throw new Exception(string.Format(ERRMSG_XmlErrorNodeAttributeHasInvalidValue, Source, XPath, Attribute, ValidList, Value2));
            }
            return Value;
        }

        /// <summary>
        /// Returns String XPath For XmlNode 
        /// </summary>
        /// <param name="Node">Node from which to extract XPath</param>
        /// <returns>String representing XPath for passed node</returns>
        public static string GetXPathForNode(XmlNode Node)
        {
            // Builds a slash path from the node up to, but not including, the document element.
            // For root/a/b, node b gives "a/b". No positions are added, so same-named siblings
            // share a path. The document element itself gives just its name.
            String XPath = "";
            if (Node != null)
            {
                XPath = Node.Name;
                Node = Node.ParentNode;
                // The walk also stops at a detached node or a node without an owner document.
                while ((Node != null) &&
                       (Node.OwnerDocument != null) &&
                       (Node.OwnerDocument.DocumentElement != null) &&
                    //this used to be our root node, but now we have a namespace that we carry around as the parent node
                       (Node != Node.OwnerDocument.DocumentElement))
                {
                    XPath = Node.Name + "/" + XPath;
                    Node = Node.ParentNode;
                }
            }
            return XPath;
        }



        /// <summary>
        /// Default Namespace to use...
        /// </summary>
        public static XmlNamespaceManager XMLNSManager = null;



        /// <summary>
        /// Returns The Int Value Of String If It Can Be Parsed 
        /// </summary>
        /// <param name="Value">String containing Int value</param>
        /// <param name="Source">Source of Int value</param>
        /// <returns>Int value of string</returns>
        /// <exception cref="System.Exception">
        /// May throw ResultCodes.IntParseFailed.
        /// </exception>
        public static int TryIntParse(string Value, string Source)
        {
            // Int32.Parse uses the current culture. It allows a sign and surrounding white space
            // but no decimals or group separators, and it fails outside the Int32 range. Every
            // failure is rethrown with the value and source, and the original error is kept as the
            // inner exception.
            int Result = 0;
            try
            {
                //try to get the value of the first parameter
                Result = Int32.Parse(Value);
            }
            catch (System.Exception e)
            {
                throw new System.Exception(string.Format(ERRMSG_IntParseFailed, Value, Source), e);
            }
            return Result;
        }


        /// <summary>
        /// Returns The Double Value Of String If It Can Be Parsed 
        /// </summary>
        /// <param name="Value">String containing Int value</param>
        /// <param name="Source">Source of Int value</param>
        /// <returns>Double value of string</returns>
        /// <exception cref="System.Exception">
        /// May throw ResultCodes.DoubleParseFailed.
        /// </exception>
        public static double TryDoubleParse(string Value, string Source)
        {
            double Result = 0.0;
            // The invariant culture always reads "." as the decimal point and "," as a group
            // separator, so "1,5" parses as 15, not 1.5.
            try
            {
                //try to get the value of the first parameter
                Result = Double.Parse(Value, CultureInfo.InvariantCulture);
            }
            catch (System.Exception e)
            {
                throw new System.Exception(string.Format(ERRMSG_DoubleParseFailed, Value, Source), e);
            }
            return Result;
        }

        /// <summary>
        /// Returns attribute of XmlTextReader object as Double 
        /// </summary>
        /// <param name="p_xtr">XmlTextReader Object</param>
        /// <param name="p_sAttribute">attribute to get</param>
        /// <param name="p_oDefault">default value</param>
        /// <returns>double value of attribute or default value if not found</returns>
        public static double GetAttributeValueAsDouble(XmlTextReader p_xtr,
            string p_sAttribute, double? p_oDefault)
        {
            // The default is set before parsing and kept when parsing fails. A missing attribute
            // gives null, which also fails to parse. Without a default, the error goes to
            // MapUtils.ThrowException, and 0 is returned if that call returns.
            double returnValue = p_oDefault ?? 0.0;
            try
            {
                String value = p_xtr.GetAttribute(p_sAttribute);
                returnValue = Double.Parse(value, CultureInfo.InvariantCulture);
            }
            catch (Exception exception)
            {
                if (!p_oDefault.HasValue)
                    MapUtils.ThrowException(string.Format("Error in GetAttributeValueAsDouble for attribute {0}", p_sAttribute), exception);
            }

            return returnValue;
        }

        /// <summary>
        /// Returns attribute of XmlTextReader object as Bool 
        /// </summary>
        /// <param name="p_xtr">XmlTextReader Object</param>
        /// <param name="p_sAttribute">attribute to get</param>
        /// <param name="p_oDefault">default value</param>
        /// <param name="p_sTrueString">string version of true for conversion</param>
        /// <returns>boolean value of attribute or default value if not found</returns>
        public static bool GetAttributeValueAsBool(XmlTextReader p_xtr, string p_sAttribute, bool? p_oDefault, String p_sTrueString)
        {
            bool bReturnValue = p_oDefault ?? false;
            try
            {
                String sValue = p_xtr.GetAttribute(p_sAttribute);
                // With a true string, only a case-insensitive match is true, and any other present
                // value is false rather than an error. Without one, Boolean.Parse accepts only
                // "true" or "false", not "1". A missing attribute fails either way and falls to
                // the default.
                if (p_sTrueString != null)
                {
                    bReturnValue = p_sTrueString.ToUpper() == sValue.ToUpper();
                }
                else
                    bReturnValue = Boolean.Parse(sValue);
            }
            catch (Exception exception)
            {
                if (!p_oDefault.HasValue)
                    MapUtils.ThrowException(string.Format("Error in GetAttributeValueAsBool for attribute {0}", p_sAttribute), exception);
            }

            return bReturnValue;
        }

        /// <summary>
        /// Returns attribute of XmlTextReader object as Int 
        /// </summary>
        /// <param name="p_xtr">XmlTextReader Object</param>
        /// <param name="p_sAttribute">attribute to get</param>
        /// <param name="p_oDefault">default value</param>
        /// <returns>int value of attribute or default value if not found</returns>
        public static int GetAttributeValueAsInt(XmlTextReader p_xtr,
            string p_sAttribute, int? p_oDefault)
        {
            // The default is kept when parsing fails or the attribute is missing. Without a
            // default, the error goes to MapUtils.ThrowException, and 0 is returned if that call
            // returns.
            int returnValue = p_oDefault ?? 0;
            try
            {
                String value = p_xtr.GetAttribute(p_sAttribute);
                returnValue = Int32.Parse(value);
            }
            catch (Exception exception)
            {
                if (!p_oDefault.HasValue)
                    MapUtils.ThrowException(string.Format("Error in GetAttributeValueAsInt for attribute {0}", p_sAttribute), exception);
            }

            return returnValue;
        }


        /// <summary>
        /// Returns attribute of XmlTextReader object as String 
        /// </summary>
        /// <param name="p_xtr">XmlTextReader Object</param>
        /// <param name="p_sAttribute">attribute to get</param>
        /// <param name="p_oDefault">default value</param>
        /// <returns>String value of attribute or default value if not found</returns>
        public static string GetAttributeValueAsString(XmlTextReader p_xtr,
            string p_sAttribute, string p_oDefault)
        {
            String returnValue = p_oDefault ?? "";
            try
            {
                // A missing attribute yields p_oDefault, which is null when no default is given.
                // The catch sees only failures from the reader itself.
                returnValue = p_xtr.GetAttribute(p_sAttribute) ?? p_oDefault;
            }
            catch (Exception exception)
            {
                if (p_oDefault == null)
                    MapUtils.ThrowException(string.Format("Error in GetAttributeValueAsString for attribute {0}", p_sAttribute), exception);
            }

            return returnValue;
        }



        #endregion

    }

}
