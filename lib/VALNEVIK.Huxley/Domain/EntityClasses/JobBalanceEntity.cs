/*
 * Maps a JobBalance row, an OpeningBalance and a CurrentBalance for one JobId and AccountId pair,
 * to typed properties read and written by field position. No relations are declared, so JobId and
 * AccountId are plain integers here. Nothing in the class keeps the two balances consistent.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the JobBalance table.
    /// </summary>
    public class JobBalanceEntity : EntityBase2
    {
        public JobBalanceEntity()
            : base("JobBalanceEntity", (int)EntityType.JobBalanceEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("JobId", typeof(int)),
                   new EntityField2("AccountId", typeof(int)),
                   new EntityField2("OpeningBalance", typeof(decimal)),
                   new EntityField2("CurrentBalance", typeof(decimal)))
        {
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int JobId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public int AccountId { get { return (int)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
        /// <summary>
        /// Each setter writes only its own index, so changing one balance leaves the other
        /// untouched.
        /// </summary>
        public decimal OpeningBalance { get { return (decimal)GetCurrentFieldValue(3); } set { SetNewFieldValue(3, value); } }
        public decimal CurrentBalance { get { return (decimal)GetCurrentFieldValue(4); } set { SetNewFieldValue(4, value); } }
    }
}
