using System.Collections.Generic;
using VALNEVIK.ARLive.API;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.QueryRepository.API.Repositories
{
    public interface IJobRegisterQueryRepository
    {
        /// <summary>
        /// The stored rows of the keys, by record id.
        /// </summary>
        IDictionary<int, IJobRegisterProjection> GetJobRegisters(IExecutionContext executionContext, IJobRegisterKey[] keys);
    }
}
