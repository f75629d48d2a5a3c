// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
using System;
using System.Collections.Generic;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    /// <summary>
    /// Work queued for one commit. A commit runs what was queued since the previous one: the saves
    /// (each graph taken at commit time), then the direct updates, the direct deletes and the
    /// entity deletes.
    /// </summary>
    public class UnitOfWork2
    {
        private readonly List<IEntity2> _entitiesToSave = new List<IEntity2>();
        private readonly List<IEntity2> _entitiesToDelete = new List<IEntity2>();
        private readonly List<KeyValuePair<IEntity2, IRelationPredicateBucket>> _updateCalls = new List<KeyValuePair<IEntity2, IRelationPredicateBucket>>();
        private readonly List<KeyValuePair<Type, IRelationPredicateBucket>> _deleteCalls = new List<KeyValuePair<Type, IRelationPredicateBucket>>();

        public void AddForSave(IEntity2 entity)
        {
            _entitiesToSave.Add(entity);
        }

        public void AddForDelete(IEntity2 entity)
        {
            _entitiesToDelete.Add(entity);
        }

        public void AddUpdateEntitiesDirectlyCall(IEntity2 values, IRelationPredicateBucket filter)
        {
            _updateCalls.Add(new KeyValuePair<IEntity2, IRelationPredicateBucket>(values, filter));
        }

        public void AddDeleteEntitiesDirectlyCall(Type entityType, IRelationPredicateBucket filter)
        {
            _deleteCalls.Add(new KeyValuePair<Type, IRelationPredicateBucket>(entityType, filter));
        }

        public void Commit(DataAccessAdapterBase adapter)
        {
            var saved = new HashSet<IEntity2>();
            var graphUtils = new ObjectGraphUtils();
            List<Type> typesToIgnore;
            foreach (var entity in _entitiesToSave)
            {
                foreach (var member in graphUtils.ProduceTopologyOrderedList(entity, out typesToIgnore))
                {
                    if (saved.Add(member))
                    {
                        adapter.SaveEntity(member);
                    }
                }
            }

            foreach (var call in _updateCalls)
            {
                adapter.UpdateEntitiesDirectly(call.Key, call.Value);
            }

            foreach (var call in _deleteCalls)
            {
                adapter.DeleteEntitiesDirectly(call.Key, call.Value);
            }

            foreach (var entity in _entitiesToDelete)
            {
                adapter.DeleteEntity(entity);
            }

            _entitiesToSave.Clear();
            _entitiesToDelete.Clear();
            _updateCalls.Clear();
            _deleteCalls.Clear();
        }
    }
}
