/*
 * Maps a PayRunDocument row holding only an EmployeePaymentEventId besides RecordId. Unlike
 * EmployeePayEventEntity, which also has that column, it declares no relation on it.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the PayRunDocument table.
    /// </summary>
    public class PayRunDocumentEntity : EntityBase2
    {
        public PayRunDocumentEntity()
            : base("PayRunDocumentEntity", (int)EntityType.PayRunDocumentEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("EmployeePaymentEventId", typeof(int)))
        {
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        /// <summary>
        /// This is a plain int, so a null field makes the getter throw.
        /// </summary>
        public int EmployeePaymentEventId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
    }
}
