/*
 * Looks up item register rows for a batch of item, year and month keys, returning found rows keyed
 * by RecordId.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.QueryRepository.Repositories
{
    public class ItemRegisterQueryRepository
    {
        public IDictionary<int, IItemRegisterProjection> GetItemRegisters(IExecutionContext executionContext, IItemRegisterKey[] keys)
        {
            // RecordId is not a projection property, so it is used only as the key. Only ItemId,
            // Year and Month are set on each result.
            return QueryRepositoryHelper.Select<int, IItemRegisterProjection>(
                executionContext,
                "SELECT RecordId, ItemId, Year, Month FROM ItemRegister",
                new[] { "ItemId", "Year", "Month" },
                keys.Select(key => new object[] { key.ItemId, key.Year, key.Month }),
                ARLiveDynamicType<IItemRegisterProjection>.NewInstance);
        }
    }
}
