// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    /// <summary>
    /// Predicates joined with AND or OR, in the order they were added.
    /// </summary>
    public class PredicateExpression : IPredicate
    {
        private readonly List<KeyValuePair<string, IPredicate>> _predicates = new List<KeyValuePair<string, IPredicate>>();

        public PredicateExpression()
        {
        }

        public PredicateExpression(IPredicate predicate)
        {
            Add(predicate);
        }

        public int Count
        {
            get { return _predicates.Count; }
        }

        public PredicateExpression Add(IPredicate predicate)
        {
            _predicates.Add(new KeyValuePair<string, IPredicate>(" AND ", predicate));
            return this;
        }

        public PredicateExpression AddWithOr(IPredicate predicate)
        {
            _predicates.Add(new KeyValuePair<string, IPredicate>(" OR ", predicate));
            return this;
        }

        public string ToQueryText(DbCommand command)
        {
            return "(" + string.Concat(_predicates.Select((predicate, index) =>
                (index == 0 ? string.Empty : predicate.Key) + predicate.Value.ToQueryText(command))) + ")";
        }
    }
}
