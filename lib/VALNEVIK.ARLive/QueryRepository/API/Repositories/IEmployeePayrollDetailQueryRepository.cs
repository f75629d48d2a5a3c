using System.Collections.Generic;
using VALNEVIK.ARLive.API;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.QueryRepository.API.Repositories
{
    public interface IEmployeePayrollDetailQueryRepository
    {
        /// <summary>
        /// The keys, line type included, of the stored payroll detail lines of the detail and
        /// payroll category of the keys.
        /// </summary>
        IList<IEmployeePayrollDetailLineKey> GetEmployeePayrollDetailLinePayrollCategories(IExecutionContext executionContext, IEmployeePayrollDetailLineKey[] keys);
    }
}
