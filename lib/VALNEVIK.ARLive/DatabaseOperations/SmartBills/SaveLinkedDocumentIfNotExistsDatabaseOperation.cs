using VALNEVIK.Huxley.API.Entities;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen.SmartBills
{
    /// <summary>
    /// Asks for the linked document to be stored unless it is already; its visitor adds the save,
    /// so nothing else is committed for it.
    /// </summary>
    public class SaveLinkedDocumentIfNotExistsDatabaseOperation : NullDatabaseCommandOperation
    {
        public SaveLinkedDocumentIfNotExistsDatabaseOperation(ILinkedDocument linkedDocument)
        {
            LinkedDocument = linkedDocument;
        }

        public ILinkedDocument LinkedDocument { get; private set; }
    }
}
