/*
 * A payroll detail line key whose property names match the column aliases the detail repository
 * selects, including the line type enum.
 */
using VALNEVIK.Huxley.API.Enums;

namespace VALNEVIK.Huxley.API.Projections
{
    public interface IEmployeePayrollDetailLineKey
    {
        int EmployeePayrollDetailId { get; set; }

        int PayrollCategoryId { get; set; }

        EmployeePayrollDetailsLineTypes EmployeePayrollDetailsLineType { get; set; }
    }
}
