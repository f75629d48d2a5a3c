/*
 * Each instance builds a fresh SQLite database in memory, runs the schema script from the output
 * directory, and wraps the open connection in an execution context. Tests build operation trees
 * with Tree and Key and pass them to Commit. They then check the stored data with Scalar or Rows,
 * or seed it with Execute. The database exists only while the connection is open, so it lasts
 * until Dispose.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Utilities.Core;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen.Tests
{
    /// <summary>
    /// An in-memory SQLite database with the schema, and the few steps every test takes.
    /// </summary>
    public sealed class TestDatabase : IDisposable
    {
        public TestDatabase()
        {
            Connection = new SqliteConnection("Data Source=:memory:");
            // The connection must be open before the schema script runs; the in-memory database
            // belongs to this one connection.
            Connection.Open();
            // Schema.sql has to be copied under Domain in the output directory; its whole text is
            // sent as one non-query command.
            Execute(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Domain", "Schema.sql")));
            Context = new ExecutionContext(Connection);
        }

        public SqliteConnection Connection { get; private set; }

        public IExecutionContext Context { get; private set; }

        public static Tree<IDatabaseCommandOperation> Tree(params IDatabaseCommandOperation[] operations)
        {
            // Each given operation becomes a direct child of the root, in argument order; with no
            // arguments the tree holds only the root.
            var root = new Tree<IDatabaseCommandOperation>(new RootDatabaseCommandOperation());
            foreach (var operation in operations)
            {
                root.AddChild(operation);
            }

            return root;
        }

        /// <summary>
        /// A key of type <typeparamref name="T"/> with the values of the object's properties.
        /// </summary>
        public static T Key<T>(object values)
        {
            var key = ARLiveDynamicType<T>.NewInstance();
            foreach (var property in values.GetType().GetProperties())
            {
                // Every property of the values object needs a same-named property on T, else
                // GetProperty gives null and this throws; e.g. new { Id = 1 } sets key.Id to 1.
                typeof(T).GetProperty(property.Name).SetValue(key, property.GetValue(values));
            }

            return key;
        }

        public void Commit(Tree<IDatabaseCommandOperation> root)
        {
            // The visitor is bound to Context, so it works on the same connection that Scalar and
            // Rows read.
            root.Apply(new LLBLGenOperationMappingVisitor(Context), visitor => visitor);
        }

        public void Execute(string sql, params object[] values)
        {
            using (var command = Command(sql, values))
            {
                command.ExecuteNonQuery();
            }
        }

        public long Scalar(string sql, params object[] values)
        {
            using (var command = Command(sql, values))
            {
                // Gives the first column of the first row; a query with no rows yields null, which
                // converts to 0.
                return Convert.ToInt64(command.ExecuteScalar());
            }
        }

        /// <summary>
        /// The rows of the query, values joined by ',' and rows by '|'; NULL is empty.
        /// </summary>
        public string Rows(string sql)
        {
            var rows = new List<string>();
            using (var command = Connection.CreateCommand())
            {
                command.CommandText = sql;
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        rows.Add(string.Join(",", Enumerable.Range(0, reader.FieldCount)
                            .Select(column => Convert.ToString(reader.IsDBNull(column) ? null : reader.GetValue(column), CultureInfo.InvariantCulture))));
                    }
                }
            }

            return string.Join("|", rows);
        }

        /// <summary>
        /// A command of the SQL with the values as parameters @p0, @p1, ...
        /// </summary>
        private SqliteCommand Command(string sql, object[] values)
        {
            var command = Connection.CreateCommand();
            command.CommandText = sql;
            for (int index = 0; index < values.Length; index++)
            {
                // Names follow position: the first value is @p0, the second @p1.
                command.Parameters.AddWithValue("@p" + index, values[index]);
            }

            return command;
        }

        public void Dispose()
        {
            // Closing the connection also discards the in-memory database.
            Connection.Dispose();
        }
    }
}
