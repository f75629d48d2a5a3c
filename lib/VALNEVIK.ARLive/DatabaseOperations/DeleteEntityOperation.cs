/*
 * Holds entities to delete in the order passed. Entity casts each one to IEntity2 anew on every
 * enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Deletes the given entities, in the order given.
    /// </summary>
    public class DeleteEntityOperation<T> : IDeleteEntityOperation where T : IEntity2
    {
        private readonly T[] _entities;

        /// <summary>
        /// The params array is stored as given; with no arguments it is empty.
        /// </summary>
        public DeleteEntityOperation(params T[] entities)
        {
            _entities = entities;
        }

        public IEnumerable<IEntity2> Entity
        {
            get { return _entities.Cast<IEntity2>(); }
        }
    }
}
