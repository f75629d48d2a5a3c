/*
 * Maps a CardBalanceForeign row onto an LLBLGen entity with six positional fields and no
 * relations. The properties read and write those fields by index.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the CardBalanceForeign table.
    /// </summary>
    public class CardBalanceForeignEntity : EntityBase2
    {
        /// <summary>
        /// The indices are RecordId 0, CardId 1, ForeignCurrencyId 2,
        /// ConversionOpeningBalanceForeign 3, CurrentBalanceForeign 4 and CurrentBalanceLocal 5.
        /// The balance order differs from AccountBalanceForeignEntity, so indices cannot be copied
        /// between the two.
        /// </summary>
        public CardBalanceForeignEntity()
            : base("CardBalanceForeignEntity", (int)EntityType.CardBalanceForeignEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("CardId", typeof(int)),
                   new EntityField2("ForeignCurrencyId", typeof(int)),
                   new EntityField2("ConversionOpeningBalanceForeign", typeof(decimal)),
                   new EntityField2("CurrentBalanceForeign", typeof(decimal)),
                   new EntityField2("CurrentBalanceLocal", typeof(decimal)))
        {
        }

        /// <summary>
        /// Each property's index matches its field's position above. For example,
        /// CurrentBalanceLocal reads field 5 here but field 4 in the account version.
        /// </summary>
        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int CardId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public int ForeignCurrencyId { get { return (int)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
        public decimal ConversionOpeningBalanceForeign { get { return (decimal)GetCurrentFieldValue(3); } set { SetNewFieldValue(3, value); } }
        public decimal CurrentBalanceForeign { get { return (decimal)GetCurrentFieldValue(4); } set { SetNewFieldValue(4, value); } }
        public decimal CurrentBalanceLocal { get { return (decimal)GetCurrentFieldValue(5); } set { SetNewFieldValue(5, value); } }
    }
}
