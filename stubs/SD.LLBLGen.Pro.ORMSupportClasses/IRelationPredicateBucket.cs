// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    /// <summary>
    /// The filter of a direct update or delete.
    /// </summary>
    public interface IRelationPredicateBucket
    {
        PredicateExpression PredicateExpression { get; }
    }
}
