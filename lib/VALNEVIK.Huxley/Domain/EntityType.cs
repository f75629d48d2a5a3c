/*
 * Numbers each entity class for its base constructor, which receives the member cast to int.
 */
namespace VALNEVIK.Huxley.Domain.LLBLGen
{
    /// <summary>
    /// The type value of each entity.
    /// </summary>
    public enum EntityType
    {
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so SequenceNumberEntity is 4
        /// and InventoriedItemEntity, the last of 27, is 26. Inserting or reordering a member
        /// changes every later number.
        /// </summary>
        AccountEntity,
        AccountBalanceEntity,
        AccountBalanceForeignEntity,
        AccountRegisterEntity,
        SequenceNumberEntity,
        IdentifierSequenceEntity,
        BusinessEventEntity,
        JournalTransactionEntity,
        InventoryTransactionEntity,
        SuperPortalEventInfoEntity,
        EmployeePayEventEntity,
        SuperannuationFundEntity,
        AuditHistoryEntity,
        CardBalanceForeignEntity,
        CardRegisterEntity,
        CompanyPropertyEntity,
        EmployeePayrollCategoryRegistersEntity,
        EmployeePayrollCategoryRegisterEntity,
        EmployeePayrollDetailsEntitlementAccrualEntity,
        EmployeePayrollDetailsLineEntity,
        ItemRegisterEntity,
        JobBalanceEntity,
        JobCacheEntity,
        JobRegisterEntity,
        LinkedDocumentEntity,
        PayRunDocumentEntity,
        InventoriedItemEntity
    }
}
