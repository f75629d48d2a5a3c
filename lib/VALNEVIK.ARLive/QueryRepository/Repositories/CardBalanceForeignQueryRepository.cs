/*
 * Reads CardBalanceForeign rows for a set of card and foreign-currency keys. It passes the query,
 * the key columns and the key values to QueryRepositoryHelper.Select, with the class
 * ARLiveDynamicType builds at run time as the factory for each projection.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.QueryRepository.Repositories
{
    public class CardBalanceForeignQueryRepository : ICardBalanceForeignQueryRepository
    {
        public IDictionary<int, ICardBalanceForeignProjection> GetCardBalanceForeign(IExecutionContext executionContext, ICardBalanceForeignKey[] keys)
        {
            // Each key's value array follows the column-name order, so a key (8, 2) becomes CardId
            // 8 and ForeignCurrencyId 2.
            return QueryRepositoryHelper.Select<int, ICardBalanceForeignProjection>(
                executionContext,
                "SELECT RecordId, CardId, ForeignCurrencyId FROM CardBalanceForeign",
                new[] { "CardId", "ForeignCurrencyId" },
                keys.Select(key => new object[] { key.CardId, key.ForeignCurrencyId }),
                ARLiveDynamicType<ICardBalanceForeignProjection>.NewInstance);
        }
    }
}
