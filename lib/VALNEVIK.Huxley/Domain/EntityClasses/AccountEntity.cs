/*
 * Maps an Account row onto an LLBLGen entity with four positional fields. Two relations, both
 * built from the static Relations property, are passed to the base constructor.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.Domain.LLBLGen.RelationClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the Account table.
    /// </summary>
    public class AccountEntity : EntityBase2
    {
        /// <summary>
        /// The indices are RecordId 0, ParentPtr 1, Name 2 and ConversionOpeningBalance 3.
        /// ParentPtr is declared as int? so that a row may have no parent value.
        /// </summary>
        public AccountEntity()
            : base("AccountEntity", (int)EntityType.AccountEntity, new[] { Relations.AccountEntityUsingRecordIdParentPtr, Relations.IdentifierSequenceEntityUsingAccountId },
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("ParentPtr", typeof(int?)),
                   new EntityField2("Name", typeof(string)),
                   new EntityField2("ConversionOpeningBalance", typeof(decimal)))
        {
        }

        /// <summary>
        /// Builds a new relations object on every access; the constructor reads two relations from
        /// it.
        /// </summary>
        public static AccountRelations Relations
        {
            get { return new AccountRelations(); }
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        /// <summary>
        /// The nullable cast lets a null ParentPtr come back as null instead of failing, as a cast
        /// to plain int would.
        /// </summary>
        public int? ParentPtr { get { return (int?)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public string Name { get { return (string)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
        public decimal ConversionOpeningBalance { get { return (decimal)GetCurrentFieldValue(3); } set { SetNewFieldValue(3, value); } }
    }
}
