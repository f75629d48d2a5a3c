// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    public interface IEntityFactory2
    {
        /// <summary>
        /// The entity's name, e.g. "AccountEntity".
        /// </summary>
        string ForEntityName { get; }
    }
}
