/*
 * Maps an EmployeePayrollDetailsLine row: one payroll category's Amount and optional Hours on an
 * EmployeePayrollDetailsId, with an integer Type. Properties read and write the fields by position
 * in the constructor's list, and no relations are declared.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the EmployeePayrollDetailsLine table.
    /// </summary>
    public class EmployeePayrollDetailsLineEntity : EntityBase2
    {
        public EmployeePayrollDetailsLineEntity()
            : base("EmployeePayrollDetailsLineEntity", (int)EntityType.EmployeePayrollDetailsLineEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("EmployeePayrollDetailsId", typeof(int)),
                   new EntityField2("PayrollCategoryId", typeof(int)),
                   new EntityField2("Type", typeof(int)),
                   new EntityField2("Amount", typeof(decimal)),
                   new EntityField2("Hours", typeof(decimal?)))
        {
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int EmployeePayrollDetailsId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public int PayrollCategoryId { get { return (int)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
        /// <summary>
        /// Type stays a raw int here; this class applies no enum to it.
        /// </summary>
        public int Type { get { return (int)GetCurrentFieldValue(3); } set { SetNewFieldValue(3, value); } }
        public decimal Amount { get { return (decimal)GetCurrentFieldValue(4); } set { SetNewFieldValue(4, value); } }
        /// <summary>
        /// Hours is the only nullable field, so its cast returns null for a null value where the
        /// other getters would throw.
        /// </summary>
        public decimal? Hours { get { return (decimal?)GetCurrentFieldValue(5); } set { SetNewFieldValue(5, value); } }
    }
}
