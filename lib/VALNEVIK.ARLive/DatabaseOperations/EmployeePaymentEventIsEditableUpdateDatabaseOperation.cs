using System.Collections.Generic;
using System.Linq;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Sets whether the pay events of an employee payment event can be edited.
    /// </summary>
    public class EmployeePaymentEventIsEditableUpdateDatabaseOperation : IUpdateBatchOperation
    {
        public EmployeePaymentEventIsEditableUpdateDatabaseOperation(int employeePaymentEventId, bool isEditable)
        {
            EmployeePaymentEventId = employeePaymentEventId;
            IsEditable = isEditable;
        }

        public int EmployeePaymentEventId { get; private set; }

        public bool IsEditable { get; private set; }

        public IEntity2 GetUpdatedEntity()
        {
            return new EmployeePayEventEntity { IsEditable = IsEditable };
        }

        public IRelationPredicateBucket UpdateFilter()
        {
            return DatabaseOperationHelper.Filter<EmployeePayEventEntity>("EmployeePaymentEventId", EmployeePaymentEventId);
        }

        /// <summary>
        /// One operation per payment event, with the flag given last for it.
        /// </summary>
        public static IEnumerable<EmployeePaymentEventIsEditableUpdateDatabaseOperation> CoalesceOperations(IEnumerable<EmployeePaymentEventIsEditableUpdateDatabaseOperation> operations)
        {
            return operations.GroupBy(g => g.EmployeePaymentEventId).Select(g => g.Last()).ToList();
        }
    }
}
