using System.Collections.Generic;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.API.Operations;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API
{
    /// <summary>
    /// Saves an entity. Its dependent operations name the entities whose keys it takes: through a
    /// relation, or, without a foreign key, by copying one field into another after a first commit.
    /// </summary>
    public interface ISaveEntityOperation : IDatabaseCommandOperation
    {
        IEntity2 Entity { get; }

        IList<DependentDatabaseOperation> DependentDatabaseOperations { get; }

        IList<DependentDatabaseOperationWithoutForeignKey> DependentDatabaseOperationsWithoutForeignKey { get; }
    }
}
