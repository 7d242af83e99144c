/*
 * Checks the QAQC data types: XML store and load of records and type lists, XmlSerializer and
 * BinaryFormatter round trips of the argument classes, the ReadOnly and Synchronized wrappers of
 * four typed collections, and QAQCRecord equality. CheckWrappers and CheckWaitsForWriter are
 * generic and receive each collection's static factory methods, so all four collections are held
 * to the same contract. The Held subclasses and the two static events let a test pause a writer
 * inside Add while another thread reads.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Welririx.GIS;
using Xunit;

namespace Welririx.GIS.Tests
{
	public class QAQCTests
	{
		/// <summary>
		/// nameValues is read as name, value pairs; the integer division drops a trailing name that
		/// has no value.
		/// </summary>
		private static QAQCRecord Record(string layer, DataInconsistencyType type, params string[] nameValues)
		{
			QAQCRecord oRecord = new QAQCRecord { Layername = layer, DataInconsistencyType = type, Fields = new QAQCFields() };
			oRecord.Fields.Fields = Enumerable.Range(0, nameValues.Length / 2).Select(i => new QAQCField { n = nameValues[2 * i], v = nameValues[2 * i + 1] }).ToArray();
			return oRecord;
		}

		[Fact]
		public void RecordsArgsAndCollectionsRoundTrip()
		{
			QAQCRecords oRecords = new QAQCRecords { Items = new[] { Record("Mains", DataInconsistencyType.GISOrphans, "FEATUREID", "f1"), Record("Valves", DataInconsistencyType.AttributeDifference, "COMPKEY", "7") } };
			QAQCRecords oReadRecords = QAQCRecords.Load(oRecords.StoreToString());
			Assert.Equal(DataInconsistencyType.AttributeDifference, oReadRecords.Items[1].DataInconsistencyType);
			// The item arrays are compared with QAQCRecord.Equals, whose rules are checked in the
			// last test.
			Assert.Equal(oRecords.Items, oReadRecords.Items);
			WelririxTypes oTypes = WelririxTypes.Load(new WelririxTypes { Items = new[] { new WelririxType { Type = 12, RuntimeFlag = true, Result = "ok" }, new WelririxType { Type = 21 } } }.StoreToString());
			Assert.Equal(new[] { 12, 21 }, oTypes.Items.Select(t => t.Type));
			Assert.True(oTypes.Items[0].RuntimeFlag);

			LayerArgs oLayer = new LayerArgs { FeatureClass = "wMain", WelririxObjtype = 21, Geomtype = WelririxGeometryType.Linear, Datasettype = QAQCDataSetType.SelectedByWelririxType, Unittypes = new UnittypeCollection { "MAIN", "LATERAL" }, Mappings = new FieldMappingCollection() };
			oLayer.Mappings.Add(new FieldMapping { Name = "DIAMETER", Tag = "DIA", Type = GISFieldType.Int32, Length = 4, IsAgencyField = true, TableAlias = "COMPWMN" });
			GISRecord oRecord = new GISRecord { Comptype = 21, LayerName = "wMain", SyncDirectionType = SyncDirectionType.ApplyAndSync };
			oRecord.FieldCol.Add(new GISField("UNITID", "M-1"));
			oRecord.FieldCol.Add(new GISField("DIAMETER", 8) { SyncDirection = SyncDirectionType.FromGIS });
			GISQAQCArgs oArgs = new GISQAQCArgs { LayerArgsList = new LayerArgsCollection { oLayer }, Records = new GISRecordCollection(new[] { oRecord }), MaxQAQCRecords = 50, EnableGISVersioning = true };

			// XmlSerializer needs public parameterless constructors and settable public members on
			// every type in the graph, including the custom collections.
			XmlSerializer oSerializer = new XmlSerializer(typeof(GISQAQCArgs));
			StringWriter oWriter = new StringWriter();
			oSerializer.Serialize(oWriter, oArgs);
			GISQAQCArgs oRead = (GISQAQCArgs)oSerializer.Deserialize(new StringReader(oWriter.ToString()));
			Assert.Equal(50, oRead.MaxQAQCRecords);
			Assert.True(oRead.EnableGISVersioning);
			LayerArgs oReadLayer = oRead.LayerArgsList.Single();
			Assert.Equal(new[] { "MAIN", "LATERAL" }, oReadLayer.Unittypes);
			Assert.Equal(WelririxGeometryType.Linear, oReadLayer.Geomtype);
			FieldMapping oMapping = oReadLayer.Mappings[0];
			Assert.Equal(new object[] { "DIAMETER", "DIA", GISFieldType.Int32, 4, true, "COMPWMN" }, new object[] { oMapping.Name, oMapping.Tag, oMapping.Type, oMapping.Length, oMapping.IsAgencyField, oMapping.TableAlias });
			GISRecord oReadRecord = oRead.Records[0];
			Assert.Equal(SyncDirectionType.ApplyAndSync, oReadRecord.SyncDirectionType);
			Assert.Equal("M-1", oReadRecord.FindField("UNITID").Value);
			Assert.Equal(SyncDirectionType.FromGIS, oReadRecord.FindField("DIAMETER").SyncDirection);
			// FindField returns null for a name that is not present.
			Assert.Null(oReadRecord.FindField("NONE"));
			MemoryStream oStream = new MemoryStream();
			// BinaryFormatter only accepts types marked serializable, so FieldMapping has to stay
			// that way.
			new BinaryFormatter().Serialize(oStream, oLayer.Mappings[0]);
			oStream.Position = 0;
			Assert.Equal("COMPWMN", ((FieldMapping)new BinaryFormatter().Deserialize(oStream)).TableAlias);

			// Each wrapper check runs on a fresh empty collection with one item of its element
			// type.
			CheckWrappers(new GISRecordCollection(), GISRecordCollection.ReadOnly, GISRecordCollection.Synchronized, new GISRecord());
			CheckWrappers(new GISFieldCollection(), GISFieldCollection.ReadOnly, GISFieldCollection.Synchronized, new GISField());
			CheckWrappers(new FieldMappingCollection(), FieldMappingCollection.ReadOnly, FieldMappingCollection.Synchronized, new FieldMapping());
			CheckWrappers(new AssociationSettingCollection(), AssociationSettingCollection.ReadOnly, AssociationSettingCollection.Synchronized, new AssociationSetting());
		}

		/// <summary>
		/// Checks that both wrappers share storage with the list they wrap rather than copying it.
		/// </summary>
		private static void CheckWrappers<T>(T list, Func<T, T> readOnly, Func<T, T> synchronized, object item) where T : class, IList
		{
			T oSync = synchronized(list);
			// An item added through the synchronized wrapper must appear at index 0 of the
			// underlying list.
			oSync.Add(item);
			Assert.True(oSync.IsSynchronized);
			Assert.Same(item, list[0]);
			T oReadOnly = readOnly(list);
			Assert.True(oReadOnly.IsReadOnly);
			Assert.Same(item, oReadOnly[0]);
			// The read-only wrapper rejects Add and Clear with NotSupportedException and leaves
			// the single item in place.
			Assert.Throws<NotSupportedException>(() => oReadOnly.Add(item));
			Assert.Throws<NotSupportedException>(() => oReadOnly.Clear());
			Assert.Single(list);
			// ReadOnly of null must throw ArgumentNullException instead of building a wrapper.
			Assert.Throws<ArgumentNullException>(() => readOnly(null));
			// Cloning the synchronized wrapper keeps the same item references.
			Assert.Same(item, ((T)((ICloneable)oSync).Clone())[0]);
			// T must have a constructor taking a collection, which here copies the read-only
			// wrapper's items.
			Assert.Same(item, ((T)Activator.CreateInstance(typeof(T), oReadOnly))[0]);
			// A null entry is allowed; Contains and IndexOf must skip it, and removing the item
			// leaves only the null at index 0.
			list.Insert(0, null);
			Assert.True(list.Contains(item) && list.IndexOf(item) == 1);
			list.Remove(item);
			Assert.Null(list[0]);
		}

		/// <summary>
		/// s_oEntered signals that a writer is inside Add and s_oRelease lets it finish; being
		/// static they are shared, so CheckWaitsForWriter resets both before each use.
		/// </summary>
		private static readonly ManualResetEventSlim s_oEntered = new ManualResetEventSlim(), s_oRelease = new ManualResetEventSlim();

		private static void Hold()
		{
			s_oEntered.Set();
			s_oRelease.Wait();
		}

		/// <summary>
		/// Each subclass overrides Add to block in Hold before adding, so the synchronized
		/// wrapper's call stays inside Add until released.
		/// </summary>
		private class HeldRecords : GISRecordCollection { public override int Add(GISRecord x) { Hold(); return base.Add(x); } }
		private class HeldFields : GISFieldCollection { public override int Add(GISField x) { Hold(); return base.Add(x); } }
		private class HeldMappings : FieldMappingCollection { public override int Add(FieldMapping x) { Hold(); return base.Add(x); } }
		private class HeldSettings : AssociationSettingCollection { public override int Add(AssociationSetting x) { Hold(); return base.Add(x); } }

		[Fact]
		public void SynchronizedWrappersWaitForAWriter()
		{
			CheckWaitsForWriter<GISRecordCollection>(new HeldRecords(), GISRecordCollection.Synchronized, new GISRecord());
			CheckWaitsForWriter<GISFieldCollection>(new HeldFields(), GISFieldCollection.Synchronized, new GISField());
			CheckWaitsForWriter<FieldMappingCollection>(new HeldMappings(), FieldMappingCollection.Synchronized, new FieldMapping());
			CheckWaitsForWriter<AssociationSettingCollection>(new HeldSettings(), AssociationSettingCollection.Synchronized, new AssociationSetting());
		}

		/// <summary>
		/// Starts Add on a worker, waits until it is inside Add, then reads Count through the same
		/// wrapper; a count of 1 shows Count waited for the writer, since a read without the shared
		/// lock would see 0.
		/// </summary>
		private static void CheckWaitsForWriter<T>(T list, Func<T, T> synchronized, object item) where T : class, IList
		{
			s_oEntered.Reset();
			s_oRelease.Reset();
			T oSync = synchronized(list);
			Task oAdd = Task.Run(() => oSync.Add(item));
			s_oEntered.Wait();
			// The release comes 200 ms later, so the main thread reaches Count while the writer
			// still holds the lock.
			Task.Delay(200).ContinueWith(t => s_oRelease.Set());
			int iCount = oSync.Count;
			oAdd.Wait();
			Assert.Equal(1, iCount);
		}

		[Fact]
		public void RecordEqualityByKeyAndTypeForAttributeDifferencesElseByFeatureID()
		{
			// For attribute differences, records compare by trimmed COMPTYPE and COMPKEY in any
			// field order; DIAMETER 8 against 10 does not matter.
			QAQCRecord oA = Record("Mains", DataInconsistencyType.AttributeDifference, "COMPTYPE", "21 ", "COMPKEY", "7", "DIAMETER", "8");
			QAQCRecord oB = Record("Mains", DataInconsistencyType.AttributeDifference, "COMPKEY", " 7", "COMPTYPE", "21", "DIAMETER", "10");
			Assert.True(oA.Equals(oB));
			// Without a COMPKEY field the records are not equal.
			Assert.False(oA.Equals(Record("Mains", DataInconsistencyType.AttributeDifference, "COMPTYPE", "21", "ADDRKEY", "8")));
			Assert.False(oA.Equals(Record("Valves", DataInconsistencyType.AttributeDifference, "COMPTYPE", "21", "COMPKEY", "7")));
			// When one side is an attribute difference, a ChangedKeys record with the same type
			// and key is equal in both directions.
			QAQCRecord oChanged = Record("Mains", DataInconsistencyType.ChangedKeys, "COMPTYPE", "21", "COMPKEY", "7", "FEATUREID", "f1");
			Assert.True(oChanged.Equals(oA) && oA.Equals(oChanged));

			// Records that are not attribute differences compare by FEATUREID, with the field name
			// and value matched ignoring case and surrounding spaces.
			QAQCRecord oC = Record("Mains", DataInconsistencyType.GISOrphans, "FEATUREID", "abc", "X", "1");
			Assert.True(oC.Equals(Record("Mains", DataInconsistencyType.ChangedKeys, "FeatureId", " ABC")));
			Assert.False(oC.Equals(Record("Mains", DataInconsistencyType.GISOrphans, "FEATUREID", "abd")));
			// The same value under COMPKEY does not count; only the feature ID field does.
			Assert.False(oC.Equals(Record("Mains", DataInconsistencyType.GISOrphans, "COMPKEY", "abc")));
			// Comparing with an object that is not a record gives false.
			Assert.False(oC.Equals("Mains"));

			// Hash codes must agree with Equals, so records with swapped field order and padded
			// values hash alike.
			Assert.Equal(oA.GetHashCode(), oB.GetHashCode());
			Assert.Equal(oC.GetHashCode(), Record("Mains", DataInconsistencyType.ChangedKeys, "FeatureId", " ABC").GetHashCode());
		}
	}
}
