/*
 * Sets LastNumber on the sequence number row whose RecordId matches. GetUpdatedEntity gives an
 * entity with only LastNumber set, UpdateFilter picks the row, and CoalesceOperations keeps one
 * operation per sequence number.
 */
using System.Collections.Generic;
using System.Linq;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Sets the last number used of a sequence number.
    /// </summary>
    public class SequenceNumberUpdateLastNumberDatabaseOperation : IUpdateBatchOperation
    {
        public SequenceNumberUpdateLastNumberDatabaseOperation(int sequenceNumberId, int lastNumber)
        {
            SequenceNumberId = sequenceNumberId;
            LastNumber = lastNumber;
        }

        public int SequenceNumberId { get; private set; }

        public int LastNumber { get; private set; }

        public IEntity2 GetUpdatedEntity()
        {
            return new SequenceNumberEntity { LastNumber = LastNumber };
        }

        public IRelationPredicateBucket UpdateFilter()
        {
            return DatabaseOperationHelper.Filter<SequenceNumberEntity>("RecordId", SequenceNumberId);
        }

        /// <summary>
        /// One operation per sequence number, with the largest last number given for it.
        /// </summary>
        public static IEnumerable<SequenceNumberUpdateLastNumberDatabaseOperation> CoalesceOperations(IEnumerable<SequenceNumberUpdateLastNumberDatabaseOperation> operations)
        {
            // Keeping the maximum makes the input order irrelevant: (7, 100), (7, 105) and (9, 3)
            // become (7, 105) and (9, 3). An empty input gives an empty list, and ToList runs the
            // grouping once, here.
            return operations
                .GroupBy(g => g.SequenceNumberId)
                .Select(g => new SequenceNumberUpdateLastNumberDatabaseOperation(g.Key, g.Max(operation => operation.LastNumber)))
                .ToList();
        }
    }
}
