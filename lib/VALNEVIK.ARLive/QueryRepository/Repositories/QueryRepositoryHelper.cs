/*
 * Turns a batch of composite keys into one parameterised SELECT, then fills a fresh result object
 * for each row returned. Columns are matched to properties by name, and the results are keyed by
 * the first selected column. Select builds and runs the query and maps the rows, while
 * ConvertValue adapts each raw database value to the target property or key type. ConnectionScope
 * opens the execution context's connection only if it was closed, and closes it again only in that
 * case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.API;
using VALNEVIK.Huxley.DataAccessLayer.Utilities;

namespace VALNEVIK.ARLive.QueryRepository.Repositories
{
    /// <summary>
    /// Runs the repositories' SELECTs over the execution context's connection.
    /// </summary>
    internal static class QueryRepositoryHelper
    {
        /// <summary>
        /// Runs the query for the rows whose key columns hold the values of one of the keys, and
        /// maps each row into a new result by column name, keyed by the row's first column. No keys
        /// give an empty result.
        /// </summary>
        public static IDictionary<TId, TResult> Select<TId, TResult>(
            IExecutionContext executionContext,
            string query,
            string[] keyColumns,
            IEnumerable<object[]> keys,
            Func<TResult> create)
        {
            // A later row with the same first-column value overwrites an earlier one in this
            // dictionary.
            var results = new Dictionary<TId, TResult>();
            // The keys are materialised once, so the count check and the filter building see the
            // same keys even when the caller passes a lazy Select.
            var keyValues = keys.ToList();
            // With no keys, the method returns before any connection is opened or any command is
            // built.
            if (keyValues.Count == 0)
            {
                return results;
            }

            // Gathers the properties of the result type and of all its interfaces, because the
            // projection interfaces inherit their properties from key interfaces. For a name
            // declared more than once, the first match wins.
            var properties = new[] { typeof(TResult) }.Concat(typeof(TResult).GetInterfaces()).SelectMany(type => type.GetProperties()).ToList();
            using (var scope = new ConnectionScope(executionContext.Connection))
            using (var command = scope.DbConnection.CreateCommand())
            {
                // Builds one bracketed AND group per key, pairing each key column with the key
                // value at the same index, and adds each value to the command as a parameter. For
                // example, columns JobId and AccountId with two keys give (JobId = p AND AccountId
                // = p) OR (JobId = p AND AccountId = p), where p is the text that AddParameter
                // returns.
                var filters = keyValues.Select(values => "(" + string.Join(" AND ", keyColumns.Select((column, index) =>
                    column + " = " + DataAccessAdapterBase.AddParameter(command, values[index]))) + ")");
                // The filter is appended straight after the query, so a query passed in must not
                // carry its own WHERE clause.
                command.CommandText = query + " WHERE " + string.Join(" OR ", filters);
                using (var reader = command.ExecuteReader())
                {
                    // Each column is resolved to a property once per reader. A column with no
                    // same-named property maps to null and is never written.
                    var columnProperties = Enumerable.Range(0, reader.FieldCount)
                        .Select(column => properties.FirstOrDefault(candidate => candidate.Name == reader.GetName(column)))
                        .ToArray();
                    while (reader.Read())
                    {
                        // A fresh object comes from the caller's factory for every row, so no
                        // results share an instance.
                        var result = create();
                        for (int column = 0; column < reader.FieldCount; column++)
                        {
                            var property = columnProperties[column];
                            if (property != null)
                            {
                                property.SetValue(result, ConvertValue(reader.GetValue(column), property.PropertyType));
                            }
                        }

                        // The key is always the first selected column, converted to TId whether or
                        // not a property also received it.
                        results[(TId)ConvertValue(reader.GetValue(0), typeof(TId))] = result;
                    }
                }
            }

            return results;
        }

        private static object ConvertValue(object value, Type type)
        {
            // A nullable target converts to its underlying type, so an int? property takes a
            // database integer exactly as an int would.
            var target = Nullable.GetUnderlyingType(type) ?? type;
            // A database null becomes a plain null before any conversion is tried.
            if (value is DBNull)
            {
                return null;
            }

            // A Guid is parsed from the value's string form instead of going through ChangeType.
            if (target == typeof(Guid))
            {
                return Guid.Parse(value.ToString());
            }

            // An enum is read as an Int32 and then mapped. For example, a stored 1 for
            // EmployeePayrollDetailsLineTypes gives BonusLift.
            if (target.IsEnum)
            {
                return Enum.ToObject(target, Convert.ToInt32(value, CultureInfo.InvariantCulture));
            }

            // Any other type uses ChangeType with the invariant culture. For example, a database
            // long of 5 becomes an int of 5.
            return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
        }
    }
}
