/*
 * Keeps lists of entities under string names in a scoped dictionary and reads them back as typed
 * copies. One static lock guards both the add and the read.
 */
using VALNEVIK.Huxley.Utilities.API;
using VALNEVIK.Huxley.Utilities.Core;
using SD.LLBLGen.Pro.ORMSupportClasses;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    public static class ScopedDictionaryExtensions
    {
        /// <summary>
        /// One lock object shared by every scope and every entity name, so all calls from any
        /// thread run one at a time.
        /// </summary>
        private static readonly object Mutex = new object();

        public static void AddEntity<TEntity>(this IScopedDictionary scope, string entityName,
                                              TEntity entityInstance) where TEntity : IEntity2
        {
            lock (Mutex)
            {
                List<IEntity2> entities;
                // The first add for a name creates the list and stores it as a global value. Later
                // adds append to the list GetGlobalValue returns.
                if (scope.IsDefined(entityName))
                {
                    entities = scope.GetGlobalValue<string, List<IEntity2>>(entityName, true);
                }
                else
                {
                    entities = new List<IEntity2>();
                    scope.SetGlobalValue(entityName, entities);
                }

                entities.Add(entityInstance);
            }
        }

        public static IEnumerable<TEntity> GetBusinessEntities<TEntity>(this IScopedDictionary scope, string entityName) where TEntity : IEntity2
        {
            lock (Mutex)
            {
                var entities = scope.GetGlobalValue<string, List<IEntity2>>(entityName, true);
                // A null list yields an empty sequence. Otherwise Cast throws if a stored entity
                // is not a TEntity, because ToList enumerates at once.
                if (entities == null)
                {
                    return Enumerable.Empty<TEntity>();
                }

                // The entities are copied while the lock is held, so a later add does not change
                // what the caller enumerates.
                return entities.Cast<TEntity>().ToList();
            }
        }
    }
}
