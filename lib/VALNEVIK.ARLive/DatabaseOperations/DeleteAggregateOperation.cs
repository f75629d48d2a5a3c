/*
 * Holds the root entity of a graph to delete. The constructor takes the concrete type T, and the
 * property exposes it as IEntity2.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    public class DeleteAggregateOperation<T> : IDeleteAggregateOperation where T : IEntity2
    {
        public DeleteAggregateOperation(T root)
        {
            Entity = root;
        }

        public IEntity2 Entity { get; private set; }
    }
}
