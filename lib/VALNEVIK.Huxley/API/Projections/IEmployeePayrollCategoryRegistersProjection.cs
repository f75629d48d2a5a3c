/*
 * A payroll category register projection holding its id, payroll details id, category id and year.
 */
namespace VALNEVIK.Huxley.API.Projections
{
    public interface IEmployeePayrollCategoryRegistersProjection
    {
        int Id { get; set; }

        int EmployeePayrollDetailsId { get; set; }

        int PayrollCategoryId { get; set; }

        int Year { get; set; }
    }
}
