/*
 * Payroll detail line kinds; the helper maps a stored Type integer onto these values.
 */
namespace VALNEVIK.Huxley.API.Enums
{
    public enum EmployeePayrollDetailsLineTypes
    {
        Standard = 0,
        BonusLift = 1
    }
}
