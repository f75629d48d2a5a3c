/*
 * Holds one increase of a job cache's Cost for a set of keys. The base class applies it as a batch
 * update filtered on those keys, and CoalesceOperations regroups the operations by each single key
 * through SumByKey.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen.ProfitSplit
{
    /// <summary>
    /// Adds the delta to the cost of the job caches of the keys.
    /// </summary>
    public class JobCacheUpdateCostDatabaseOperation : UpdateBatchOnKeysOperation<JobCacheEntity, IJobCacheKey>
    {
        public JobCacheUpdateCostDatabaseOperation(decimal delta, IEnumerable<IJobCacheKey> keys)
            : base(new JobCacheEntity().Increase("Cost", delta), keys)
        {
            Delta = delta;
        }

        public decimal Delta { get; private set; }

        public static IEnumerable<JobCacheUpdateCostDatabaseOperation> CoalesceOperations(IEnumerable<JobCacheUpdateCostDatabaseOperation> operations)
        {
            // sums has one entry, read as the new Delta, and each result operation targets a
            // single key.
            return DatabaseOperationHelper.SumByKey(operations, g => g.Keys, g => new[] { g.Delta }, (key, sums) => new JobCacheUpdateCostDatabaseOperation(sums[0], new[] { key }));
        }
    }
}
