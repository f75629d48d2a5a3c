/*
 * Holds one increase of a job balance's CurrentBalance for a set of keys. The base class applies
 * it as a batch update filtered on those keys, and CoalesceOperations regroups the operations per
 * key.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Adds the delta to the current balance of the job balances of the keys.
    /// </summary>
    public class JobBalanceUpdateCurrentBalanceDatabaseOperation : UpdateBatchOnKeysOperation<JobBalanceEntity, IJobBalanceKey>
    {
        public JobBalanceUpdateCurrentBalanceDatabaseOperation(decimal delta, IEnumerable<IJobBalanceKey> keys)
            : base(new JobBalanceEntity().Increase("CurrentBalance", delta), keys)
        {
            // Kept so coalescing can read the delta back out of the operation.
            Delta = delta;
        }

        public decimal Delta { get; private set; }

        public static IEnumerable<JobBalanceUpdateCurrentBalanceDatabaseOperation> CoalesceOperations(IEnumerable<JobBalanceUpdateCurrentBalanceDatabaseOperation> operations)
        {
            // sums holds one entry, read as the new Delta, and each result operation names exactly
            // one key.
            return DatabaseOperationHelper.SumByKey(operations, g => g.Keys, g => new[] { g.Delta }, (key, sums) => new JobBalanceUpdateCurrentBalanceDatabaseOperation(sums[0], new[] { key }));
        }
    }
}
