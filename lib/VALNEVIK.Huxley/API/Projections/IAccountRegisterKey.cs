/*
 * Identifies an account register row by account id, year and month.
 */
namespace VALNEVIK.Huxley.API.Projections
{
    public interface IAccountRegisterKey
    {
        int AccountId { get; set; }

        int Year { get; set; }

        int Month { get; set; }
    }
}
