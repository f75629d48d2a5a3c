/*
 * An account register projection whose properties all come from the inherited key.
 */
namespace VALNEVIK.Huxley.API.Projections
{
    public interface IAccountRegisterProjection : IAccountRegisterKey
    {
    }
}
