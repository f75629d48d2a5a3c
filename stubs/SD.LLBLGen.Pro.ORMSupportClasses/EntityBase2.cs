// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    /// <summary>
    /// An entity held as fields; the table is the entity name less "Entity". Linked entities are
    /// kept as dependencies, which the unit of work follows when it saves.
    /// </summary>
    public abstract class EntityBase2 : IEntity2
    {
        private readonly string _entityName;
        private readonly IEntityRelation[] _relations;
        private readonly List<KeyValuePair<IEntityRelation, EntityBase2>> _dependencies = new List<KeyValuePair<IEntityRelation, EntityBase2>>();
        private readonly List<EntityBase2> _dependents = new List<EntityBase2>();

        protected EntityBase2(string entityName, int entityTypeValue, IEntityRelation[] relations, params EntityField2[] fields)
        {
            _entityName = entityName;
            _relations = relations;
            LLBLGenProEntityTypeValue = entityTypeValue;
            Fields = new EntityFields2(fields);
            IsNew = true;
        }

        public IEntityFields2 Fields { get; private set; }
        public int LLBLGenProEntityTypeValue { get; private set; }
        public bool IsNew { get; set; }

        /// <summary>
        /// The entities this one takes a foreign key from, with the relation that says which.
        /// </summary>
        internal IEnumerable<KeyValuePair<IEntityRelation, EntityBase2>> Dependencies
        {
            get { return _dependencies; }
        }

        internal IEnumerable<EntityBase2> RelatedEntities
        {
            get { return _dependencies.Select(dependency => dependency.Value).Concat(_dependents); }
        }

        public object GetCurrentFieldValue(int fieldIndex)
        {
            return Fields[fieldIndex].CurrentValue;
        }

        public void SetNewFieldValue(int fieldIndex, object value)
        {
            var field = (EntityField2)Fields[fieldIndex];
            var type = Nullable.GetUnderlyingType(field.DataType) ?? field.DataType;
            // The value is kept in the field's own type, e.g. a key read back as a long is an int.
            field.CurrentValue = value == null ? null : Convert.ChangeType(value, type);
            field.IsChanged = true;
        }

        public void SetRelatedEntityProperty(string mappedFieldName, IEntity2 entity)
        {
            var relation = _relations.First(candidate => candidate.MappedFieldName == mappedFieldName);
            if (entity == null)
            {
                return;
            }

            if (relation.TypeOfRelation == RelationType.ManyToOne)
            {
                DependOn(relation, (EntityBase2)entity);
            }
            else
            {
                ((EntityBase2)entity).DependOn(relation, this);
            }
        }

        public IEntityFactory2 GetEntityFactory()
        {
            return new EntityFactory(_entityName);
        }

        internal void DependOn(IEntityRelation relation, EntityBase2 entity)
        {
            _dependencies.Add(new KeyValuePair<IEntityRelation, EntityBase2>(relation, entity));
            entity._dependents.Add(this);
        }

        /// <summary>
        /// Copies the key of each entity this one depends on into its foreign key field.
        /// </summary>
        internal void SynchronizeForeignKeys()
        {
            foreach (var dependency in _dependencies)
            {
                var key = dependency.Value.Fields[dependency.Key.PrimaryKeyFieldName].CurrentValue;
                var foreignKey = Fields[dependency.Key.ForeignKeyFieldName];
                if (!Equals(foreignKey.CurrentValue, key))
                {
                    SetNewFieldValue(foreignKey.FieldIndex, key);
                }
            }
        }

        internal void AcceptChanges()
        {
            foreach (EntityField2 field in Fields)
            {
                field.IsChanged = false;
            }
        }

        private class EntityFactory : IEntityFactory2
        {
            public EntityFactory(string entityName)
            {
                ForEntityName = entityName;
            }

            public string ForEntityName { get; private set; }
        }
    }
}
