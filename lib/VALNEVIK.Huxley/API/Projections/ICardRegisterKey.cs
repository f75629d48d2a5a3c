/*
 * Identifies a card register row by card id, year and month.
 */
namespace VALNEVIK.Huxley.API.Projections
{
    public interface ICardRegisterKey
    {
        int CardId { get; set; }

        int Year { get; set; }

        int Month { get; set; }
    }
}
