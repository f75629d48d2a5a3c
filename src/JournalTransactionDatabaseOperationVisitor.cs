/*
 * Attaches a dependency to a save of a journal transaction whose parent tree node saves a business
 * event, naming the relation through the business event id and the parent's entity; the work is
 * done per node in ProcessNode, and Apply is left empty.
 */
namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
    using VALNEVIK.Huxley.API.Operations;
    using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
    using VALNEVIK.Huxley.Utilities.Core;

    public class JournalTransactionDatabaseOperationVisitor : ApplyVisitor<IDatabaseCommandOperation>
    {
        public override void ProcessNode(Tree<IDatabaseCommandOperation> node)
        {
            var journalTransaction = node.Item as SaveEntityOperation<JournalTransactionEntity>;
            if (journalTransaction == null)
            {
                return;
            }

            // Only the immediate parent is checked; a journal transaction anywhere else in the
            // tree gets no dependency.
            var parent = node.Parent.Item as SaveEntityOperation<BusinessEventEntity>;
            if (parent == null)
            {
                return;
            }

            journalTransaction.DependentDatabaseOperations.Add(
                new DependentDatabaseOperation(
                    JournalTransactionEntity.Relations.BusinessEventEntityUsingBusinessEventId,
                    parent.Entity));
        }

        public override void Apply(IDatabaseCommandOperation input)
        {
        }
    }
}
