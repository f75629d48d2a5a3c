// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
using System.Collections;
using System.Collections.Generic;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    /// <summary>
    /// The entities on the many side of an owner's one-to-many relation; each added entity depends
    /// on the owner.
    /// </summary>
    public class EntityCollection<TEntity> : IEnumerable<TEntity> where TEntity : EntityBase2
    {
        private readonly List<TEntity> _items = new List<TEntity>();
        private readonly EntityBase2 _owner;
        private readonly IEntityRelation _relation;

        public EntityCollection(EntityBase2 owner, IEntityRelation relation)
        {
            _owner = owner;
            _relation = relation;
        }

        public void Add(TEntity entity)
        {
            _items.Add(entity);
            entity.DependOn(_relation, _owner);
        }

        public IEnumerator<TEntity> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
