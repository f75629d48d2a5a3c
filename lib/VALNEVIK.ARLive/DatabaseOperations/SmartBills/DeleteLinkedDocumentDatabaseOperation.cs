using System;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen.SmartBills
{
    /// <summary>
    /// Asks for the linked document of the document id to be deleted; its visitor adds the delete,
    /// so nothing else is committed for it.
    /// </summary>
    public class DeleteLinkedDocumentDatabaseOperation : NullDatabaseCommandOperation
    {
        public DeleteLinkedDocumentDatabaseOperation(Guid documentId)
        {
            DocumentId = documentId;
        }

        public Guid DocumentId { get; private set; }
    }
}
