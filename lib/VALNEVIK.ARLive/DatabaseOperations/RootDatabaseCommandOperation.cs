using VALNEVIK.Huxley.API.Operations;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// The top of a tree of operations; it writes nothing itself.
    /// </summary>
    public class RootDatabaseCommandOperation : IDatabaseCommandOperation
    {
    }
}
