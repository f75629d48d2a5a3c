/*
 * Works in the reverse direction from the other linking visitors. When a sequence number save sits
 * under an account save, the dependencies are added to the parent account operation, not to the
 * child.
 */
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    public class AccountIdentifierSequencerDatabaseOperationVisitor: ApplyVisitor<IDatabaseCommandOperation>
    {
        public override void ProcessNode(Tree<IDatabaseCommandOperation> node)
        {
            var sequenceNumberEntityOperation = node.Item as SaveEntityOperation<SequenceNumberEntity>;
            if (sequenceNumberEntityOperation == null) return;

            var accountEntityOperation = node.Parent.Item as SaveEntityOperation<AccountEntity>;
            if (accountEntityOperation == null) return;

            // Each identifier sequence of the sequence number entity adds one dependent to the
            // account, all on the same relation. Three sequences add three dependents, and an
            // empty collection adds none.
            foreach (var sequence in sequenceNumberEntityOperation.Entity.IdentifierSequences)
            {
                accountEntityOperation.DependentDatabaseOperations.Add(new DependentDatabaseOperation(AccountEntity.Relations.IdentifierSequenceEntityUsingAccountId, sequence));
            }
        }
        
        public override void Apply(IDatabaseCommandOperation input)
        {
        }
    }
}
