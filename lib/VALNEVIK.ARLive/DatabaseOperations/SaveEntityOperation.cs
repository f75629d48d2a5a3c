/*
 * Pairs an entity to save with two lists of dependent operations, one with a foreign key and one
 * without. Both lists start empty, so callers add to them after construction.
 */
using System.Collections.Generic;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    public class SaveEntityOperation<T> : ISaveEntityOperation<T> where T : IEntity2
    {
        public SaveEntityOperation(T entity)
        {
            Entity = entity;
            DependentDatabaseOperations = new List<DependentDatabaseOperation>();
            DependentDatabaseOperationsWithoutForeignKey = new List<DependentDatabaseOperationWithoutForeignKey>();
        }

        public T Entity { get; private set; }

        /// <summary>
        /// Gives code that holds only the non-generic interface the same entity, typed as IEntity2.
        /// </summary>
        IEntity2 ISaveEntityOperation.Entity
        {
            get { return Entity; }
        }

        public IList<DependentDatabaseOperation> DependentDatabaseOperations { get; private set; }

        public IList<DependentDatabaseOperationWithoutForeignKey> DependentDatabaseOperationsWithoutForeignKey { get; private set; }
    }
}
