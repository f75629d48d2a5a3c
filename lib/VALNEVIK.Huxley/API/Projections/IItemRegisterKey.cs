/*
 * Identifies an item register row by item id, year and month.
 */
namespace VALNEVIK.Huxley.API.Projections
{
    public interface IItemRegisterKey
    {
        int ItemId { get; set; }

        int Year { get; set; }

        int Month { get; set; }
    }
}
