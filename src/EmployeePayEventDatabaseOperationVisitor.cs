/*
 * Attaches a dependency to a save of an employee pay event whose parent tree node saves a business
 * event, naming the relation between the two and the parent's entity; all work is done per node in
 * ProcessNode, and Apply is left empty.
 */
namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
    using VALNEVIK.Huxley.API.Operations;
    using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
    using VALNEVIK.Huxley.Utilities.Core;

    public class EmployeePayEventDatabaseOperationVisitor : ApplyVisitor<IDatabaseCommandOperation>
    {
        public override void ProcessNode(Tree<IDatabaseCommandOperation> node)
        {
            var payEvent = node.Item as SaveEntityOperation<EmployeePayEventEntity>;
            if (payEvent == null)
            {
                return;
            }

            // Only the direct parent is checked; a business event save higher up the tree is not
            // found.
            var parent = node.Parent.Item as SaveEntityOperation<BusinessEventEntity>;
            if (parent == null)
            {
                return;
            }

            payEvent.DependentDatabaseOperations.Add(
                new DependentDatabaseOperation(
                    EmployeePayEventEntity.Relations.BusinessEventEntityUsingEmployeePaymentEventId,
                    parent.Entity));
        }

        public override void Apply(IDatabaseCommandOperation input)
        {
        }
    }
}
