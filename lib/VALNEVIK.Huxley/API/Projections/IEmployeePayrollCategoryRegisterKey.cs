/*
 * Identifies a payroll category register by payroll details, category, category type, year and
 * month. It also has a nullable register id that may be unset.
 */
using VALNEVIK.Huxley.API.Entities.PayrollAU;

namespace VALNEVIK.Huxley.API.Projections
{
    public interface IEmployeePayrollCategoryRegisterKey
    {
        int EmployeePayrollDetailsId { get; set; }

        int PayrollCategoryId { get; set; }

        PayrollCategoryType PayrollCategoryType { get; set; }

        int Year { get; set; }

        int Month { get; set; }

        int? EmployeePayrollCategoryRegistersId { get; set; }
    }
}
