/*
 * Looks up card register rows for a batch of card, year and month keys in one query. It returns
 * the card, year and month of each row that is found, keyed by the row's RecordId.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.QueryRepository.Repositories
{
    public class CardRegisterQueryRepository : ICardRegisterQueryRepository
    {
        public IDictionary<int, ICardRegisterProjection> GetCardRegisters(IExecutionContext executionContext, ICardRegisterKey[] keys)
        {
            // Each key adds one CardId/Year/Month group to the helper's OR filter. RecordId only
            // supplies the dictionary key, because the projection has no property of that name.
            return QueryRepositoryHelper.Select<int, ICardRegisterProjection>(
                executionContext,
                "SELECT RecordId, CardId, Year, Month FROM CardRegister",
                new[] { "CardId", "Year", "Month" },
                keys.Select(key => new object[] { key.CardId, key.Year, key.Month }),
                ARLiveDynamicType<ICardRegisterProjection>.NewInstance);
        }
    }
}
