/*
 * Identifies an entitlement accrual by payroll details id, entitlement category id and payroll
 * year.
 */
namespace VALNEVIK.Huxley.API.Projections
{
    public interface IEmployeePayrollDetailsEntitlementAccrualKey
    {
        int EmployeePayrollDetailsId { get; set; }

        int EntitlementPayrollCategoryId { get; set; }

        int PayrollYear { get; set; }
    }
}
