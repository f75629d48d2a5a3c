/*
 * Holds one increase of a job register's Cost for a set of keys. The base class applies it as a
 * batch update filtered on those keys, and CoalesceOperations regroups the operations by each
 * single key through SumByKey.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen.ProfitSplit
{
    /// <summary>
    /// Adds the delta to the cost of the job registers of the keys.
    /// </summary>
    public class JobRegisterUpdateCostDatabaseOperation : UpdateBatchOnKeysOperation<JobRegisterEntity, IJobRegisterKey>
    {
        public JobRegisterUpdateCostDatabaseOperation(decimal delta, IEnumerable<IJobRegisterKey> keys)
            : base(new JobRegisterEntity().Increase("Cost", delta), keys)
        {
            Delta = delta;
        }

        public decimal Delta { get; private set; }

        public static IEnumerable<JobRegisterUpdateCostDatabaseOperation> CoalesceOperations(IEnumerable<JobRegisterUpdateCostDatabaseOperation> operations)
        {
            // sums has one entry, read as the new Delta, and each rebuilt operation's filter
            // covers one register key only.
            return DatabaseOperationHelper.SumByKey(operations, g => g.Keys, g => new[] { g.Delta }, (key, sums) => new JobRegisterUpdateCostDatabaseOperation(sums[0], new[] { key }));
        }
    }
}
