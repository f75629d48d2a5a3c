/*
 * A card register projection that the helper fills through the inherited key's properties.
 */
namespace VALNEVIK.Huxley.API.Projections
{
    public interface ICardRegisterProjection : ICardRegisterKey
    {
    }
}
