/*
 * Maps a LinkedDocument row that pairs a DocumentId with a BusinessEventLifecycleUid, both Guids,
 * and implements ILinkedDocument. No relations are declared.
 */
using System;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses
{
    /// <summary>
    /// A row of the LinkedDocument table.
    /// </summary>
    public class LinkedDocumentEntity : EntityBase2, ILinkedDocument
    {
        public LinkedDocumentEntity()
            : base("LinkedDocumentEntity", (int)EntityType.LinkedDocumentEntity, new IEntityRelation[0],
                   new EntityField2("RecordId", typeof(int), true),
                   new EntityField2("DocumentId", typeof(Guid)),
                   new EntityField2("BusinessEventLifecycleUid", typeof(Guid)))
        {
        }

        public int RecordId { get { return (int)GetCurrentFieldValue(0); } set { SetNewFieldValue(0, value); } }
        /// <summary>
        /// Guid is a value type, so a null field makes either Guid getter throw instead of
        /// returning Guid.Empty.
        /// </summary>
        public Guid DocumentId { get { return (Guid)GetCurrentFieldValue(1); } set { SetNewFieldValue(1, value); } }
        public Guid BusinessEventLifecycleUid { get { return (Guid)GetCurrentFieldValue(2); } set { SetNewFieldValue(2, value); } }
    }
}
