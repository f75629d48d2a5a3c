/*
 * Adds a delta to CurrentBalanceForeign of the AccountBalance rows of one account, as a batch
 * update filtered on AccountId. CoalesceOperations merges the operations of one account by summing
 * their deltas.
 */
using System.Collections.Generic;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Adds the delta to the foreign current balance of an account's balance row.
    /// </summary>
    public class AccountBalanceUpdateCurrentBalanceForeignDatabaseOperation : IUpdateBatchOperation
    {
        public AccountBalanceUpdateCurrentBalanceForeignDatabaseOperation(int accountId, decimal delta)
        {
            AccountId = accountId;
            Delta = delta;
        }

        public int AccountId { get; private set; }

        public decimal Delta { get; private set; }

        public IEntity2 GetUpdatedEntity()
        {
            // Only CurrentBalanceForeign gets an expression. The filter has no currency condition,
            // so it matches every AccountBalance row with this account id.
            return new AccountBalanceEntity().Increase("CurrentBalanceForeign", Delta);
        }

        public IRelationPredicateBucket UpdateFilter()
        {
            return DatabaseOperationHelper.Filter<AccountBalanceEntity>("AccountId", AccountId);
        }

        public static IEnumerable<AccountBalanceUpdateCurrentBalanceForeignDatabaseOperation> CoalesceOperations(IEnumerable<AccountBalanceUpdateCurrentBalanceForeignDatabaseOperation> operations)
        {
            // Deltas 3 and 2 for account 1 merge into one operation adding 5.
            return DatabaseOperationHelper.SumByKey(operations, g => new[] { g.AccountId }, g => new[] { g.Delta }, (key, sums) => new AccountBalanceUpdateCurrentBalanceForeignDatabaseOperation(key, sums[0]));
        }
    }
}
