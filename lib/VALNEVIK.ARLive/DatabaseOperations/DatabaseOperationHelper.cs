using System;
using System.Collections.Generic;
using System.Linq;
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// What the update operations share: the increments they set, their filters, and the merge
    /// of their CoalesceOperations.
    /// </summary>
    internal static class DatabaseOperationHelper
    {
        /// <summary>
        /// Makes the field of the values entity add the delta to the stored value (NULL counts as 0).
        /// </summary>
        public static TEntity Increase<TEntity>(this TEntity values, string fieldName, decimal delta) where TEntity : IEntity2
        {
            var field = values.Fields[fieldName];
            field.ExpressionToApply = new Expression(field, delta);
            return values;
        }

        /// <summary>
        /// Selects the rows of <typeparamref name="TEntity"/> whose field holds the value.
        /// </summary>
        public static IRelationPredicateBucket Filter<TEntity>(string fieldName, object value) where TEntity : IEntity2, new()
        {
            return new RelationPredicateBucket(new FieldCompareValuePredicate(new TEntity().Fields[fieldName], value));
        }

        /// <summary>
        /// Makes one operation per key, keys being equal when their values are, with each of the
        /// deltas summed over every operation that names the key (once, however often it names it).
        /// </summary>
        public static IEnumerable<TOperation> SumByKey<TOperation, TKey>(
            IEnumerable<TOperation> operations,
            Func<TOperation, IEnumerable<TKey>> keysOf,
            Func<TOperation, decimal[]> deltasOf,
            Func<TKey, decimal[], TOperation> create)
        {
            return operations
                .SelectMany(operation => keysOf(operation).DistinctBy(key => KeyValues(key)).Select(key => new { Key = key, Deltas = deltasOf(operation) }))
                .GroupBy(item => KeyValues(item.Key))
                .Select(group => create(
                    group.First().Key,
                    group.First().Deltas.Select((delta, index) => group.Sum(item => item.Deltas[index])).ToArray()))
                .ToList();
        }

        private static string KeyValues<TKey>(TKey key)
        {
            return typeof(TKey).IsInterface
                ? string.Join("|", typeof(TKey).GetProperties().Select(property => property.GetValue(key)))
                : key.ToString();
        }
    }
}
