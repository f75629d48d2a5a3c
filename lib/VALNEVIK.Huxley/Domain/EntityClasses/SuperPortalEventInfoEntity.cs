/*
 * Maps a SuperPortalEventInfo row that holds only a BusinessEventId besides RecordId. It registers
 * one many-to-one relation pairing that id with a BusinessEvent RecordId.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.Domain.LLBLGen.RelationClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the SuperPortalEventInfo table.
    /// </summary>
    public class SuperPortalEventInfoEntity : EntityBase2
    {
        public SuperPortalEventInfoEntity()
            : base("SuperPortalEventInfoEntity", (int)EntityType.SuperPortalEventInfoEntity, new[] { Relations.BusinessEventEntityUsingBusinessEventId },
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("BusinessEventId", typeof(int)))
        {
        }

        public static SuperPortalEventInfoRelations Relations
        {
            get { return new SuperPortalEventInfoRelations(); }
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        /// <summary>
        /// This is a plain int, so a null field makes the getter throw.
        /// </summary>
        public int BusinessEventId { get { return (int)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
    }
}
