using System.Collections.Generic;
using VALNEVIK.ARLive.API;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.QueryRepository.API.Repositories
{
    public interface ICompanyPropertyQueryRepository
    {
        /// <summary>
        /// The stored company properties of the names, by name.
        /// </summary>
        IDictionary<string, ICompanyPropertyProjection> GetCompanyPropertyByName(IExecutionContext executionContext, string[] names);
    }
}
