// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
using System;
using System.Collections.Generic;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    public class ObjectGraphUtils
    {
        /// <summary>
        /// Every entity connected to the given one, in either direction, each once, and each after
        /// the entities it depends on.
        /// </summary>
        public List<T> ProduceTopologyOrderedList<T>(T entity, out List<Type> typesToIgnore) where T : IEntity2
        {
            typesToIgnore = new List<Type>();
            var connected = new List<EntityBase2> { (EntityBase2)(IEntity2)entity };
            var seen = new HashSet<EntityBase2>(connected);
            for (int index = 0; index < connected.Count; index++)
            {
                foreach (var related in connected[index].RelatedEntities)
                {
                    if (seen.Add(related))
                    {
                        connected.Add(related);
                    }
                }
            }

            var ordered = new List<T>();
            var placed = new HashSet<EntityBase2>();
            foreach (var member in connected)
            {
                Place(member, placed, ordered);
            }

            return ordered;
        }

        private static void Place<T>(EntityBase2 entity, HashSet<EntityBase2> placed, List<T> ordered) where T : IEntity2
        {
            if (!placed.Add(entity))
            {
                return;
            }

            foreach (var dependency in entity.Dependencies)
            {
                Place(dependency.Value, placed, ordered);
            }

            ordered.Add((T)(IEntity2)entity);
        }
    }
}
