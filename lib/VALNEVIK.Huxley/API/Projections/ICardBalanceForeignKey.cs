/*
 * Identifies a foreign-currency card balance by card id and currency id.
 */
namespace VALNEVIK.Huxley.API.Projections
{
    public interface ICardBalanceForeignKey
    {
        int CardId { get; set; }

        int ForeignCurrencyId { get; set; }
    }
}
