namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// A job cache projection whose only property, JobId, comes from the inherited key.
    /// </summary>
    public interface IJobCacheProjection : IJobCacheKey
    {
    }
}
