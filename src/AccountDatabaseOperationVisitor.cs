/*
 * Links an account save to a parent account save directly above it in the operation tree. It uses
 * the account's self-referencing relation on its parent pointer, so nested accounts pick up their
 * parent's entity.
 */
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    public class AccountDatabaseOperationVisitor: ApplyVisitor<IDatabaseCommandOperation>
    {
        public override void ProcessNode(Tree<IDatabaseCommandOperation> node)
        {
            var account = node.Item as SaveEntityOperation<AccountEntity>;
            if (account == null) return;

            var parentAccount = node.Parent.Item as SaveEntityOperation<AccountEntity>;
            // Top-level accounts, or accounts under any other operation type, get no dependency.
            if (parentAccount == null) return;

            account.DependentDatabaseOperations.Add(new DependentDatabaseOperation(AccountEntity.Relations.AccountEntityUsingRecordIdParentPtr, parentAccount.Entity));
        }
        
        /// <summary>
        /// Apply is intentionally empty.
        /// </summary>
        public override void Apply(IDatabaseCommandOperation input)
        {
        }
    }
}
