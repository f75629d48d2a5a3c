/*
 * Maps a CompanyProperty row onto an LLBLGen entity holding a name, a type code and a string
 * value, with no relations.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the CompanyProperty table.
    /// </summary>
    public class CompanyPropertyEntity : EntityBase2
    {
        /// <summary>
        /// The indices are RecordId 0, Name 1, Type 2 and Value 3. Type is declared as int and
        /// Value as string whatever kind of value is stored.
        /// </summary>
        public CompanyPropertyEntity()
            : base("CompanyPropertyEntity", (int)EntityType.CompanyPropertyEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("Name", typeof(string)),
                   new EntityField2("Type", typeof(int)),
                   new EntityField2("Value", typeof(string)))
        {
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        public string Name { get { return (string)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        /// <summary>
        /// Type is exposed as a plain int read from field 2, not as an enum.
        /// </summary>
        public int Type { get { return (int)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
        public string Value { get { return (string)GetCurrentFieldValue(3); } set { SetNewFieldValue(3, value); } }
    }
}
