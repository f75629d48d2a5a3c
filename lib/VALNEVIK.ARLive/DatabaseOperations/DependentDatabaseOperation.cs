using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// An entity that a save is linked to through a relation.
    /// </summary>
    public class DependentDatabaseOperation
    {
        public DependentDatabaseOperation(IEntityRelation relation, IEntity2 entity)
        {
            Relation = relation;
            Entity = entity;
        }

        public IEntityRelation Relation { get; private set; }

        public IEntity2 Entity { get; private set; }
    }
}
