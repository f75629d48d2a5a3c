// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    public class RelationPredicateBucket : IRelationPredicateBucket
    {
        public RelationPredicateBucket(IPredicate filter)
        {
            PredicateExpression = new PredicateExpression(filter);
        }

        public PredicateExpression PredicateExpression { get; private set; }
    }
}
