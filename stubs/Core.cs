// Stand-in for the Welririx application framework (Welririx.Core): an in-memory host
// whose components are rows of tables registered with ServerApplication.RegisterTable.
using System;
using System.Collections.Generic;
using System.Globalization;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.Core
{
    public enum ResultSeverity
    {
        Success,
        Information,
        Warning,
        Error,
        Severe,
        Critical
    }

    /// <summary>The outcome of a framework call; messages of combined results are joined.</summary>
    public class Result
    {
        private readonly int m_iCode;
        private readonly ResultSeverity m_eSeverity;
        private readonly string m_sMessage;
        private readonly bool m_bNoDataFound;

        public Result() : this(0, ResultSeverity.Success, "") { }

        public Result(int code, ResultSeverity severity, string message) : this(code, severity, message, null) { }

        public Result(int code, ResultSeverity severity, string message, Exception exception)
        {
            m_iCode = code;
            m_eSeverity = severity;
            m_sMessage = exception == null ? message : message + " " + exception.Message;
        }

        internal Result(int code, ResultSeverity severity, string message, bool noDataFound) : this(code, severity, message)
        {
            m_bNoDataFound = noDataFound;
        }

        public static Result Success
        {
            get { return new Result(); }
        }

        public bool IsSuccess
        {
            get { return m_eSeverity < ResultSeverity.Error; }
        }

        public bool IsNoDataFound
        {
            get { return m_bNoDataFound; }
        }

        public static Result operator +(Result a, Result b)
        {
            Result worse = b.m_eSeverity > a.m_eSeverity ? b : a;
            string message = string.Join(" ", new[] { a.m_sMessage, b.m_sMessage }).Trim();
            return new Result(worse.m_iCode, worse.m_eSeverity, message, a.m_bNoDataFound || b.m_bNoDataFound);
        }

        public override string ToString()
        {
            return m_sMessage;
        }
    }

    /// <summary>The application: its folder and its components, made over the registered tables.</summary>
    public static class ServerApplication
    {
        private static readonly Dictionary<string, SchemaTable> s_oTables = new Dictionary<string, SchemaTable>();

        public static string Path { get; set; } = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>Registers (or replaces) the table that components of its moniker are made over.</summary>
        public static void RegisterTable(SchemaTable table)
        {
            lock (s_oTables)
                s_oTables[table.Moniker] = table;
        }

        internal static SchemaTable GetTable(string moniker)
        {
            lock (s_oTables)
            {
                SchemaTable table;
                if (!s_oTables.TryGetValue(moniker, out table))
                    throw new InvalidOperationException("No table is registered for " + moniker);
                return table;
            }
        }

        public static IComponent NewComponent(string moniker, IAccessUser user)
        {
            SchemaTable table = GetTable(moniker);
            Type type = typeof(ServerApplication).Assembly.GetType(moniker);
            Component component;
            if (type != null && typeof(Component).IsAssignableFrom(type))
                component = (Component)Activator.CreateInstance(type, true);
            else if (table.m_sLocatingProperties != null)
                component = new GISComponent();
            else
                component = new Component();
            ((IAttachable)component).Attach(table, user);
            return component;
        }

        public static IComponent NewComponent(string moniker, IComponent parent, IAccessUser user)
        {
            return NewComponent(moniker, user);
        }

        public static T NewComponent<T>()
        {
            return NewComponent<T>(Security.UserSecurityService.CurrentUser);
        }

        public static T NewComponent<T>(IAccessUser user)
        {
            string moniker = typeof(T).Namespace + "." + typeof(T).Name.Substring(1);
            object instance = Activator.CreateInstance(typeof(ServerApplication).Assembly.GetType(moniker), true);
            ((IAttachable)instance).Attach(GetTable(moniker), user);
            return (T)instance;
        }

        /// <summary>Loads the agency component of the moniker that belongs to the parent.</summary>
        public static Result LoadPersonalizedComponent(string moniker, IComponent parent, out IEnhancedComponent component)
        {
            component = null;
            try
            {
                component = (IEnhancedComponent)NewComponent(moniker, parent.UserInfo);
            }
            catch (InvalidOperationException e)
            {
                return new Result(-1, ResultSeverity.Error, e.Message);
            }
            DBOperativeCollection operatives = new DBOperativeCollection();
            operatives.Add(new IDOperativeByCommonID(component.TablesProductFamily, component.GetTheSchemaTable().CommonID + "." + component.ChildProperty,
                ComparisonOperator.Equal, parent.GetProperty(component.ParentProperty)));
            Result result = component.Load(null, operatives, null, false);
            return result.IsNoDataFound ? Result.Success : result;
        }
    }

    public static class Converter
    {
        public static int CastToInt(object value)
        {
            int i;
            return int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Integer, CultureInfo.InvariantCulture, out i) ? i : 0;
        }
    }

    public static class StringExtensions
    {
        public static bool IsNullOrWhitespace(this string value)
        {
            return string.IsNullOrWhiteSpace(value);
        }
    }

    public static class NullDefault
    {
        /// <summary>The empty date of the product.</summary>
        public static readonly DateTime DateTimeDefault = new DateTime(1899, 12, 30);
    }
}

namespace Welririx.Core.AccessControl
{
    public interface IAccessUser
    {
    }
}

namespace Welririx.Core.Security
{
    using Welririx.Core.AccessControl;

    public static class UserSecurityService
    {
        private class User : IAccessUser
        {
        }

        public static IAccessUser CurrentUser { get; } = new User();
    }
}
