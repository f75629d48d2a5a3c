/*
 * Maps a JobCache row holding one JobId's Income, Cost and Expense totals and a second set with
 * the 13Period suffix, all non-nullable decimals. It has the same six amount fields as
 * JobRegisterEntity but no AccountId, Year or Month, and it declares no relations. Accessors reach
 * fields by position, from RecordId at 0 through Expense13Period at 7.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the JobCache table.
    /// </summary>
    public class JobCacheEntity : EntityBase2
    {
        public JobCacheEntity()
            : base("JobCacheEntity", (int)EntityType.JobCacheEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("JobId", typeof(int)),
                   new EntityField2("Income", typeof(decimal)),
                   new EntityField2("Cost", typeof(decimal)),
                   new EntityField2("Expense", typeof(decimal)),
                   new EntityField2("Income13Period", typeof(decimal)),
                   new EntityField2("Cost13Period", typeof(decimal)),
                   new EntityField2("Expense13Period", typeof(decimal)))
        {
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int JobId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        /// <summary>
        /// Indexes 2 to 4 are the plain totals. Shifting the constructor's field order would make
        /// these getters read the wrong column.
        /// </summary>
        public decimal Income { get { return (decimal)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
        public decimal Cost { get { return (decimal)GetCurrentFieldValue(3); } set { SetNewFieldValue(3, value); } }
        public decimal Expense { get { return (decimal)GetCurrentFieldValue(4); } set { SetNewFieldValue(4, value); } }
        /// <summary>
        /// The 13Period fields sit at indexes 5 to 7, after the plain totals.
        /// </summary>
        public decimal Income13Period { get { return (decimal)GetCurrentFieldValue(5); } set { SetNewFieldValue(5, value); } }
        public decimal Cost13Period { get { return (decimal)GetCurrentFieldValue(6); } set { SetNewFieldValue(6, value); } }
        public decimal Expense13Period { get { return (decimal)GetCurrentFieldValue(7); } set { SetNewFieldValue(7, value); } }
    }
}
