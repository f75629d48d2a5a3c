/*
 * Identifies a foreign-currency account balance by account id and currency id.
 */
namespace VALNEVIK.Huxley.API.Projections
{
    public interface IAccountBalanceForeignKey
    {
        int AccountId { get; set; }

        int ForeignCurrencyId { get; set; }
    }
}
