/*
 * Makes an account register save depend on the account save directly above it in the operation
 * tree. The relation is keyed on account id and the dependency carries the parent's account
 * entity. Any other node or parent type is left as it is.
 */
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Domain.LLBLGen.HelperClasses;
using VALNEVIK.Huxley.Domain.LLBLGen.RelationClasses;
using VALNEVIK.Huxley.Utilities.Core;
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    public class AccountRegisterDependentAccountOperationVisitor : ApplyVisitor<IDatabaseCommandOperation>
    {
        /// <summary>
        /// Apply has no body; the linking is done in ProcessNode.
        /// </summary>
        public override void Apply(IDatabaseCommandOperation input)
        {
           
        }

        public override void ProcessNode(Tree<IDatabaseCommandOperation> node)
        {
            var accountRegister = node.Item as SaveEntityOperation<AccountRegisterEntity>;
            if (accountRegister == null) return;
            var parentAccount = node.Parent.Item as SaveEntityOperation<AccountEntity>;
            // Without an account save as the parent there is nothing to link the register to.
            if (parentAccount == null) return;

            accountRegister.DependentDatabaseOperations.Add(new DependentDatabaseOperation(AccountRegisterEntity.Relations.AccountEntityUsingAccountId, parentAccount.Entity));
        }
    }
}
