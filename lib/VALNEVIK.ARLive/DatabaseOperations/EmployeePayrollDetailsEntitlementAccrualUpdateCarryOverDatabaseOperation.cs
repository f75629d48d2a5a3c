/*
 * Adds a delta to CarryOver of the entitlement accrual rows of a set of keys, handing the
 * increment entity and the keys to UpdateBatchOnKeysOperation. CoalesceOperations returns one
 * operation per distinct key.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Adds the delta to the carry-over of the entitlement accruals of the keys.
    /// </summary>
    public class EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation : UpdateBatchOnKeysOperation<EmployeePayrollDetailsEntitlementAccrualEntity, IEmployeePayrollDetailsEntitlementAccrualKey>
    {
        public EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation(decimal delta, IEnumerable<IEmployeePayrollDetailsEntitlementAccrualKey> keys)
            : base(new EmployeePayrollDetailsEntitlementAccrualEntity().Increase("CarryOver", delta), keys)
        {
            // Delta is kept apart from the increment entity because CoalesceOperations sums it.
            Delta = delta;
        }

        public decimal Delta { get; private set; }

        public static IEnumerable<EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation> CoalesceOperations(IEnumerable<EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation> operations)
        {
            // Deltas 2 and 3 on the same key give one operation adding 5. An operation that names
            // one key twice counts its delta once for that key.
            return DatabaseOperationHelper.SumByKey(operations, g => g.Keys, g => new[] { g.Delta }, (key, sums) => new EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation(sums[0], new[] { key }));
        }
    }
}
