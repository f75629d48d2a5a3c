/*
 * Supplies the many-to-one BusinessEvent relation pairing RecordId with BusinessEventId, creating
 * a new EntityRelation per read.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.RelationClasses
{
    public class JournalTransactionRelations
    {
        public IEntityRelation BusinessEventEntityUsingBusinessEventId
        {
            get { return new EntityRelation(RelationType.ManyToOne, "BusinessEvent", "RecordId", "BusinessEventId"); }
        }
    }
}
