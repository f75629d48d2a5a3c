/*
 * Maps a SuperannuationFund row to a RecordId and a Name, with no relations.
 * SuperannuationFundFields reads its RecordId field by name.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the SuperannuationFund table.
    /// </summary>
    public class SuperannuationFundEntity : EntityBase2
    {
        public SuperannuationFundEntity()
            : base("SuperannuationFundEntity", (int)EntityType.SuperannuationFundEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("Name", typeof(string)))
        {
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        /// <summary>
        /// Name is a string, so unlike the int getter its cast returns null for a null field.
        /// </summary>
        public string Name { get { return (string)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
    }
}
