/*
 * Maps an EmployeePayrollDetailsEntitlementAccrual row to typed properties. For one
 * EmployeePayrollDetailsId, entitlement payroll category and PayrollYear, it holds a CarryOver
 * amount. No relations are declared, so the two id columns are plain integers to this class.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the EmployeePayrollDetailsEntitlementAccrual table.
    /// </summary>
    public class EmployeePayrollDetailsEntitlementAccrualEntity : EntityBase2
    {
        public EmployeePayrollDetailsEntitlementAccrualEntity()
            : base("EmployeePayrollDetailsEntitlementAccrualEntity", (int)EntityType.EmployeePayrollDetailsEntitlementAccrualEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("EmployeePayrollDetailsId", typeof(int)),
                   new EntityField2("EntitlementPayrollCategoryId", typeof(int)),
                   new EntityField2("PayrollYear", typeof(int)),
                   new EntityField2("CarryOver", typeof(decimal)))
        {
        }

        /// <summary>
        /// Each accessor's index is its position in the constructor's field list, from RecordId at
        /// 0 through CarryOver at 4.
        /// </summary>
        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int EmployeePayrollDetailsId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public int EntitlementPayrollCategoryId { get { return (int)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
        public int PayrollYear { get { return (int)GetCurrentFieldValue(3); } set { SetNewFieldValue(3, value); } }
        /// <summary>
        /// CarryOver is a non-nullable decimal, so a null field value makes the cast throw.
        /// </summary>
        public decimal CarryOver { get { return (decimal)GetCurrentFieldValue(4); } set { SetNewFieldValue(4, value); } }
    }
}
