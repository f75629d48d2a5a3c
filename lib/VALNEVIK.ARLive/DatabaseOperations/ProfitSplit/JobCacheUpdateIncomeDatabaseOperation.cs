/*
 * Holds one increase of a job cache's Income for a set of keys. The base class applies it as a
 * batch update filtered on those keys, and CoalesceOperations regroups the operations by each
 * single key through SumByKey.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen.ProfitSplit
{
    /// <summary>
    /// Adds the delta to the income of the job caches of the keys.
    /// </summary>
    public class JobCacheUpdateIncomeDatabaseOperation : UpdateBatchOnKeysOperation<JobCacheEntity, IJobCacheKey>
    {
        public JobCacheUpdateIncomeDatabaseOperation(decimal delta, IEnumerable<IJobCacheKey> keys)
            : base(new JobCacheEntity().Increase("Income", delta), keys)
        {
            Delta = delta;
        }

        public decimal Delta { get; private set; }

        public static IEnumerable<JobCacheUpdateIncomeDatabaseOperation> CoalesceOperations(IEnumerable<JobCacheUpdateIncomeDatabaseOperation> operations)
        {
            // sums has one entry, read as the new Delta, and each rebuilt operation's filter
            // covers one key only.
            return DatabaseOperationHelper.SumByKey(operations, g => g.Keys, g => new[] { g.Delta }, (key, sums) => new JobCacheUpdateIncomeDatabaseOperation(sums[0], new[] { key }));
        }
    }
}
