// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    public class EntityRelation : IEntityRelation
    {
        public EntityRelation(RelationType typeOfRelation, string mappedFieldName, string primaryKeyFieldName, string foreignKeyFieldName)
        {
            TypeOfRelation = typeOfRelation;
            MappedFieldName = mappedFieldName;
            PrimaryKeyFieldName = primaryKeyFieldName;
            ForeignKeyFieldName = foreignKeyFieldName;
        }

        public RelationType TypeOfRelation { get; private set; }
        public string MappedFieldName { get; private set; }
        public string PrimaryKeyFieldName { get; private set; }
        public string ForeignKeyFieldName { get; private set; }
    }
}
