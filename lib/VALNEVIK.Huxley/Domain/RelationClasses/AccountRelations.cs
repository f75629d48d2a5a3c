/*
 * Supplies two relations, each built anew on read. One is a many-to-one ParentAccount relation
 * pairing RecordId with ParentPtr; the other is a one-to-many IdentifierSequences relation pairing
 * RecordId with IdentifierSequenceEntity's AccountId.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.RelationClasses
{
    public class AccountRelations
    {
        public IEntityRelation AccountEntityUsingRecordIdParentPtr
        {
            get { return new EntityRelation(RelationType.ManyToOne, "ParentAccount", "RecordId", "ParentPtr"); }
        }

        public IEntityRelation IdentifierSequenceEntityUsingAccountId
        {
            get { return new EntityRelation(RelationType.OneToMany, "IdentifierSequences", "RecordId", "AccountId"); }
        }
    }
}
