namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// A job register projection whose properties all come from the inherited key.
    /// </summary>
    public interface IJobRegisterProjection : IJobRegisterKey
    {
    }
}
