/*
 * A payroll settings projection that exposes only the current year.
 */
namespace VALNEVIK.Huxley.API.Projections
{
    public interface IPayrollSettingsProjection
    {
        int CurrentYear { get; set; }
    }
}
