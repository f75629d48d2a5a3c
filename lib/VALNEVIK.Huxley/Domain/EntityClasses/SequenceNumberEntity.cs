/*
 * Maps a SequenceNumber row with a LastNumber. It owns the IdentifierSequenceEntity rows whose
 * SequenceNumberId equals its RecordId, through a one-to-many collection created in the
 * constructor.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the SequenceNumber table.
    /// </summary>
    public class SequenceNumberEntity : EntityBase2
    {
        public SequenceNumberEntity()
            : base("SequenceNumberEntity", (int)EntityType.SequenceNumberEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("LastNumber", typeof(int)))
        {
            // This is built in the body because the collection takes this entity as its owner,
            // which the base-call arguments cannot reference.
            IdentifierSequences = new EntityCollection<IdentifierSequenceEntity>(this, new EntityRelation(RelationType.OneToMany, "IdentifierSequences", "RecordId", "SequenceNumberId"));
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        /// <summary>
        /// This class never advances LastNumber; callers change it through this setter.
        /// </summary>
        public int LastNumber { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }

        public EntityCollection<IdentifierSequenceEntity> IdentifierSequences { get; private set; }
    }
}
