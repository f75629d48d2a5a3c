/*
 * Supplies one many-to-one relation pairing RecordId with EmployeePaymentEventId. Its name string
 * is EmployeePaymentEvent, not the property's BusinessEvent wording.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.RelationClasses
{
    public class EmployeePayEventRelations
    {
        public IEntityRelation BusinessEventEntityUsingEmployeePaymentEventId
        {
            get { return new EntityRelation(RelationType.ManyToOne, "EmployeePaymentEvent", "RecordId", "EmployeePaymentEventId"); }
        }
    }
}
