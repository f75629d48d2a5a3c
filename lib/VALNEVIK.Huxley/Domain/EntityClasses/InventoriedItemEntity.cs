/*
 * Maps an InventoriedItem row to a RecordId plus two non-nullable decimals, UnitCount and
 * UnitAmount, which are read and written by field position. No relations are declared.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the InventoriedItem table.
    /// </summary>
    public class InventoriedItemEntity : EntityBase2
    {
        public InventoriedItemEntity()
            : base("InventoriedItemEntity", (int)EntityType.InventoriedItemEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("UnitCount", typeof(decimal)),
                   new EntityField2("UnitAmount", typeof(decimal)))
        {
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        /// <summary>
        /// The two decimals are stored independently and nothing here multiplies them, so a caller
        /// wanting the total for 3 units at 2.50 each must compute 7.50 itself.
        /// </summary>
        public decimal UnitCount { get { return (decimal)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public decimal UnitAmount { get { return (decimal)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
    }
}
