// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
using System;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    /// <summary>
    /// Writes entities to the connection it is given with parameterised SQL: table = entity name
    /// less "Entity", column = field name. It opens the connection if it is closed and then closes
    /// it on dispose; a connection it did not open stays open.
    /// </summary>
    public abstract class DataAccessAdapterBase : IDisposable
    {
        private readonly DbConnection _connection;
        private readonly bool _openedConnection;
        private DbTransaction _transaction;

        protected DataAccessAdapterBase(DbConnection connection)
        {
            _connection = connection;
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
                _openedConnection = true;
            }
        }

        public void StartTransaction()
        {
            _transaction = _connection.BeginTransaction();
        }

        public void Commit()
        {
            _transaction.Commit();
            _transaction = null;
        }

        public void Rollback()
        {
            _transaction.Rollback();
            _transaction = null;
        }

        /// <summary>
        /// Inserts a new entity and gives it its key, or updates the changed fields of one that is
        /// not new.
        /// </summary>
        public void SaveEntity(IEntity2 entity)
        {
            ((EntityBase2)entity).SynchronizeForeignKeys();
            var key = entity.Fields.First(field => field.IsPrimaryKey);
            using (var command = CreateCommand())
            {
                if (entity.IsNew)
                {
                    var columns = entity.Fields.Where(field => !field.IsPrimaryKey).ToList();
                    command.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2}) RETURNING {3}",
                        TableName(entity.GetEntityFactory().ForEntityName),
                        string.Join(", ", columns.Select(field => field.Name)),
                        string.Join(", ", columns.Select(field => AddParameter(command, field.CurrentValue))),
                        key.Name);
                    entity.SetNewFieldValue(key.FieldIndex, command.ExecuteScalar());
                    entity.IsNew = false;
                }
                else
                {
                    var changed = entity.Fields.Where(field => field.IsChanged && !field.IsPrimaryKey).ToList();
                    if (changed.Count > 0)
                    {
                        command.CommandText = string.Format("UPDATE {0} SET {1} WHERE {2} = {3}",
                            TableName(entity.GetEntityFactory().ForEntityName),
                            string.Join(", ", changed.Select(field => field.Name + " = " + AddParameter(command, field.CurrentValue))),
                            key.Name,
                            AddParameter(command, key.CurrentValue));
                        command.ExecuteNonQuery();
                    }
                }
            }

            ((EntityBase2)entity).AcceptChanges();
        }

        public void DeleteEntity(IEntity2 entity)
        {
            var key = entity.Fields.First(field => field.IsPrimaryKey);
            using (var command = CreateCommand())
            {
                command.CommandText = string.Format("DELETE FROM {0} WHERE {1} = {2}",
                    TableName(entity.GetEntityFactory().ForEntityName), key.Name, AddParameter(command, key.CurrentValue));
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Sets the changed fields of the values entity, and applies its field expressions, on every
        /// row that the filter selects.
        /// </summary>
        public void UpdateEntitiesDirectly(IEntity2 values, IRelationPredicateBucket filter)
        {
            using (var command = CreateCommand())
            {
                var assignments = values.Fields
                    .Where(field => field.IsChanged || field.ExpressionToApply != null)
                    .Select(field => field.Name + " = " + (field.ExpressionToApply == null
                        ? AddParameter(command, field.CurrentValue)
                        : "COALESCE(" + field.ExpressionToApply.Field.Name + ", 0) + " + AddParameter(command, field.ExpressionToApply.Value)))
                    .ToList();
                command.CommandText = string.Format("UPDATE {0} SET {1}{2}",
                    TableName(values.GetEntityFactory().ForEntityName), string.Join(", ", assignments), Where(command, filter));
                command.ExecuteNonQuery();
            }
        }

        public void DeleteEntitiesDirectly(Type entityType, IRelationPredicateBucket filter)
        {
            using (var command = CreateCommand())
            {
                command.CommandText = string.Format("DELETE FROM {0}{1}", TableName(entityType.Name), Where(command, filter));
                command.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            if (_openedConnection)
            {
                _connection.Close();
            }
        }

        /// <summary>
        /// Adds the value to the command as a new parameter and returns the parameter's name.
        /// </summary>
        public static string AddParameter(DbCommand command, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = "@p" + command.Parameters.Count;
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
            return parameter.ParameterName;
        }

        private DbCommand CreateCommand()
        {
            var command = _connection.CreateCommand();
            command.Transaction = _transaction;
            return command;
        }

        private static string Where(DbCommand command, IRelationPredicateBucket filter)
        {
            return filter.PredicateExpression.Count == 0 ? string.Empty : " WHERE " + filter.PredicateExpression.ToQueryText(command);
        }

        private static string TableName(string entityName)
        {
            return entityName.Substring(0, entityName.Length - "Entity".Length);
        }
    }
}
