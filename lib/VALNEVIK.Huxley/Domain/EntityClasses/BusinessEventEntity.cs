/*
 * Maps a BusinessEvent row onto an LLBLGen entity with only RecordId and Memo fields and no
 * relations.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the BusinessEvent table.
    /// </summary>
    public class BusinessEventEntity : EntityBase2
    {
        /// <summary>
        /// RecordId is field 0 and Memo is field 1, the indices the properties below use.
        /// </summary>
        public BusinessEventEntity()
            : base("BusinessEventEntity", (int)EntityType.BusinessEventEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("Memo", typeof(string)))
        {
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public string Memo { get { return (string)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
    }
}
