/*
 * Maps a JobRegister row. For one JobId, AccountId, Year and Month it holds Income, Cost and
 * Expense and a matching 13Period set, all non-nullable decimals. Its six amount fields have the
 * same names as JobCacheEntity's, but each sits three positions later because AccountId, Year and
 * Month come first; for example, Income is index 5 here and 2 there. No relations are declared.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the JobRegister table.
    /// </summary>
    public class JobRegisterEntity : EntityBase2
    {
        public JobRegisterEntity()
            : base("JobRegisterEntity", (int)EntityType.JobRegisterEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("JobId", typeof(int)),
                   new EntityField2("AccountId", typeof(int)),
                   new EntityField2("Year", typeof(int)),
                   new EntityField2("Month", typeof(int)),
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
        public int AccountId { get { return (int)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
        /// <summary>
        /// Year and Month are plain ints with no range checks in this class.
        /// </summary>
        public int Year { get { return (int)GetCurrentFieldValue(3); } set { SetNewFieldValue(3, value); } }
        public int Month { get { return (int)GetCurrentFieldValue(4); } set { SetNewFieldValue(4, value); } }
        /// <summary>
        /// Amount indexes 5 to 10 must match the constructor order. All six share the decimal type,
        /// so a mismatched index silently reads another amount without any cast error.
        /// </summary>
        public decimal Income { get { return (decimal)GetCurrentFieldValue(5); } set { SetNewFieldValue(5, value); } }
        public decimal Cost { get { return (decimal)GetCurrentFieldValue(6); } set { SetNewFieldValue(6, value); } }
        public decimal Expense { get { return (decimal)GetCurrentFieldValue(7); } set { SetNewFieldValue(7, value); } }
        /// <summary>
        /// The 13Period set follows at indexes 8 to 10.
        /// </summary>
        public decimal Income13Period { get { return (decimal)GetCurrentFieldValue(8); } set { SetNewFieldValue(8, value); } }
        public decimal Cost13Period { get { return (decimal)GetCurrentFieldValue(9); } set { SetNewFieldValue(9, value); } }
        public decimal Expense13Period { get { return (decimal)GetCurrentFieldValue(10); } set { SetNewFieldValue(10, value); } }
    }
}
