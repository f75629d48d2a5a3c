using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.API.Operations;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API
{
    /// <summary>
    /// Deletes an entity and every entity connected to it.
    /// </summary>
    public interface IDeleteAggregateOperation : IDatabaseCommandOperation
    {
        IEntity2 Entity { get; }
    }
}
