using System;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.API.Operations;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API
{
    /// <summary>
    /// Deletes the rows of an entity type that a filter selects.
    /// </summary>
    public interface IDeleteEntityOperationByFilter : IDatabaseCommandOperation
    {
        Type GetEntityType();

        IRelationPredicateBucket UpdateFilter();
    }
}
