// Stand-in for the vendor's object-relational layer Dot.StreamObject, which cannot be had.
// It does the real work on SQLite (Mono.Data.Sqlite): the SQL is built from the entity type's
// AttributeMappings and the conditions, with every value a parameter.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Mono.Data.Sqlite;

namespace Dot.StreamObject
{
    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeMappingAttribute : Attribute
    {
        public string TableName { get; set; }
        public string ColumnName { get; set; }
    }

    public class EntityObject
    {
        public bool IsPersistent { get; internal set; }

        private static readonly ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>> mapped = new ConcurrentDictionary<Type, Dictionary<string, PropertyInfo>>();

        /// <summary>The mapped properties of an entity type by column name, in declaration order; read once a type.</summary>
        internal static Dictionary<string, PropertyInfo> Columns(Type type)
        {
            return mapped.GetOrAdd(type, t =>
            {
                var columns = new Dictionary<string, PropertyInfo>(StringComparer.OrdinalIgnoreCase);
                foreach (PropertyInfo property in t.GetProperties())
                {
                    var mapping = property.GetCustomAttribute<AttributeMappingAttribute>();
                    if (mapping != null) { columns[mapping.ColumnName] = property; }
                }
                return columns;
            });
        }

        internal static string Table(Type type)
        {
            return type.GetProperties().Select(p => p.GetCustomAttribute<AttributeMappingAttribute>()).First(m => m != null).TableName;
        }

        /// <summary>A column of the type, as "COL" or "TABLE.COL", quoted for SQL; any other name is refused.</summary>
        internal static string Column(Type type, string name)
        {
            string column = name.Substring(name.IndexOf('.') + 1);
            if (!Columns(type).ContainsKey(column)) { throw new ObjectException("Unknown column " + name + " of " + Table(type)); }
            return "\"" + column + "\"";
        }
    }

    public class ObjectException : Exception
    {
        public ObjectException(string message, Exception inner = null) : base(message, inner) { }
    }

    /// <summary>A row of named values.</summary>
    public class XContext
    {
        internal readonly Dictionary<string, object> Values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public string getValue(string name)
        {
            object value;
            return Values.TryGetValue(name, out value) && value != null && !(value is DBNull) ? Convert.ToString(value, CultureInfo.InvariantCulture) : "";
        }

        public int getInteger(string name)
        {
            int value;
            int.TryParse(getValue(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
            return value;
        }

        public bool getBoolean(string name)
        {
            string value = getValue(name).ToUpperInvariant();
            return value == "YES" || value == "Y" || value == "TRUE" || value == "1";
        }
    }

    /// <summary>Clauses joined by AND; the children, each a condition of its own, joined by OR and that group ANDed.</summary>
    public class Condition
    {
        private readonly List<Tuple<string, string, object>> clauses = new List<Tuple<string, string, object>>();
        private readonly List<Condition> children = new List<Condition>();

        public void AddEqualTo(string column, object value) { clauses.Add(Tuple.Create(column, "=", value)); }
        public void AddGreaterThan(string column, object value) { clauses.Add(Tuple.Create(column, ">", value)); }
        public void AddLessThan(string column, object value) { clauses.Add(Tuple.Create(column, "<", value)); }

        /// <summary>A quick search: '*' is a wildcard; text without one matches where the column contains it.</summary>
        public void AddExpressClause(string column, string text)
        {
            string pattern = text.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_");
            clauses.Add(Tuple.Create(column, "LIKE", (object)(pattern.Contains("*") ? pattern.Replace('*', '%') : "%" + pattern + "%")));
        }

        public Condition GetNewCondition()
        {
            var child = new Condition();
            children.Add(child);
            return child;
        }

        internal string Sql(Type type, List<object> values)
        {
            var parts = new List<string>();
            foreach (var clause in clauses)
            {
                values.Add(clause.Item3);
                parts.Add(EntityObject.Column(type, clause.Item1) + " " + clause.Item2 + " @p" + (values.Count - 1) + (clause.Item2 == "LIKE" ? " ESCAPE '\\'" : ""));
            }
            if (children.Count > 0) { parts.Add("(" + string.Join(" OR ", children.Select(c => c.Sql(type, values))) + ")"); }
            return parts.Count == 0 ? "1=1" : "(" + string.Join(" AND ", parts) + ")";
        }
    }

    public class CriteriaRetrieve
    {
        internal readonly Type EntityType;
        private Condition condition = new Condition();
        private readonly List<string> order = new List<string>();

        public CriteriaRetrieve(Type entityType) { EntityType = entityType; }

        /// <summary>At most this many rows; 0 is no limit.</summary>
        public int Top { get; set; }

        public Condition GetNewCondition() { return condition = new Condition(); }

        public void OrderBy(string column, bool ascending)
        {
            order.Add(EntityObject.Column(EntityType, column) + (ascending ? " ASC" : " DESC"));
        }

        /// <summary>The SELECT that runs, with placeholders for its values.</summary>
        public string SqlString { get { return Build(new List<object>()); } }

        internal string Build(List<object> values)
        {
            string sql = "SELECT " + string.Join(", ", EntityObject.Columns(EntityType).Keys.Select(c => "\"" + c + "\""))
                + " FROM \"" + EntityObject.Table(EntityType) + "\" WHERE " + condition.Sql(EntityType, values);
            if (order.Count > 0) { sql += " ORDER BY " + string.Join(", ", order); }
            if (Top > 0) { values.Add(Top); sql += " LIMIT @p" + (values.Count - 1); }
            return sql;
        }
    }

    /// <summary>
    /// One connection to the SQLite file DbName. A writeable context keeps its work in one transaction,
    /// begun at first use and ended by Commit or RollBack; Close rolls back what was not committed.
    /// </summary>
    public class StreamContext
    {
        private SqliteConnection connection;
        private SqliteTransaction transaction;

        public string DbName { get; set; } = "";
        public bool Writeable { get; set; }
        public string LOGON_LANG { get; set; } = "";
        public string ZZLiveBlock { get; set; } = "";

        /// <summary>Runs one statement with values @p0, @p1, ... and returns its rows.</summary>
        internal List<XContext> Query(string sql, params object[] values)
        {
            try
            {
                if (connection == null)
                {
                    connection = new SqliteConnection("Data Source=" + DbName + ";Journal Mode=Wal");
                    connection.Open();
                    using (var pragma = new SqliteCommand("PRAGMA busy_timeout = 5000", connection)) { pragma.ExecuteNonQuery(); }
                }
                if (Writeable && transaction == null) { transaction = connection.BeginTransaction(IsolationLevel.ReadCommitted); }
                using (var command = new SqliteCommand(sql, connection, transaction))
                {
                    for (int i = 0; i < values.Length; i++) { command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value); }
                    var rows = new List<XContext>();
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            var row = new XContext();
                            for (int i = 0; i < reader.FieldCount; i++) { row.Values[reader.GetName(i)] = reader.GetValue(i); }
                            rows.Add(row);
                        }
                    }
                    return rows;
                }
            }
            catch (SqliteException e)
            {
                throw new ObjectException(e.Message, e);
            }
        }

