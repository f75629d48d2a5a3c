/*
 * A projection that adds nothing to the account and currency key it inherits.
 */
namespace VALNEVIK.Huxley.API.Projections
{
    public interface IAccountBalanceForeignProjection : IAccountBalanceForeignKey
    {
    }
}
