/*
 * Reads AccountRegister rows for account, year and month keys through
 * QueryRepositoryHelper.Select. Each projection is created from the class ARLiveDynamicType builds
 * at run time, and the keys are turned into value arrays lazily by Select.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.QueryRepository.Repositories
{
    public class AccountRegisterQueryRepository : IAccountRegisterQueryRepository
    {
        public IDictionary<int, IAccountRegisterProjection> GetAccountRegisters(IExecutionContext executionContext, IAccountRegisterKey[] keys)
        {
            // Values must stay in the order of the column names, AccountId then Year then Month,
            // so a key (12, 2020, 3) becomes AccountId 12, Year 2020 and Month 3.
            return QueryRepositoryHelper.Select<int, IAccountRegisterProjection>(
                executionContext,
                "SELECT RecordId, AccountId, Year, Month FROM AccountRegister",
                new[] { "AccountId", "Year", "Month" },
                keys.Select(key => new object[] { key.AccountId, key.Year, key.Month }),
                ARLiveDynamicType<IAccountRegisterProjection>.NewInstance);
        }
    }
}
