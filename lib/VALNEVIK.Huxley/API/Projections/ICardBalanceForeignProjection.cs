/*
 * A projection that adds nothing to the card and currency key it inherits.
 */
namespace VALNEVIK.Huxley.API.Projections
{
    public interface ICardBalanceForeignProjection : ICardBalanceForeignKey
    {
    }
}
