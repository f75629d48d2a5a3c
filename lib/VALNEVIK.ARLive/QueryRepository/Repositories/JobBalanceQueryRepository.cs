/*
 * Looks up job balance rows by job and account id pairs in one query, returning the found rows
 * keyed by RecordId.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.QueryRepository.Repositories
{
    public class JobBalanceQueryRepository : IJobBalanceQueryRepository
    {
        public IDictionary<int, IJobBalanceProjection> GetJobBalances(IExecutionContext executionContext, IJobBalanceKey[] keys)
        {
            // Each key becomes a (JobId AND AccountId) group in the filter. Pairs that have no row
            // are absent from the result rather than null.
            return QueryRepositoryHelper.Select<int, IJobBalanceProjection>(
                executionContext,
                "SELECT RecordId, JobId, AccountId FROM JobBalance",
                new[] { "JobId", "AccountId" },
                keys.Select(key => new object[] { key.JobId, key.AccountId }),
                ARLiveDynamicType<IJobBalanceProjection>.NewInstance);
        }
    }
}
