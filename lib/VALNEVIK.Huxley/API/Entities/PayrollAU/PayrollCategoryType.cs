/*
 * Payroll category kinds with fixed numeric values, from Wage 0 to Tax 5.
 */
namespace VALNEVIK.Huxley.API.Entities.PayrollAU
{
    public enum PayrollCategoryType
    {
        Wage = 0,
        Superannuation = 1,
        Entitlement = 2,
        Deduction = 3,
        Expense = 4,
        Tax = 5
    }
}