        public List<EntityObject> DoAsEntityContainer(CriteriaRetrieve retrieve)
        {
            var values = new List<object>();
            string sql = retrieve.Build(values);
            var entities = new List<EntityObject>();
            foreach (XContext row in Query(sql, values.ToArray()))
            {
                var entity = (EntityObject)Activator.CreateInstance(retrieve.EntityType);
                foreach (var column in EntityObject.Columns(retrieve.EntityType))
                {
                    object value = row.Values[column.Key];
                    if (!(value is DBNull)) { column.Value.SetValue(entity, Convert.ChangeType(value, column.Value.PropertyType, CultureInfo.InvariantCulture)); }
                }
                entity.IsPersistent = true;
                entities.Add(entity);
            }
            return entities;
        }

        public EntityObject DoAsEntity(CriteriaRetrieve retrieve)
        {
            return DoAsEntityContainer(retrieve).FirstOrDefault();
        }

        /// <summary>Loads the entity by its table's primary key; sets IsPersistent when the row exists.</summary>
        public void DoRetrieveObject(EntityObject entity)
        {
            var retrieve = new CriteriaRetrieve(entity.GetType());
            Condition condition = retrieve.GetNewCondition();
            foreach (string key in Keys(entity)) { condition.AddEqualTo(key, Value(entity, key)); }
            EntityObject found = DoAsEntity(retrieve);
            if (found == null) { return; }
            foreach (PropertyInfo property in EntityObject.Columns(entity.GetType()).Values) { property.SetValue(entity, property.GetValue(found)); }
            entity.IsPersistent = true;
        }

        /// <summary>INSERT when the entity is not persistent, else UPDATE by key.</summary>
        public void SaveChanges(EntityObject entity)
        {
            var columns = EntityObject.Columns(entity.GetType()).Keys.ToList();
            var values = new List<object>();
            string table = "\"" + EntityObject.Table(entity.GetType()) + "\"";
            if (!entity.IsPersistent)
            {
                values.AddRange(columns.Select(c => Value(entity, c)));
                Query("INSERT INTO " + table + " (\"" + string.Join("\", \"", columns) + "\") VALUES ("
                    + string.Join(", ", columns.Select((c, i) => "@p" + i)) + ")", values.ToArray());
                entity.IsPersistent = true;
                return;
            }
            List<string> keys = Keys(entity);
            var sets = new List<string>();
            foreach (string column in columns.Where(c => !keys.Contains(c)))
            {
                values.Add(Value(entity, column));
                sets.Add("\"" + column + "\" = @p" + (values.Count - 1));
            }
            Query("UPDATE " + table + " SET " + string.Join(", ", sets) + " WHERE " + KeyClause(entity, keys, values), values.ToArray());
        }

        public void DoDeleteObject(EntityObject entity)
        {
            var values = new List<object>();
            Query("DELETE FROM \"" + EntityObject.Table(entity.GetType()) + "\" WHERE " + KeyClause(entity, Keys(entity), values), values.ToArray());
        }

        public void Commit()
        {
            if (transaction != null) { transaction.Commit(); transaction = null; }
        }

        public void RollBack()
        {
            if (transaction != null) { transaction.Rollback(); transaction = null; }
        }

        public void Close()
        {
            RollBack();
            if (connection != null) { connection.Close(); connection = null; }
        }

        private List<string> Keys(EntityObject entity)
        {
            return Query("PRAGMA table_info(\"" + EntityObject.Table(entity.GetType()) + "\")")
                .Where(c => c.getInteger("pk") > 0).Select(c => c.getValue("name")).ToList();
        }

        private static string KeyClause(EntityObject entity, List<string> keys, List<object> values)
        {
            var clauses = new List<string>();
            foreach (string key in keys)
            {
                values.Add(Value(entity, key));
                clauses.Add("\"" + key + "\" = @p" + (values.Count - 1));
            }
            return string.Join(" AND ", clauses);
        }

        /// <summary>A property's value to store; an unset date is stored as NULL.</summary>
        private static object Value(EntityObject entity, string column)
        {
            object value = EntityObject.Columns(entity.GetType())[column].GetValue(entity);
            return value is DateTime && (DateTime)value == default(DateTime) ? null : value;
        }
    }
}
