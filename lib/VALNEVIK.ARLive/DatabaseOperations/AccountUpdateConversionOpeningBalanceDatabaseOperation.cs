/*
 * Adds a delta to an account's ConversionOpeningBalance, as a batch update that selects the
 * account by RecordId. CoalesceOperations merges the operations of one account by summing their
 * deltas.
 */
using System.Collections.Generic;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Adds the delta to an account's conversion opening balance.
    /// </summary>
    public class AccountUpdateConversionOpeningBalanceDatabaseOperation : IUpdateBatchOperation
    {
        public AccountUpdateConversionOpeningBalanceDatabaseOperation(int accountId, decimal delta)
        {
            AccountId = accountId;
            Delta = delta;
        }

        public int AccountId { get; private set; }

        public decimal Delta { get; private set; }

        public IEntity2 GetUpdatedEntity()
        {
            return new AccountEntity().Increase("ConversionOpeningBalance", Delta);
        }

        public IRelationPredicateBucket UpdateFilter()
        {
            // The AccountId value is compared with the RecordId field of Account, the field the
            // seed rows use as the account's id.
            return DatabaseOperationHelper.Filter<AccountEntity>("RecordId", AccountId);
        }

        public static IEnumerable<AccountUpdateConversionOpeningBalanceDatabaseOperation> CoalesceOperations(IEnumerable<AccountUpdateConversionOpeningBalanceDatabaseOperation> operations)
        {
            // Deltas 100 and -30 for account 1 merge into one operation adding 70.
            return DatabaseOperationHelper.SumByKey(operations, g => new[] { g.AccountId }, g => new[] { g.Delta }, (key, sums) => new AccountUpdateConversionOpeningBalanceDatabaseOperation(key, sums[0]));
        }
    }
}
