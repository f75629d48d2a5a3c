/*
 * Maps an EmployeePayEvent row to typed properties over a positional field list. It declares one
 * many-to-one relation, taken from EmployeePayEventRelations, that pairs its
 * EmployeePaymentEventId with a RecordId.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.Domain.LLBLGen.RelationClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the EmployeePayEvent table.
    /// </summary>
    public class EmployeePayEventEntity : EntityBase2
    {
        public EmployeePayEventEntity()
            : base("EmployeePayEventEntity", (int)EntityType.EmployeePayEventEntity, new[] { Relations.BusinessEventEntityUsingEmployeePaymentEventId },
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("EmployeePaymentEventId", typeof(int)),
                   new EntityField2("IsEditable", typeof(bool)))
        {
        }

        /// <summary>
        /// Static, so the constructor can read it in its base-call arguments. Each access builds a
        /// fresh relations object.
        /// </summary>
        public static EmployeePayEventRelations Relations
        {
            get { return new EmployeePayEventRelations(); }
        }

        /// <summary>
        /// Each property reads and writes by position, so indexes 0 to 2 must follow the field
        /// order given to the base constructor.
        /// </summary>
        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int EmployeePaymentEventId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public bool IsEditable { get { return (bool)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
    }
}
