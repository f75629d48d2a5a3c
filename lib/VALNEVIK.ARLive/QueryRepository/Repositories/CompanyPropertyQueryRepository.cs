/*
 * Reports which of the given company property names exist, as projections that carry only the name
 * and are keyed by that name.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.QueryRepository.Repositories
{
    public class CompanyPropertyQueryRepository : ICompanyPropertyQueryRepository
    {
        public IDictionary<string, ICompanyPropertyProjection> GetCompanyPropertyByName(IExecutionContext executionContext, string[] names)
        {
            // Name is both the single filter column and the first selected column. A name with no
            // matching row is simply missing from the result, and an empty array returns an empty
            // dictionary without querying.
            return QueryRepositoryHelper.Select<string, ICompanyPropertyProjection>(
                executionContext,
                "SELECT Name FROM CompanyProperty",
                new[] { "Name" },
                names.Select(name => new object[] { name }),
                ARLiveDynamicType<ICompanyPropertyProjection>.NewInstance);
        }
    }
}
