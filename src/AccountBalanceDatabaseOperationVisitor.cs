/*
 * Makes an account balance save depend on the account save directly above it in the operation
 * tree. It adds a dependent operation that names the balance-to-account relation keyed on account
 * id and carries the parent's account entity.
 */
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    public class AccountBalanceDatabaseOperationVisitor: ApplyVisitor<IDatabaseCommandOperation>
    {
        public override void ProcessNode(Tree<IDatabaseCommandOperation> node)
        {
            var accountBalance = node.Item as SaveEntityOperation<AccountBalanceEntity>;
            // Nodes that are not account balance saves are skipped.
            if (accountBalance == null) return;

            var parentAccount = node.Parent.Item as SaveEntityOperation<AccountEntity>;
            // A balance whose parent node is not an account save gets no dependency.
            if (parentAccount == null) return;

            accountBalance.DependentDatabaseOperations.Add(new DependentDatabaseOperation(AccountBalanceEntity.Relations.AccountEntityUsingAccountId, parentAccount.Entity));
        }
        
        /// <summary>
        /// Apply does nothing; all of the work is done in ProcessNode.
        /// </summary>
        public override void Apply(IDatabaseCommandOperation input)
        {
        }
    }
}
