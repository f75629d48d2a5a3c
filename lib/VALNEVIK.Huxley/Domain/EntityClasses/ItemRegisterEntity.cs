/*
 * Maps an ItemRegister row: the purchase and sale figures of one ItemId for one Year and Month,
 * plus CostOfSales. The four purchase and sale fields are nullable while CostOfSales is not. Every
 * accessor reaches its field by its position in the constructor's list, and no relations are
 * declared.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the ItemRegister table.
    /// </summary>
    public class ItemRegisterEntity : EntityBase2
    {
        public ItemRegisterEntity()
            : base("ItemRegisterEntity", (int)EntityType.ItemRegisterEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("ItemId", typeof(int)),
                   new EntityField2("Year", typeof(int)),
                   new EntityField2("Month", typeof(int)),
                   new EntityField2("PurchaseUnits", typeof(decimal?)),
                   new EntityField2("PurchaseAmount", typeof(decimal?)),
                   new EntityField2("SoldUnits", typeof(decimal?)),
                   new EntityField2("SoldAmount", typeof(decimal?)),
                   new EntityField2("CostOfSales", typeof(decimal)))
        {
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int ItemId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        /// <summary>
        /// Year is at index 2 and Month at index 3; this class does no range check on either.
        /// </summary>
        public int Year { get { return (int)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
        public int Month { get { return (int)GetCurrentFieldValue(3); } set { SetNewFieldValue(3, value); } }
        /// <summary>
        /// Indexes 4 to 7 cast to decimal?, so a null field reads as null rather than zero, and
        /// callers summing these figures must handle that.
        /// </summary>
        public decimal? PurchaseUnits { get { return (decimal?)GetCurrentFieldValue(4); } set { SetNewFieldValue(4, value); } }
        public decimal? PurchaseAmount { get { return (decimal?)GetCurrentFieldValue(5); } set { SetNewFieldValue(5, value); } }
        public decimal? SoldUnits { get { return (decimal?)GetCurrentFieldValue(6); } set { SetNewFieldValue(6, value); } }
        public decimal? SoldAmount { get { return (decimal?)GetCurrentFieldValue(7); } set { SetNewFieldValue(7, value); } }
        /// <summary>
        /// CostOfSales is non-nullable, so its getter throws on a null field where indexes 4 to 7
        /// would return null.
        /// </summary>
        public decimal CostOfSales { get { return (decimal)GetCurrentFieldValue(8); } set { SetNewFieldValue(8, value); } }
    }
}
