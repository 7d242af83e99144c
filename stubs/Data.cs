// Stand-in for the Welririx application framework (Welririx.Core.Data): schema tables that
// hold their rows in memory, and the operatives that a component load matches them by.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Welririx.Core.Data
{
    public class SchemaColumn
    {
        internal readonly Type m_oEnumType;

        /// <param name="enumType">The enum that the column's character stands for, if any.</param>
        public SchemaColumn(string name, string commonId, DbType dbType, string fKey = null, Type enumType = null)
        {
            Name = name;
            CommonID = commonId;
            DbType = dbType;
            FKey = fKey;
            m_oEnumType = enumType;
        }

        public string Name { get; }
        public string CommonID { get; }
        public DbType DbType { get; }
        /// <summary>The moniker, less its leading "Welririx.", of the table that the column refers to.</summary>
        public string FKey { get; }

        internal object DefaultValue
        {
            get
            {
                switch (DbType)
                {
                    case DbType.Int16: case DbType.Int32: case DbType.Int64: case DbType.Byte:
                    case DbType.UInt32: case DbType.UInt64:
                        return 0;
                    case DbType.Decimal: case DbType.Double: case DbType.Single:
                        return 0d;
                    case DbType.Date: case DbType.DateTime:
                        return NullDefault.DateTimeDefault;
                    default:
                        return "";
                }
            }
        }
    }

    public class SchemaColumnCollection : List<SchemaColumn>
    {
        public SchemaColumn GetByName(string name)
        {
            return Find(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public SchemaColumn GetByCommonId(string commonId)
        {
            return Find(c => c.CommonID == commonId);
        }
    }

    public class IDColumn
    {
        internal IDColumn(string column)
        {
            Column = column;
        }

        public string Column { get; }
    }

    /// <summary>A table: its first column is the primary key; its rows are kept in memory.</summary>
    public class SchemaTable
    {
        internal readonly string[] m_sLocatingProperties;
        internal readonly string m_sChildProperty;
        internal readonly string m_sParentProperty;

        /// <param name="idColumns">The business key columns.</param>
        /// <param name="locatingProperties">Given, the table's components are GIS components locating through these properties (none when empty).</param>
        /// <param name="childProperty">For an agency table, its property that holds the parent's parentProperty.</param>
        public SchemaTable(string name, string moniker, string commonId, SchemaColumn[] columns, string[] idColumns,
            string[] locatingProperties = null, string childProperty = null, string parentProperty = null)
        {
            Name = name;
            Moniker = moniker;
            CommonID = commonId;
            Columns = new SchemaColumnCollection();
            Columns.AddRange(columns);
            PrimaryKeyColl = new List<string> { columns[0].Name };
            IDColumns = new List<IDColumn>(Array.ConvertAll(idColumns, c => new IDColumn(c)));
            m_sLocatingProperties = locatingProperties;
            m_sChildProperty = childProperty;
            m_sParentProperty = parentProperty;
        }

        public string Name { get; }
        public string Moniker { get; }
        public string CommonID { get; }
        public SchemaColumnCollection Columns { get; }
        public List<string> PrimaryKeyColl { get; }
        public List<IDColumn> IDColumns { get; }
        public List<Dictionary<string, object>> Rows { get; } = new List<Dictionary<string, object>>();

        internal static bool SameValue(object a, object b)
        {
            return string.Equals(Convert.ToString(a, CultureInfo.InvariantCulture), Convert.ToString(b, CultureInfo.InvariantCulture));
        }
    }

    public class DataStore
    {
        private readonly SchemaTable m_oTable;

        internal DataStore(SchemaTable table)
        {
            m_oTable = table;
        }

        public bool ColumnExists(string name)
        {
            return m_oTable.Columns.GetByName(name) != null;
        }
    }

    public enum ComparisonOperator
    {
        Equal
    }

    public class IDOperativeByCommonID
    {
        /// <param name="idName">"TABLECOMMONID.COLUMNCOMMONID"</param>
        public IDOperativeByCommonID(string productFamily, string idName, ComparisonOperator comparison, object value)
        {
            ColumnCommonID = idName.Substring(idName.IndexOf('.') + 1);
            Value = value;
        }

        internal string ColumnCommonID { get; }
        internal object Value { get; }
    }

    public class DBOperativeCollection : List<IDOperativeByCommonID>
    {
    }
}
