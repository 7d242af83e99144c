// Stand-in for the Welririx application framework (Welririx.Core.Business): components
// that read and write the rows of their in-memory schema table.
using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core.AccessControl;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
    [Flags]
    public enum ComponentBatchFlags
    {
        None = 0,
        BypassWorkflow = 1
    }

    public interface IComponent
    {
        object PrimaryKey { get; set; }
        bool IsLoaded { get; }
        IAccessUser UserInfo { get; }
        string MonikerName { get; }
        string PrettyName { get; }
        ComponentBatchFlags BatchFlags { get; set; }
        string TablesProductFamily { get; }
        List<IDColumn> IDColumns { get; }
        DataStore UnderlyingDataStore { get; }
        SchemaTable GetTheSchemaTable();
        Result LoadByKey();
        Result Load();
        Result Load(string[] properties, DBOperativeCollection operatives, string orderBy, bool lockRows);
        object GetDataValue(string column);
        void SetDataValue(string column, object value);
        object GetProperty(string commonId);
        T GetProperty<T>(string commonId);
        Result SetProperty(string commonId, object value);
        bool IsDirty();
        Result Update();
        Result Add();
        Result Clear();
    }

    public interface IEnhancedComponent : IComponent
    {
        string ChildProperty { get; }
        string ParentProperty { get; }
    }

    public interface IComponentCode
    {
        string Code { get; }
    }

    public interface IComponentCollection : IEnumerable
    {
        Result Load();
    }

    internal interface IAttachable
    {
        void Attach(SchemaTable table, IAccessUser user);
    }

    /// <summary>A component over one row of its table; its code is its first ID column.</summary>
    public class Component : IEnhancedComponent, IComponentCode, IAttachable
    {
        private SchemaTable m_oTable;
        private IAccessUser m_oUser;
        private Dictionary<string, object> m_oValues;
        private bool m_bLoaded;
        private bool m_bDirty;

        void IAttachable.Attach(SchemaTable table, IAccessUser user)
        {
            m_oTable = table;
            m_oUser = user;
            Reset(null);
        }

        internal void Reset(Dictionary<string, object> row)
        {
            m_oValues = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (SchemaColumn column in m_oTable.Columns)
            {
                object value;
                m_oValues[column.Name] = row != null && row.TryGetValue(column.Name, out value) && value != null ? value : column.DefaultValue;
            }
            m_bLoaded = row != null;
            m_bDirty = false;
        }

        private string KeyColumn
        {
            get { return m_oTable.PrimaryKeyColl[0]; }
        }

        public object PrimaryKey
        {
            get { return m_oValues[KeyColumn]; }
            set { m_oValues[KeyColumn] = value; }
        }

        public bool IsLoaded { get { return m_bLoaded; } }
        public IAccessUser UserInfo { get { return m_oUser; } }
        public string MonikerName { get { return m_oTable.Moniker; } }
        public string PrettyName { get { return m_oTable.Moniker.Substring(m_oTable.Moniker.LastIndexOf('.') + 1); } }
        public ComponentBatchFlags BatchFlags { get; set; }
        public string TablesProductFamily { get { return m_oTable.Moniker.Split('.')[1]; } }
        public List<IDColumn> IDColumns { get { return m_oTable.IDColumns; } }
        public DataStore UnderlyingDataStore { get { return new DataStore(m_oTable); } }
        public string ChildProperty { get { return m_oTable.m_sChildProperty; } }
        public string ParentProperty { get { return m_oTable.m_sParentProperty; } }

        public string Code
        {
            get { return Convert.ToString(m_oValues[IDColumns.Count > 0 ? IDColumns[0].Column : KeyColumn]); }
        }

        public SchemaTable GetTheSchemaTable()
        {
            return m_oTable;
        }

        private Result LoadWhere(Predicate<Dictionary<string, object>> match)
        {
            Dictionary<string, object> row = m_oTable.Rows.Find(match);
            if (row == null)
            {
                m_bLoaded = false;
                return new Result(0, ResultSeverity.Success, "", true);
            }
            Reset(row);
            return Result.Success;
        }

        public Result LoadByKey()
        {
            object key = PrimaryKey;
            return LoadWhere(r => r.ContainsKey(KeyColumn) && SchemaTable.SameValue(r[KeyColumn], key));
        }

        public Result Load()
        {
            if (!SchemaTable.SameValue(PrimaryKey, 0) && !SchemaTable.SameValue(PrimaryKey, ""))
                return LoadByKey();
            Dictionary<string, object> ids = new Dictionary<string, object>();
            foreach (IDColumn id in IDColumns)
                ids[id.Column] = m_oValues[id.Column];
            return LoadWhere(r => Matches(r, ids));
        }

        public Result Load(string[] properties, DBOperativeCollection operatives, string orderBy, bool lockRows)
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (IDOperativeByCommonID operative in operatives)
            {
                SchemaColumn column = m_oTable.Columns.GetByCommonId(operative.ColumnCommonID);
                if (column == null)
                    return new Result(-1, ResultSeverity.Error, "No column " + operative.ColumnCommonID + " in " + m_oTable.Name);
                values[column.Name] = KeyOf(operative.Value);
            }
            return LoadWhere(r => Matches(r, values));
        }

        private static bool Matches(Dictionary<string, object> row, Dictionary<string, object> values)
        {
            foreach (KeyValuePair<string, object> value in values)
            {
                object stored;
                if (!row.TryGetValue(value.Key, out stored) || !SchemaTable.SameValue(stored, value.Value))
                    return false;
            }
            return true;
        }

        private static object KeyOf(object value)
        {
            IComponent component = value as IComponent;
            return component != null ? component.PrimaryKey : value;
        }

        public object GetDataValue(string column)
        {
            return m_oValues[column];
        }

        public void SetDataValue(string column, object value)
        {
            object old;
            m_oValues.TryGetValue(column, out old);
            m_bDirty |= !SchemaTable.SameValue(old, value);
            m_oValues[column] = value;
        }

        /// <summary>A column that refers to another table gives that table's component; an enum column its enum.</summary>
        public object GetProperty(string commonId)
        {
            SchemaColumn column = m_oTable.Columns.GetByCommonId(commonId);
            if (column == null)
                return null;
            object value = m_oValues[column.Name];
            if (column.FKey != null)
            {
                IComponent component = ServerApplication.NewComponent("Welririx." + column.FKey, m_oUser);
                if (!SchemaTable.SameValue(value, 0) && !SchemaTable.SameValue(value, ""))
                {
                    component.PrimaryKey = value;
                    component.LoadByKey();
                }
                return component;
            }
            return column.m_oEnumType != null ? ToType(value, column.m_oEnumType) : value;
        }

        public T GetProperty<T>(string commonId)
        {
            return (T)ToType(GetProperty(commonId), typeof(T));
        }

        private static object ToType(object value, Type type)
        {
            if (type.IsEnum && !(value is Enum))
            {
                string text = Convert.ToString(value);
                return Enum.ToObject(type, text.Length > 0 ? text[0] : 0);
            }
            return type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);
        }

        public Result SetProperty(string commonId, object value)
        {
            SchemaColumn column = m_oTable.Columns.GetByCommonId(commonId);
            if (column == null)
                return new Result(-1, ResultSeverity.Error, "No property " + commonId + " in " + m_oTable.Name);
            if (value is Enum)
                value = ((char)Convert.ToInt32(value)).ToString();
            SetDataValue(column.Name, KeyOf(value));
            return Result.Success;
        }

        public bool IsDirty()
        {
            return m_bDirty;
        }

        public Result Update()
        {
            int index = m_oTable.Rows.FindIndex(r => r.ContainsKey(KeyColumn) && SchemaTable.SameValue(r[KeyColumn], PrimaryKey));
            if (index < 0)
                return new Result(-1, ResultSeverity.Error, PrettyName + " " + PrimaryKey + " does not exist.");
            m_oTable.Rows[index] = new Dictionary<string, object>(m_oValues);
            m_bDirty = false;
            return Result.Success;
        }

        public Result Add()
        {
            if (PrimaryKey is int && (int)PrimaryKey == 0)
            {
                int max = 0;
                foreach (Dictionary<string, object> row in m_oTable.Rows)
                    max = Math.Max(max, Converter.CastToInt(row[KeyColumn]));
                PrimaryKey = max + 1;
            }
            m_oTable.Rows.Add(new Dictionary<string, object>(m_oValues));
            m_bLoaded = true;
            m_bDirty = false;
            return Result.Success;
        }

        public Result Clear()
        {
            Reset(null);
            return Result.Success;
        }
    }

    /// <summary>A component whose table declares locating properties.</summary>
    public class GISComponent : Component, GISLib.IGISComponent
    {
        public string[] LocatingProperties
        {
            get
            {
                string[] properties = GetTheSchemaTable().m_sLocatingProperties;
                return properties.Length == 0 ? null : (string[])properties.Clone();
            }
        }
    }

    /// <summary>The components of all the rows of a table.</summary>
    public class ComponentCollection : IComponentCollection, IAttachable
    {
        private SchemaTable m_oTable;
        private IAccessUser m_oUser;
        private readonly List<Component> m_oItems = new List<Component>();

        void IAttachable.Attach(SchemaTable table, IAccessUser user)
        {
            m_oTable = table;
            m_oUser = user;
        }

        public Result Load()
        {
            m_oItems.Clear();
            foreach (Dictionary<string, object> row in m_oTable.Rows)
            {
                Component item = new Component();
                ((IAttachable)item).Attach(m_oTable, m_oUser);
                item.Reset(row);
                m_oItems.Add(item);
            }
            return Result.Success;
        }

        public IEnumerator GetEnumerator()
        {
            return m_oItems.GetEnumerator();
        }
    }
}
