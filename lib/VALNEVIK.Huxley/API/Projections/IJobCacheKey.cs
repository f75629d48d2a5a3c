namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// Identifies a job cache row by job id alone.
    /// </summary>
    public interface IJobCacheKey
    {
        int JobId { get; set; }
    }
}
