/*
 * Finds payroll detail lines for pairs of payroll detail id and payroll category id. It returns
 * them as a flat list of line keys that also carry each line's type.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.QueryRepository.Repositories
{
    public class EmployeePayrollDetailQueryRepository : IEmployeePayrollDetailQueryRepository
    {
        public IList<IEmployeePayrollDetailLineKey> GetEmployeePayrollDetailLinePayrollCategories(IExecutionContext executionContext, IEmployeePayrollDetailLineKey[] keys)
        {
            // The AS aliases rename columns to the key interface's property names so the helper
            // can set them. The Type integer is converted to EmployeePayrollDetailsLineTypes, and
            // the RecordId-keyed dictionary is flattened to its values.
            return QueryRepositoryHelper.Select<int, IEmployeePayrollDetailLineKey>(
                executionContext,
                "SELECT RecordId, EmployeePayrollDetailsId AS EmployeePayrollDetailId, PayrollCategoryId, Type AS EmployeePayrollDetailsLineType FROM EmployeePayrollDetailsLine",
                new[] { "EmployeePayrollDetailsId", "PayrollCategoryId" },
                keys.Select(key => new object[] { key.EmployeePayrollDetailId, key.PayrollCategoryId }),
                ARLiveDynamicType<IEmployeePayrollDetailLineKey>.NewInstance).Values.ToList();
        }
    }
}
