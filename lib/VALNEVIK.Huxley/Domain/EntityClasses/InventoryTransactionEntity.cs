/*
 * Maps an InventoryTransaction row, an Amount tied to a BusinessEventId. It registers one
 * many-to-one relation pairing that BusinessEventId with a BusinessEvent RecordId.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.Domain.LLBLGen.RelationClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the InventoryTransaction table.
    /// </summary>
    public class InventoryTransactionEntity : EntityBase2
    {
        public InventoryTransactionEntity()
            : base("InventoryTransactionEntity", (int)EntityType.InventoryTransactionEntity, new[] { Relations.BusinessEventEntityUsingBusinessEventId },
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("BusinessEventId", typeof(int)),
                   new EntityField2("Amount", typeof(decimal)))
        {
        }

        /// <summary>
        /// Returns a new InventoryTransactionRelations on each access, with nothing cached.
        /// </summary>
        public static InventoryTransactionRelations Relations
        {
            get { return new InventoryTransactionRelations(); }
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int BusinessEventId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public decimal Amount { get { return (decimal)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
    }
}
