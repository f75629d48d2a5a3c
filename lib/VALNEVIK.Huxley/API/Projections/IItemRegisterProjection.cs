namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// An item register projection whose properties all come from the inherited key.
    /// </summary>
    public interface IItemRegisterProjection : IItemRegisterKey
    {
    }
}
