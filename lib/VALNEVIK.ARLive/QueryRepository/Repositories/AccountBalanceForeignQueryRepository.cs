/*
 * Reads AccountBalanceForeign rows for a set of account and foreign-currency keys. It passes the
 * query, the key columns and the key values to QueryRepositoryHelper.Select, with the class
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
    public class AccountBalanceForeignQueryRepository : IAccountBalanceForeignQueryRepository
    {
        public IDictionary<int, IAccountBalanceForeignProjection> GetAccountForeignBalances(IExecutionContext executionContext, IAccountBalanceForeignKey[] keys)
        {
            // Each key's value array follows the column-name order, so a key (12, 3) becomes
            // AccountId 12 and ForeignCurrencyId 3.
            return QueryRepositoryHelper.Select<int, IAccountBalanceForeignProjection>(
                executionContext,
                "SELECT RecordId, AccountId, ForeignCurrencyId FROM AccountBalanceForeign",
                new[] { "AccountId", "ForeignCurrencyId" },
                keys.Select(key => new object[] { key.AccountId, key.ForeignCurrencyId }),
                ARLiveDynamicType<IAccountBalanceForeignProjection>.NewInstance);
        }
    }
}
