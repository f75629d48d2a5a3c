/*
 * Deletes PayRunDocument rows whose EmployeePaymentEventId is one of the given ids. GetEntityType
 * names the entity and UpdateFilter builds the matching predicate. CoalesceOperations folds any
 * number of these deletes into a single one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Deletes the pay run documents of the given employee payment events.
    /// </summary>
    public class PayRunDocumentDeleteEntityOperationByFilter : IDeleteEntityOperationByFilter
    {
        public PayRunDocumentDeleteEntityOperationByFilter(int[] employeePaymentEventIds)
        {
            EmployeePaymentEventIds = employeePaymentEventIds;
        }

        public int[] EmployeePaymentEventIds { get; private set; }

        public Type GetEntityType()
        {
            return typeof(PayRunDocumentEntity);
        }

        public IRelationPredicateBucket UpdateFilter()
        {
            // FieldCompareRangePredicate tests the field against the whole id array, which gives a
            // condition in the style of an IN list.
            return new RelationPredicateBucket(new FieldCompareRangePredicate(new PayRunDocumentEntity().Fields["EmployeePaymentEventId"], EmployeePaymentEventIds));
        }

        /// <summary>
        /// One delete with the ids of all the operations.
        /// </summary>
        public static IEnumerable<PayRunDocumentDeleteEntityOperationByFilter> CoalesceOperations(IEnumerable<PayRunDocumentDeleteEntityOperationByFilter> operations)
        {
            // Ids {1,2} and {2,3} become one delete of {1,2,3}. An empty input still yields one
            // operation, with an empty id array, and each operation's array must be non-null for
            // SelectMany.
            return new[] { new PayRunDocumentDeleteEntityOperationByFilter(operations.SelectMany(g => g.EmployeePaymentEventIds).Distinct().ToArray()) };
        }
    }
}
