namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// A job balance projection whose properties all come from the inherited key.
    /// </summary>
    public interface IJobBalanceProjection : IJobBalanceKey
    {
    }
}
