/*
 * Adds a foreign delta and a local delta to one card's balance row in one foreign currency, as a
 * batch update. UpdateFilter selects the row by card id and currency id. CoalesceOperations merges
 * the operations that share a card and a currency by summing each delta.
 */
using System.Collections.Generic;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Adds the foreign and local deltas to a card's balance in one foreign currency.
    /// </summary>
    public class CardBalanceForeignUpdateDatabaseOperation : IUpdateBatchOperation
    {
        public CardBalanceForeignUpdateDatabaseOperation(int cardId, int foreignCurrencyId, decimal foreignDelta, decimal localDelta)
        {
            CardId = cardId;
            ForeignCurrencyId = foreignCurrencyId;
            ForeignDelta = foreignDelta;
            LocalDelta = localDelta;
        }

        public int CardId { get; private set; }

        public int ForeignCurrencyId { get; private set; }

        public decimal ForeignDelta { get; private set; }

        public decimal LocalDelta { get; private set; }

        public IEntity2 GetUpdatedEntity()
        {
            // Both increments go on the same values entity, so one update changes the foreign and
            // the local column together.
            return new CardBalanceForeignEntity().Increase("CurrentBalanceForeign", ForeignDelta).Increase("CurrentBalanceLocal", LocalDelta);
        }

        public IRelationPredicateBucket UpdateFilter()
        {
            var filter = DatabaseOperationHelper.Filter<CardBalanceForeignEntity>("CardId", CardId);
            // The currency condition is added with AND to the card condition, so rows of other
            // currencies for the same card are left alone.
            filter.PredicateExpression.Add(new FieldCompareValuePredicate(new CardBalanceForeignEntity().Fields["ForeignCurrencyId"], ForeignCurrencyId));
            return filter;
        }

        public static IEnumerable<CardBalanceForeignUpdateDatabaseOperation> CoalesceOperations(IEnumerable<CardBalanceForeignUpdateDatabaseOperation> operations)
        {
            // The anonymous key groups by value through its ToString. (4, 1, 5, 3) and (4, 1, -2,
            // -1) merge into (4, 1, 3, 2), with sums[0] the foreign delta and sums[1] the local
            // one.
            return DatabaseOperationHelper.SumByKey(
                operations,
                g => new[] { new { g.CardId, g.ForeignCurrencyId } },
                g => new[] { g.ForeignDelta, g.LocalDelta },
                (key, sums) => new CardBalanceForeignUpdateDatabaseOperation(key.CardId, key.ForeignCurrencyId, sums[0], sums[1]));
        }
    }
}
