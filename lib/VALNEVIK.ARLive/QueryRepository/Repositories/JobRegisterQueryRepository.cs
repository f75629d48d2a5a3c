/*
 * Looks up job register rows for a batch of job, account, year and month keys, returning found
 * rows keyed by RecordId.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.QueryRepository.Repositories
{
    public class JobRegisterQueryRepository : IJobRegisterQueryRepository
    {
        public IDictionary<int, IJobRegisterProjection> GetJobRegisters(IExecutionContext executionContext, IJobRegisterKey[] keys)
        {
            // Four key columns map by index to the four key values. A key whose combination has no
            // row simply yields no entry.
            return QueryRepositoryHelper.Select<int, IJobRegisterProjection>(
                executionContext,
                "SELECT RecordId, JobId, AccountId, Year, Month FROM JobRegister",
                new[] { "JobId", "AccountId", "Year", "Month" },
                keys.Select(key => new object[] { key.JobId, key.AccountId, key.Year, key.Month }),
                ARLiveDynamicType<IJobRegisterProjection>.NewInstance);
        }
    }
}
