/*
 * Collects the record ids of every bulk account delete during a mapping pass and swaps each of
 * those operations for a null operation. When the visit ends, one combined delete-by-record-id
 * operation is added under the root.
 */
using System.Linq;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    public class BulkDeleteAggregateDatabaseOperationVisitor: MapVisitor<IDatabaseCommandOperation, IDatabaseCommandOperation>
    {
        /// <summary>
        /// The record ids of every bulk account delete seen.
        /// </summary>
        private int[] _deleteAccountRecordIds;
        public override IDatabaseCommandOperation Map(IDatabaseCommandOperation current)
        {
            var bulkDeleteAccountOperation = current as BulkDeleteAggregateOperation<AccountEntity>;
            if (bulkDeleteAccountOperation != null)
            {
                // Ids add up across operations without removing duplicates. For example, deletes
                // with ids {1, 2} and then {2, 3} give {1, 2, 2, 3}.
                _deleteAccountRecordIds = (_deleteAccountRecordIds ?? new int[0]).Concat(bulkDeleteAccountOperation.Entity.Select(g => g.RecordId)).ToArray();
                // The null operation keeps the node in the tree but removes the separate delete.
                return new NullDatabaseCommandOperation();
            }
            return current;
        }

        public override void AfterFinishingVisit(Tree<IDatabaseCommandOperation> root)
        {
            // The combined delete is added only if at least one id was collected.
            if(_deleteAccountRecordIds != null && _deleteAccountRecordIds.Length > 0)
                Root.AddChild(new AccountDeleteByRecordIdDatabaseOperation(_deleteAccountRecordIds));
            base.AfterFinishingVisit(root);
        }
    }
}
