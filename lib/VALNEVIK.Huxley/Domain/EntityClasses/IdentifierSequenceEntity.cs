/*
 * Maps an IdentifierSequence row that links a SequenceNumberId to an AccountId.
 * SequenceNumberEntity's IdentifierSequences collection joins on SequenceNumberId, and the
 * one-to-many relation in AccountRelations joins on AccountId.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the IdentifierSequence table.
    /// </summary>
    public class IdentifierSequenceEntity : EntityBase2
    {
        public IdentifierSequenceEntity()
            : base("IdentifierSequenceEntity", (int)EntityType.IdentifierSequenceEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("SequenceNumberId", typeof(int)),
                   new EntityField2("AccountId", typeof(int)))
        {
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        /// <summary>
        /// SequenceNumberId is at index 1 and AccountId at index 2, matching the constructor's
        /// field order. Both are non-nullable ints.
        /// </summary>
        public int SequenceNumberId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public int AccountId { get { return (int)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
    }
}
