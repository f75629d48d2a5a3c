/*
 * Supplies one many-to-one BusinessEvent relation pairing RecordId with BusinessEventId, built
 * afresh on every read.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.RelationClasses
{
    public class SuperPortalEventInfoRelations
    {
        public IEntityRelation BusinessEventEntityUsingBusinessEventId
        {
            get { return new EntityRelation(RelationType.ManyToOne, "BusinessEvent", "RecordId", "BusinessEventId"); }
        }
    }
}
