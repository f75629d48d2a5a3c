/*
 * Maps an EmployeePayrollCategoryRegisters row, a payroll category for one Year, and owns a
 * collection of EmployeePayrollCategoryRegisterEntity children. The constructor first declares the
 * five fields. It then builds the one-to-many collection joining this RecordId to each child's
 * EmployeePayrollCategoryRegistersId, so the collection exists as soon as the entity is
 * constructed.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the EmployeePayrollCategoryRegisters table.
    /// </summary>
    public class EmployeePayrollCategoryRegistersEntity : EntityBase2
    {
        public EmployeePayrollCategoryRegistersEntity()
            : base("EmployeePayrollCategoryRegistersEntity", (int)EntityType.EmployeePayrollCategoryRegistersEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("EmployeePayrollDetailsId", typeof(int)),
                   new EntityField2("PayrollCategoryId", typeof(int)),
                   new EntityField2("PayrollCategoryType", typeof(int)),
                   new EntityField2("Year", typeof(int)))
        {
            // This must be in the constructor body, not in the base-call arguments, because C#
            // allows no reference to this there and the collection takes this entity as its owner.
            EmployeePayrollCategoryRegisters = new EntityCollection<EmployeePayrollCategoryRegisterEntity>(this, new EntityRelation(RelationType.OneToMany, "EmployeePayrollCategoryRegisters", "RecordId", "EmployeePayrollCategoryRegistersId"));
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public int EmployeePayrollDetailsId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public int PayrollCategoryId { get { return (int)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
        public int PayrollCategoryType { get { return (int)GetCurrentFieldValue(3); } set { SetNewFieldValue(3, value); } }
        public int Year { get { return (int)GetCurrentFieldValue(4); } set { SetNewFieldValue(4, value); } }

        /// <summary>
        /// The private setter leaves the constructor as the only place that assigns the collection.
        /// </summary>
        public EntityCollection<EmployeePayrollCategoryRegisterEntity> EmployeePayrollCategoryRegisters { get; private set; }
    }
}
