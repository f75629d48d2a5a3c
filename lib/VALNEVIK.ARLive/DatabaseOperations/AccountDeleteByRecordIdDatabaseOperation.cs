/*
 * Deletes accounts by record id. GetEntityType names AccountEntity, and UpdateFilter builds a
 * range predicate over RecordId from the array held since construction.
 */
using System;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Deletes the accounts with the given record ids.
    /// </summary>
    public class AccountDeleteByRecordIdDatabaseOperation : IDeleteEntityOperationByFilter
    {
        private readonly int[] _recordIds;

        public AccountDeleteByRecordIdDatabaseOperation(int[] recordIds)
        {
            _recordIds = recordIds;
        }

        public Type GetEntityType()
        {
            return typeof(AccountEntity);
        }

        public IRelationPredicateBucket UpdateFilter()
        {
            // The array is kept by reference and read only when the filter is built, so changes
            // made to it before this call reach the delete.
            return new RelationPredicateBucket(new FieldCompareRangePredicate(new AccountEntity().Fields["RecordId"], _recordIds));
        }
    }
}
