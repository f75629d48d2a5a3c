using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.API.Operations;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API
{
    /// <summary>
    /// Applies the changed fields of an entity to every row that a filter selects.
    /// </summary>
    public interface IUpdateBatchOperation : IDatabaseCommandOperation
    {
        IEntity2 GetUpdatedEntity();

        IRelationPredicateBucket UpdateFilter();
    }
}
