using System.Collections.Generic;
using System.Linq;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Applies the changed fields of <typeparamref name="TEntity"/> to the rows of the given keys;
    /// a row matches a key when every key property that is a field of the entity is equal.
    /// </summary>
    public class UpdateBatchOnKeysOperation<TEntity, TKey> : IUpdateBatchOperation where TEntity : IEntity2
    {
        private readonly TEntity _values;

        public UpdateBatchOnKeysOperation(TEntity values, IEnumerable<TKey> keys)
        {
            _values = values;
            Keys = keys.ToArray();
        }

        public IEnumerable<TKey> Keys { get; private set; }

        public IEntity2 GetUpdatedEntity()
        {
            return _values;
        }

        public IRelationPredicateBucket UpdateFilter()
        {
            var properties = typeof(TKey).GetProperties().Where(property => _values.Fields[property.Name] != null).ToList();
            var filter = new PredicateExpression();
            foreach (var key in Keys)
            {
                var keyFilter = new PredicateExpression();
                foreach (var property in properties)
                {
                    keyFilter.Add(new FieldCompareValuePredicate(_values.Fields[property.Name], property.GetValue(key)));
                }

                filter.AddWithOr(keyFilter);
            }

            return new RelationPredicateBucket(filter);
        }
    }
}
