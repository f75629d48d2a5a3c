using VALNEVIK.Huxley.API.Operations;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// An operation that writes nothing.
    /// </summary>
    public class NullDatabaseCommandOperation : IDatabaseCommandOperation
    {
    }
}
