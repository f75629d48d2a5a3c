// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    /// <summary>
    /// A relation seen from one entity. The primary key field is on the entity that is depended
    /// on, the foreign key field on the one that depends on it.
    /// </summary>
    public interface IEntityRelation
    {
        RelationType TypeOfRelation { get; }
        string MappedFieldName { get; }
        string PrimaryKeyFieldName { get; }
        string ForeignKeyFieldName { get; }
    }
}
