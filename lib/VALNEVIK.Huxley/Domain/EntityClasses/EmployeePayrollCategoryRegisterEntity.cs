/*
 * Maps an EmployeePayrollCategoryRegister row, holding one Month with its Activity and Adjustment
 * amounts, to typed properties. It declares no relations of its own. Its
 * EmployeePayrollCategoryRegistersId is the column that the owning
 * EmployeePayrollCategoryRegistersEntity collection joins on.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the EmployeePayrollCategoryRegister table.
    /// </summary>
    public class EmployeePayrollCategoryRegisterEntity : EntityBase2
    {
        public EmployeePayrollCategoryRegisterEntity()
            : base("EmployeePayrollCategoryRegisterEntity", (int)EntityType.EmployeePayrollCategoryRegisterEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("EmployeePayrollCategoryRegistersId", typeof(int)),
                   new EntityField2("Month", typeof(int)),
                   new EntityField2("Activity", typeof(decimal)),
                   new EntityField2("Adjustment", typeof(decimal)))
        {
        }

        /// <summary>
        /// Indexes 0 to 4 follow the order of fields in the constructor, so inserting a field there
        /// means renumbering every later accessor.
        /// </summary>
        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int EmployeePayrollCategoryRegistersId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public int Month { get { return (int)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
        /// <summary>
        /// Both amounts are non-nullable decimals, so a null stored value makes the unboxing cast
        /// throw on read.
        /// </summary>
        public decimal Activity { get { return (decimal)GetCurrentFieldValue(3); } set { SetNewFieldValue(3, value); } }
        public decimal Adjustment { get { return (decimal)GetCurrentFieldValue(4); } set { SetNewFieldValue(4, value); } }
    }
}
