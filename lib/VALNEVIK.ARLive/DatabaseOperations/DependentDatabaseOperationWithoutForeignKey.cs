using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// An entity whose field (the parent field) a save copies into its own child field once the
    /// entity has been committed.
    /// </summary>
    public class DependentDatabaseOperationWithoutForeignKey
    {
        public DependentDatabaseOperationWithoutForeignKey(IEntity2 entity, IEntityField2 parentField, IEntityField2 childField)
        {
            Entity = entity;
            ParentField = parentField;
            ChildField = childField;
        }

        public IEntity2 Entity { get; private set; }

        public IEntityField2 ParentField { get; private set; }

        public IEntityField2 ChildField { get; private set; }
    }
}
