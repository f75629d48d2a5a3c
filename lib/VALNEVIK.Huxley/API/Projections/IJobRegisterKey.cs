namespace VALNEVIK.Huxley.API.Projections
{
    /// <summary>
    /// Identifies a job register row by job id, account id, year and month.
    /// </summary>
    public interface IJobRegisterKey
    {
        int JobId { get; set; }

        int AccountId { get; set; }

        int Year { get; set; }

        int Month { get; set; }
    }
}
