/*
 * Adds a delta to Activity of the payroll category register rows of a set of keys, handing the
 * increment entity and the keys to UpdateBatchOnKeysOperation. CoalesceOperations returns one
 * operation per distinct key.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Adds the delta to the activity of the month rows of the keys: the yearly register id and the month.
    /// </summary>
    public class EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation : UpdateBatchOnKeysOperation<EmployeePayrollCategoryRegisterEntity, IEmployeePayrollCategoryRegisterKey>
    {
        public EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation(decimal delta, IEnumerable<IEmployeePayrollCategoryRegisterKey> keys)
            : base(new EmployeePayrollCategoryRegisterEntity().Increase("Activity", delta), keys)
        {
            // Delta is kept apart from the increment entity because CoalesceOperations sums it.
            Delta = delta;
        }

        public decimal Delta { get; private set; }

        public static IEnumerable<EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation> CoalesceOperations(IEnumerable<EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation> operations)
        {
            // Keys compare by the values of their interface properties joined into one string.
            // Deltas 8 and 2 naming the same register and month give one operation adding 10.
            return DatabaseOperationHelper.SumByKey(operations, g => g.Keys, g => new[] { g.Delta }, (key, sums) => new EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation(sums[0], new[] { key }));
        }
    }
}
