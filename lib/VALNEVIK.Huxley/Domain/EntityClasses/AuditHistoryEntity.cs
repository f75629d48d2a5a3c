/*
 * Maps an AuditHistory row onto an LLBLGen entity with only RecordId and ResourceId fields and no
 * relations.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the AuditHistory table.
    /// </summary>
    public class AuditHistoryEntity : EntityBase2
    {
        /// <summary>
        /// RecordId is field 0 and ResourceId is field 1, the indices the properties below use.
        /// </summary>
        public AuditHistoryEntity()
            : base("AuditHistoryEntity", (int)EntityType.AuditHistoryEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("ResourceId", typeof(int)))
        {
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int ResourceId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
    }
}
