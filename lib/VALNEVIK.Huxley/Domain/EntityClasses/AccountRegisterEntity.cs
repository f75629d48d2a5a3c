/*
 * Maps an AccountRegister row onto an LLBLGen entity with eight positional fields. The fields hold
 * an account and period, plus activity and adjustment amounts for both the normal period and a
 * 13th period. A relation to an account is passed in.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.Domain.LLBLGen.RelationClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the AccountRegister table.
    /// </summary>
    public class AccountRegisterEntity : EntityBase2
    {
        /// <summary>
        /// The indices are RecordId 0, AccountId 1, Year 2, Month 3, Activity 4, Activity13Period
        /// 5, Adjustment 6 and Adjustment13Period 7. Each property below uses the same number.
        /// </summary>
        public AccountRegisterEntity()
            : base("AccountRegisterEntity", (int)EntityType.AccountRegisterEntity, new[] { Relations.AccountEntityUsingAccountId },
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("AccountId", typeof(int)),
                   new EntityField2("Year", typeof(int)),
                   new EntityField2("Month", typeof(int)),
                   new EntityField2("Activity", typeof(decimal)),
                   new EntityField2("Activity13Period", typeof(decimal)),
                   new EntityField2("Adjustment", typeof(decimal)),
                   new EntityField2("Adjustment13Period", typeof(decimal)))
        {
        }

        /// <summary>
        /// Builds a new relations object on every access, including the one the constructor uses.
        /// </summary>
        public static AccountRegisterRelations Relations
        {
            get { return new AccountRegisterRelations(); }
        }

        /// <summary>
        /// RecordId, AccountId, Year and Month occupy indices 0 to 3 and are cast to int on read.
        /// </summary>
        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int AccountId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public int Year { get { return (int)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
        public int Month { get { return (int)GetCurrentFieldValue(3); } set { SetNewFieldValue(3, value); } }
        /// <summary>
        /// The amounts at indices 4 to 7 are cast to decimal on read. Each must keep its index in
        /// step with the constructor's field order.
        /// </summary>
        public decimal Activity { get { return (decimal)GetCurrentFieldValue(4); } set { SetNewFieldValue(4, value); } }
        public decimal Activity13Period { get { return (decimal)GetCurrentFieldValue(5); } set { SetNewFieldValue(5, value); } }
        public decimal Adjustment { get { return (decimal)GetCurrentFieldValue(6); } set { SetNewFieldValue(6, value); } }
        /// <summary>
        /// The last field is index 7; adding a field to the constructor means adding the matching
        /// property with index 8.
        /// </summary>
        public decimal Adjustment13Period { get { return (decimal)GetCurrentFieldValue(7); } set { SetNewFieldValue(7, value); } }
    }
}
