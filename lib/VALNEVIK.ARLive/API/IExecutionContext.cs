using System.Data.Common;

namespace VALNEVIK.ARLive.API
{
    /// <summary>
    /// What an operation runs against: the company file's database connection.
    /// </summary>
    public interface IExecutionContext
    {
        DbConnection Connection { get; }
    }
}
