// Stand-in for the Shuttle.Core.Data package, which no registry reached here serves: only the
// query, insert builder and column members that the auditing parts call. A query holds its
// command text and named parameter values for whoever runs it against a database.
using System.Collections.Generic;

namespace Shuttle.Core.Data
{
    /// <summary>
    /// Only named in the signatures of the capability queries that the library's caller implements.
    /// </summary>
    public class DataSource
    {
    }

    /// <summary>
    /// A database column of type T; its name is also the name of the parameter that carries its value.
    /// </summary>
    public class MappedColumn<T>
    {
        public MappedColumn(string columnName)
        {
            ColumnName = columnName;
        }

        public string ColumnName { get; private set; }

        public MappedColumn<T> Rename(string name)
        {
            return new MappedColumn<T>(name);
        }
    }

    public interface IQuery
    {
        string CommandText { get; }
        IDictionary<string, object> ParameterValues { get; }
        void AddParameterValue<T>(MappedColumn<T> column, object value);
    }

    public class RawQuery : IQuery
    {
        private RawQuery(string commandText)
        {
            CommandText = commandText;
            ParameterValues = new Dictionary<string, object>();
        }

        public string CommandText { get; private set; }
        public IDictionary<string, object> ParameterValues { get; private set; }

        public static IQuery CreateFrom(string sql)
        {
            return new RawQuery(sql);
        }

        /// <summary>
        /// The value is sent as @ColumnName; a name given twice throws.
        /// </summary>
        public void AddParameterValue<T>(MappedColumn<T> column, object value)
        {
            ParameterValues.Add(column.ColumnName, value);
        }
    }

    public interface IInsertBuilder
    {
        IInsertBuilder Add<T>(MappedColumn<T> column);
        IInsertBuilder WithValue(object value);
        IQuery Into(string tableName);
    }

    /// <summary>
    /// Each Add names a column and the WithValue after it gives its value.
    /// </summary>
    public class InsertBuilder : IInsertBuilder
    {
        private readonly List<string> columnNames = new List<string>();
        private readonly List<object> values = new List<object>();

        public static IInsertBuilder Insert()
        {
            return new InsertBuilder();
        }

        public IInsertBuilder Add<T>(MappedColumn<T> column)
        {
            columnNames.Add(column.ColumnName);

            return this;
        }

        public IInsertBuilder WithValue(object value)
        {
            values.Add(value);

            return this;
        }

        public IQuery Into(string tableName)
        {
            var result = RawQuery.CreateFrom(
                string.Format("insert into {0} ({1}) values (@{2})",
                    tableName,
                    string.Join(", ", columnNames),
                    string.Join(", @", columnNames)));

            for (var i = 0; i < columnNames.Count; i++)
            {
                result.ParameterValues.Add(columnNames[i], values[i]);
            }

            return result;
        }
    }
}
