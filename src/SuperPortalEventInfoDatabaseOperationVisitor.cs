/*
 * Links each save of a SuperPortalEventInfo entity that sits directly under a save of a
 * BusinessEvent entity to that parent's entity. It does so by adding a dependent operation over
 * their BusinessEventId relation. Nodes of any other shape are left unchanged, and Apply does
 * nothing.
 */
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    public class SuperPortalEventInfoDatabaseOperationVisitor : ApplyVisitor<IDatabaseCommandOperation>
    {
        #region Overrides of VisitorOf<IDatabaseCommandOperation>
        public override void ProcessNode(Tree<IDatabaseCommandOperation> node)
        {
            var currentSaveOperation = (node.Item as VALNEVIK.ARLive.DatabaseOperations.LLBLGen.SaveEntityOperation<SuperPortalEventInfoEntity>);
            if (currentSaveOperation == null)
                return;

            // Only the immediate parent counts; a BusinessEvent save higher up the tree is not
            // linked.
            var parentSaveOperation = (node.Parent.Item as VALNEVIK.ARLive.DatabaseOperations.LLBLGen.SaveEntityOperation<BusinessEventEntity>);
            if (parentSaveOperation == null)
                return;

            currentSaveOperation.DependentDatabaseOperations.Add(new DependentDatabaseOperation(SuperPortalEventInfoEntity.Relations.BusinessEventEntityUsingBusinessEventId,
                                                                                                parentSaveOperation.Entity));
        }

        public override void Apply(IDatabaseCommandOperation input)
        {
           
        }
        #endregion
    }
}
