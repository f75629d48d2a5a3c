using VALNEVIK.Huxley.API.Operations;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API
{
    /// <summary>
    /// Replaces an entity graph: its children are a delete of the old graph and a save of the new.
    /// </summary>
    public interface IEditAggregateOperation : IDatabaseCommandOperation
    {
    }
}
