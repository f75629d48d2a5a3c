/*
 * Deletes a set of entities, exposed as a sequence of LLBLGen entities through Entity.
 */
using System.Collections.Generic;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.API.Operations;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API
{
    public interface IDeleteEntityOperation : IDatabaseCommandOperation
    {
        IEnumerable<IEntity2> Entity { get; }
    }
}
