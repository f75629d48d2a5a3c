/*
 * Adds a delta to CurrentBalance of the AccountBalance rows of one account, as a batch update
 * filtered on AccountId. CoalesceOperations merges the operations of one account by summing their
 * deltas.
 */
using System.Collections.Generic;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Adds the delta to the current balance of an account's balance row.
    /// </summary>
    public class AccountBalanceUpdateCurrentBalanceDatabaseOperation : IUpdateBatchOperation
    {
        public AccountBalanceUpdateCurrentBalanceDatabaseOperation(int accountId, decimal delta)
        {
            AccountId = accountId;
            Delta = delta;
        }

        public int AccountId { get; private set; }

        public decimal Delta { get; private set; }

        public IEntity2 GetUpdatedEntity()
        {
            return new AccountBalanceEntity().Increase("CurrentBalance", Delta);
        }

        public IRelationPredicateBucket UpdateFilter()
        {
            return DatabaseOperationHelper.Filter<AccountBalanceEntity>("AccountId", AccountId);
        }

        public static IEnumerable<AccountBalanceUpdateCurrentBalanceDatabaseOperation> CoalesceOperations(IEnumerable<AccountBalanceUpdateCurrentBalanceDatabaseOperation> operations)
        {
            // The key is the int account id, grouped through its ToString. Deltas 10 and -4 for
            // account 7 give one operation of 6, and a sum of 0 still yields an operation.
            return DatabaseOperationHelper.SumByKey(operations, g => new[] { g.AccountId }, g => new[] { g.Delta }, (key, sums) => new AccountBalanceUpdateCurrentBalanceDatabaseOperation(key, sums[0]));
        }
    }
}
