/*
 * Looks up entitlement accrual rows by payroll details id, entitlement payroll category id and
 * payroll year, all in one query. The matches are keyed by RecordId.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.QueryRepository.Repositories
{
    public class EmployeePayrollDetailsEntitlementAccrualQueryRepository : IEmployeePayrollDetailsEntitlementAccrualQueryRepository
    {
        public IDictionary<int, IEmployeePayrollDetailsEntitlementAccrualProjection> GetEmployeePayrollDetailsEntitlementAccruals(IExecutionContext executionContext, IEmployeePayrollDetailsEntitlementAccrualKey[] keys)
        {
            // The key columns and the key values must stay in the same order, because the helper
            // pairs them by index. For example, key (7, 12, 2020) becomes the group
            // (EmployeePayrollDetailsId = 7 AND EntitlementPayrollCategoryId = 12 AND PayrollYear
            // = 2020).
            return QueryRepositoryHelper.Select<int, IEmployeePayrollDetailsEntitlementAccrualProjection>(
                executionContext,
                "SELECT RecordId, EmployeePayrollDetailsId, EntitlementPayrollCategoryId, PayrollYear FROM EmployeePayrollDetailsEntitlementAccrual",
                new[] { "EmployeePayrollDetailsId", "EntitlementPayrollCategoryId", "PayrollYear" },
                keys.Select(key => new object[] { key.EmployeePayrollDetailsId, key.EntitlementPayrollCategoryId, key.PayrollYear }),
                ARLiveDynamicType<IEmployeePayrollDetailsEntitlementAccrualProjection>.NewInstance);
        }
    }
}
