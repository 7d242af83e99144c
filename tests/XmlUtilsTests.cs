/*
 * Runs the XML helper routines against one small configuration document: loading from file and
 * string, XPath node lookup, typed attribute reads with required and default values, values
 * checked against a list, sub-node search, escaping, number parsing and attribute reads from a
 * forward-only reader. The second test switches the thread culture to one that writes decimals
 * with a comma, then checks that parsing and the ToXML output of several map types still use a
 * point. The original culture is restored in a finally block.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using Welririx.GIS;
using Xunit;

namespace Welririx.GIS.Tests
{
	[Collection("Host")]
	public class XmlUtilsTests
	{
		/// <summary>
		/// The first LAYER carries every attribute type read below and has two FIELD children. The
		/// second LAYER has a non-numeric count and no scale, on or kind attribute, which drives
		/// the failure and default cases.
		/// </summary>
		private const string Config = "<CONFIG><LAYER name=\"Mains\" count=\"3\" scale=\"2.5\" on=\"YES\" kind=\"Line\"><FIELD id=\"a\"/><FIELD id=\"b\"/></LAYER><LAYER name=\"Valves\" count=\"x\"/></CONFIG>";

		[Fact]
		public void LoadsFindsAndExtractsWithRequiredAndDefaultValues()
		{
			string sFile = Path.GetTempFileName();
			File.WriteAllText(sFile, Config);
			// oRoot comes from the valid file before it is overwritten with broken XML, and every
			// node and attribute check below uses it.
			XmlNode oRoot = XmlUtils.LoadXMLFromFile(sFile, "config").DocumentElement;
			Assert.Equal("CONFIG", XmlUtils.LoadXMLDomFromFile(sFile).DocumentElement.Name);
			// An unclosed root element makes both file loaders fail with a parse message rather
			// than a load message.
			File.WriteAllText(sFile, "<CONFIG>");
			Assert.Contains("Parse error loading config", Assert.ThrowsAny<Exception>(() => XmlUtils.LoadXMLFromFile(sFile, "config")).Message);
			Assert.Contains("Failed to parse xml", Assert.ThrowsAny<Exception>(() => XmlUtils.LoadXMLDomFromFile(sFile)).Message);
			// This exclusive open would throw if either loader still held the file open. Deleting
			// the file makes the next loads report a load failure instead of a parse error.
			new FileStream(sFile, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
			File.Delete(sFile);
			Assert.Equal("Failed to load config from " + sFile, Assert.ThrowsAny<Exception>(() => XmlUtils.LoadXMLFromFile(sFile, "config")).Message);
			Assert.Throws<Exception>(() => XmlUtils.LoadXMLDomFromFile(sFile));
			Assert.Equal("CONFIG", XmlUtils.LoadXMLFromString(Config, "config").DocumentElement.Name);
			// The string loader names *XMLString* as the source in its error.
			Assert.Equal("Parse error loading config from *XMLString*", Assert.ThrowsAny<Exception>(() => XmlUtils.LoadXMLFromString("<A>", "config")).Message);

			Assert.Equal("LAYER", XmlUtils.GetNode(oRoot, "test", "LAYER").Name);
			// With false as the fourth argument, a missing node returns null. By default it throws
			// with the path and context in the message.
			Assert.Null(XmlUtils.GetNode(oRoot, "test", "NONE", false));
			Assert.Equal("NONE node not found in test", Assert.Throws<Exception>(() => XmlUtils.GetNode(oRoot, "test", "NONE")).Message);
			Assert.Equal("Malformed XPath \"[\" in test", Assert.Throws<Exception>(() => XmlUtils.GetNode(oRoot, "test", "[")).Message);
			Assert.Throws<Exception>(() => XmlUtils.GetNode(null, "test", "LAYER"));
			// Only the first LAYER has FIELD children, so the count is 2.
			Assert.Equal(2, XmlUtils.GetNodes(oRoot, "test", "LAYER/FIELD").Count);
			Assert.Empty(XmlUtils.GetNodes(oRoot, "test", "NONE", false).Cast<XmlNode>());
			Assert.Throws<Exception>(() => XmlUtils.GetNodes(oRoot, "test", "NONE"));

			// "LAYER" resolves to the first match, whose count is 3.
			Assert.Equal(3, XmlUtils.ExtractAttributeValueAsInt(oRoot, "test", "LAYER", "count"));
			Assert.Equal(7, XmlUtils.ExtractAttributeValueAsInt(oRoot, "test", "LAYER", "missing", false, 7));
			// XPath indexes start at 1, so LAYER[2] is Valves. Its count "x" fails to parse, and
			// the message names the value, context, path and attribute.
			Assert.Equal("Failed to parse integer(x) at test:  LAYER[2] node, count attribute", Assert.Throws<Exception>(() => XmlUtils.ExtractAttributeValueAsInt(oRoot, "test", "LAYER[2]", "count")).Message);
			Assert.Equal(2.5, XmlUtils.ExtractAttributeValueAsDouble(oRoot, "test", "LAYER", "scale"));
			Assert.Equal(0.5, XmlUtils.ExtractAttributeValueAsDouble(oRoot, "test", "LAYER[2]", "scale", false, 0.5));
			Assert.Throws<Exception>(() => XmlUtils.ExtractAttributeValueAsDouble(oRoot, "test", "LAYER[2]", "name"));
			// "YES" matches the true value "yes", so the comparison ignores case. A missing
			// attribute reads as false, and with no true value given, "YES" is also false.
			Assert.True(XmlUtils.ExtractAttributeValueAsBool(oRoot, "test", "LAYER", "on", "yes"));
			Assert.False(XmlUtils.ExtractAttributeValueAsBool(oRoot, "test", "LAYER[2]", "on", "yes"));
			Assert.False(XmlUtils.ExtractAttributeValueAsBool(oRoot, "test", "LAYER", "on"));
			Assert.True(XmlUtils.ExtractAttributeValueAsBool(XmlUtils.LoadXMLFromString("<V ok=\"1\"/>", "v").DocumentElement, "test", null, "ok"));
			Assert.Equal("Valves", XmlUtils.ExtractAttributeValueAsString(oRoot, "test", "LAYER[2]", "name"));
			// A null path reads from the given node itself. The error names that node by its
			// generated path.
			Assert.Equal("LAYER/FIELD @missing attribute not found in test", Assert.Throws<Exception>(() => XmlUtils.ExtractAttributeValueAsString(oRoot.FirstChild.FirstChild, "test", null, "missing")).Message);
			Assert.Equal("def", XmlUtils.ExtractAttributeValueAsString(oRoot, "test", "NONE", "name", false, "def"));

			// With the case-insensitive flag, "Line" matches "LINE" and is returned as written in
			// the document. Without the flag, the same value is rejected.
			Assert.Equal("Line", XmlUtils.ExtractAttributeValueAsStringFromList(oRoot, "test", "LAYER", "kind", "POINT,LINE", ',', true));
			Assert.Contains("has invalid value (\"Line\")", Assert.Throws<Exception>(() => XmlUtils.ExtractAttributeValueAsStringFromList(oRoot, "test", "LAYER", "kind", "Point|Area", '|', false)).Message);
			// The later flag set to true lets a missing attribute return the default null. Set to
			// false or left out, the call throws.
			Assert.Null(XmlUtils.ExtractAttributeValueAsStringFromList(oRoot, "test", "LAYER[2]", "kind", "Point", ',', false, true, null));
			Assert.Throws<Exception>(() => XmlUtils.ExtractAttributeValueAsStringFromList(oRoot, "test", "LAYER[2]", "kind", "Point", ',', false, false, null));
			Assert.Throws<Exception>(() => XmlUtils.ExtractAttributeValueAsStringFromList(oRoot, "test", "LAYER[2]", "kind", "Point", ',', false));

			Assert.Equal("b", XmlUtils.FindSubNode(oRoot.FirstChild, "FIELD", "id", "b").Attributes["id"].Value);
			Assert.Null(XmlUtils.FindSubNode(oRoot.FirstChild, "FIELD", "id", "c"));
			// The first LAYER's kind is "Line", so no LAYER matches "Area".
			Assert.Null(XmlUtils.FindSubNode(oRoot, "LAYER", "kind", "Area"));
			// The path starts below the root element and has no index: the last FIELD gives
			// "LAYER/FIELD".
			Assert.Equal("LAYER/FIELD", XmlUtils.GetXPathForNode(oRoot.FirstChild.LastChild));

			// The text covers all five markup characters, line breaks and an already-escaped
			// entity. The round trip only succeeds if "&" is escaped so that "&lt;" survives
			// unchanged.
			const string sText = "a < b & \"c\" > 'd'\n\r\n&lt;";
			string sEscaped = XmlUtils.XmlEscapeString(sText);
			// Line breaks become character references, which XML attribute normalization keeps
			// while turning literal breaks into spaces.
			Assert.Equal("a &lt; b &amp; &quot;c&quot; &gt; &apos;d&apos;&#xa;&#xd;&#xa;&amp;lt;", sEscaped);
			Assert.Equal(sText, XmlUtils.XmlUnEscapeString(sEscaped));
			Assert.Null(XmlUtils.XmlEscapeString(null));
			Assert.Equal(12, XmlUtils.TryIntParse("12", "s"));
			Assert.Equal(-1.5, XmlUtils.TryDoubleParse("-1.5", "s"));
			Assert.Equal("Failed to parse double(z) at s", Assert.Throws<Exception>(() => XmlUtils.TryDoubleParse("z", "s")).Message);

			// The string has two top-level elements. Reaching Q at the end shows the reader
			// accepts a fragment and that the attribute getters do not move it.
			XmlTextReader oReader = XmlUtils.ReadXml("<P x=\"1.5\" n=\"4\" on=\"Y\" s=\"t\"/><Q/>");
			oReader.Read();
			Assert.Equal(1.5, XmlUtils.GetAttributeValueAsDouble(oReader, "x", null));
			Assert.Equal(4, XmlUtils.GetAttributeValueAsInt(oReader, "n", null));
			// x is 1.5, not an integer, so the int getter returns its default 9. The double
			// getter, by contrast, throws on a missing attribute with a null default.
			Assert.Equal(9, XmlUtils.GetAttributeValueAsInt(oReader, "x", 9));
			Assert.True(XmlUtils.GetAttributeValueAsBool(oReader, "on", null, "y"));
			Assert.True(XmlUtils.GetAttributeValueAsBool(oReader, "none", true, null));
			Assert.Equal("t", XmlUtils.GetAttributeValueAsString(oReader, "s", null));
			Assert.Equal("def", XmlUtils.GetAttributeValueAsString(oReader, "none", "def"));
			Assert.Throws<Exception>(() => XmlUtils.GetAttributeValueAsDouble(oReader, "none", null));
			// "t" with no true value and a null default throws.
			Assert.Throws<Exception>(() => XmlUtils.GetAttributeValueAsBool(oReader, "s", null, null));
			oReader.Read();
			Assert.Equal("Q", oReader.Name);
		}

		[Fact]
		public void DecimalsAreReadAndWrittenWithAPointUnderAnyCulture()
		{
			System.Globalization.CultureInfo oCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
			// de-DE uses a comma as the decimal separator, so any culture-dependent parse or
			// format would break the asserts below.
			System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
			try
			{
				XmlNode oRoot = XmlUtils.LoadXMLFromString(Config, "config").DocumentElement;
				Assert.Equal(2.5, XmlUtils.ExtractAttributeValueAsDouble(oRoot, "test", "LAYER", "scale"));
				Assert.Equal(0.5, XmlUtils.ExtractAttributeValueAsDouble(oRoot, "test", "LAYER[2]", "scale", false, 0.5));
				XmlTextReader oReader = XmlUtils.ReadXml("<P x=\"1.5\"/>");
				oReader.Read();
				Assert.Equal(1.5, XmlUtils.GetAttributeValueAsDouble(oReader, "x", null));
				// Every coordinate and scale has a fractional part, so each would show a comma if
				// it were formatted with the current culture.
				MapExtent oExtent = new MapExtent(0.5, 2, 3, 4.5) { Validity = new ExtentValidity(true, 2500.5, 12) };
				MapExtent oRead = new MapExtent();
				oRead.FromXML(oExtent.ToXML());
				Assert.Equal(new[] { 0.5, 4.5, 2500.5 }, new[] { oRead.Min.X, oRead.Max.Y, oRead.Validity.Scale });
				MapEvent oEvent = new MapEvent();
				oEvent.Request.BufferDistance = 2.5;
				MapTileDataset oTiles = new MapTileDataset { Name = "t" };
				oTiles.AddImage("0-0.png", oExtent);
				string sXML = oExtent.ToXML() + new MapMarker("T", "1", "", "", false) { Points = { new MapPoint(0.5, 0.5) } }.ToXML() + oEvent.ToXML()
					+ new MapLayer { Opacity = 0.5 }.ToXML() + oTiles.ToXML() + new MapQuery { BufferDistance = 0.5 }.ToXML() + new MapConfigHelp { FullExtent = oExtent }.ToXML();
				// ",5" could only appear if one of the fractional values set above were written
				// with the culture's separator.
				Assert.DoesNotContain(",5", sXML);
			}
			finally
			{
				// The saved culture is put back even when an assert fails, so other code on this
				// thread does not inherit de-DE.
				System.Threading.Thread.CurrentThread.CurrentCulture = oCulture;
			}
		}
	}
}
