/*
 * Looks up job cache rows by job id, returning the found rows keyed by RecordId with only JobId
 * filled.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.QueryRepository.Repositories
{
    public class JobCacheQueryRepository : IJobCacheQueryRepository
    {
        public IDictionary<int, IJobCacheProjection> GetJobCaches(IExecutionContext executionContext, IJobCacheKey[] keys)
        {
            // With a single key column, each key becomes a one-term group such as (JobId = value),
            // OR-ed with the others.
            return QueryRepositoryHelper.Select<int, IJobCacheProjection>(
                executionContext,
                "SELECT RecordId, JobId FROM JobCache",
                new[] { "JobId" },
                keys.Select(key => new object[] { key.JobId }),
                ARLiveDynamicType<IJobCacheProjection>.NewInstance);
        }
    }
}
