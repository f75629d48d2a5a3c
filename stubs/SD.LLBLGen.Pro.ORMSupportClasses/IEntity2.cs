// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    public interface IEntity2
    {
        IEntityFields2 Fields { get; }
        int LLBLGenProEntityTypeValue { get; }

        /// <summary>
        /// True until the entity is inserted; a fetched entity is set to false.
        /// </summary>
        bool IsNew { get; set; }

        object GetCurrentFieldValue(int fieldIndex);
        void SetNewFieldValue(int fieldIndex, object value);

        /// <summary>
        /// Links the entity to another through this entity's relation of that mapped name.
        /// </summary>
        void SetRelatedEntityProperty(string mappedFieldName, IEntity2 entity);

        IEntityFactory2 GetEntityFactory();
    }
}
