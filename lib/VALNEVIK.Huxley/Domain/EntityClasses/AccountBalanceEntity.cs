/*
 * Maps an AccountBalance row onto an LLBLGen entity. The constructor declares four fields in a
 * fixed order, and each typed property reads or writes the field at its position. A single
 * relation to an account is passed in alongside the fields.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.Domain.LLBLGen.RelationClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the AccountBalance table.
    /// </summary>
    public class AccountBalanceEntity : EntityBase2
    {
        /// <summary>
        /// The field order fixes the indices the properties use: RecordId 0, AccountId 1,
        /// CurrentBalance 2 and CurrentBalanceForeign 3. Inserting a field here shifts every later
        /// index.
        /// </summary>
        public AccountBalanceEntity()
            : base("AccountBalanceEntity", (int)EntityType.AccountBalanceEntity, new[] { Relations.AccountEntityUsingAccountId },
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("AccountId", typeof(int)),
                   new EntityField2("CurrentBalance", typeof(decimal)),
                   new EntityField2("CurrentBalanceForeign", typeof(decimal)))
        {
        }

        /// <summary>
        /// Builds a new relations object on every access, including the access made in the
        /// constructor call above.
        /// </summary>
        public static AccountBalanceRelations Relations
        {
            get { return new AccountBalanceRelations(); }
        }

        /// <summary>
        /// Getters cast the current field value to the property type, and setters pass the new
        /// value to SetNewFieldValue at the same index.
        /// </summary>
        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int AccountId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public decimal CurrentBalance { get { return (decimal)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
        public decimal CurrentBalanceForeign { get { return (decimal)GetCurrentFieldValue(3); } set { SetNewFieldValue(3, value); } }
    }
}
