/*
 * Supplies one many-to-one relation named Account, pairing RecordId with AccountId, as a new
 * EntityRelation on each read.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.RelationClasses
{
    public class AccountBalanceRelations
    {
        public IEntityRelation AccountEntityUsingAccountId
        {
            get { return new EntityRelation(RelationType.ManyToOne, "Account", "RecordId", "AccountId"); }
        }
    }
}
