/*
 * Maps a JournalTransaction row, an Amount tied to a BusinessEventId. It has the same field layout
 * and relation as InventoryTransactionEntity: one many-to-one relation pairing BusinessEventId
 * with a BusinessEvent RecordId.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.Domain.LLBLGen.RelationClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the JournalTransaction table.
    /// </summary>
    public class JournalTransactionEntity : EntityBase2
    {
        public JournalTransactionEntity()
            : base("JournalTransactionEntity", (int)EntityType.JournalTransactionEntity, new[] { Relations.BusinessEventEntityUsingBusinessEventId },
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("BusinessEventId", typeof(int)),
                   new EntityField2("Amount", typeof(decimal)))
        {
        }

        /// <summary>
        /// A new JournalTransactionRelations is created on every access.
        /// </summary>
        public static JournalTransactionRelations Relations
        {
            get { return new JournalTransactionRelations(); }
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int BusinessEventId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public decimal Amount { get { return (decimal)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
    }
}
