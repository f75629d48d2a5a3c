/*
 * Adds a foreign delta and a local delta to one account's balance row in one foreign currency, as
 * a batch update. GetUpdatedEntity sets increment expressions on two fields, and UpdateFilter
 * selects the row by account id and currency id. CoalesceOperations merges the operations that
 * share an account and a currency by summing each delta.
 */
using System.Collections.Generic;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Adds the foreign and local deltas to an account's balance in one foreign currency.
    /// </summary>
    public class AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation : IUpdateBatchOperation
    {
        public AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation(int accountId, int foreignCurrencyId, decimal foreignDelta, decimal localDelta)
        {
            AccountId = accountId;
            ForeignCurrencyId = foreignCurrencyId;
            ForeignDelta = foreignDelta;
            LocalDelta = localDelta;
        }

        public int AccountId { get; private set; }

        public int ForeignCurrencyId { get; private set; }

        public decimal ForeignDelta { get; private set; }

        public decimal LocalDelta { get; private set; }

        public IEntity2 GetUpdatedEntity()
        {
            // The chained Increase calls set expressions on two fields of the same values entity,
            // so one update changes both columns.
            return new AccountBalanceForeignEntity().Increase("CurrentBalanceForeign", ForeignDelta).Increase("CurrentBalanceLocal", LocalDelta);
        }

        public IRelationPredicateBucket UpdateFilter()
        {
            var filter = DatabaseOperationHelper.Filter<AccountBalanceForeignEntity>("AccountId", AccountId);
            // Add puts the currency condition into the same predicate expression as the account
            // condition. It is combined with AND, so only the row with both ids matches.
            filter.PredicateExpression.Add(new FieldCompareValuePredicate(new AccountBalanceForeignEntity().Fields["ForeignCurrencyId"], ForeignCurrencyId));
            return filter;
        }

        public static IEnumerable<AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation> CoalesceOperations(IEnumerable<AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation> operations)
        {
            // The anonymous key groups by its ToString, which lists both ids, so keys with equal
            // values merge. For example, (1, 2, 3, 2) twice gives (1, 2, 6, 4), with sums[0] the
            // foreign delta and sums[1] the local one.
            return DatabaseOperationHelper.SumByKey(
                operations,
                g => new[] { new { g.AccountId, g.ForeignCurrencyId } },
                g => new[] { g.ForeignDelta, g.LocalDelta },
                (key, sums) => new AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation(key.AccountId, key.ForeignCurrencyId, sums[0], sums[1]));
        }
    }
}
