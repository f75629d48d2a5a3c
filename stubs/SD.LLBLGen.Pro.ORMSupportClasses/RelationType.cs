// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    public enum RelationType
    {
        ManyToOne,
        OneToMany
    }
}
