namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// Identifies a job balance row by job id and account id.
    /// </summary>
    public interface IJobBalanceKey
    {
        int JobId { get; set; }

        int AccountId { get; set; }
    }
}
