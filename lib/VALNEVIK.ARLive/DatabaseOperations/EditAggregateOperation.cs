using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Replaces an entity graph; add a <see cref="DeleteAggregateOperation{T}"/> of the old graph
    /// and a save of the new one under it.
    /// </summary>
    public class EditAggregateOperation : IEditAggregateOperation
    {
    }
}
