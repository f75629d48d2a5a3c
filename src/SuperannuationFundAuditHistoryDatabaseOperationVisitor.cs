/*
 * Ties an audit history save to the superannuation fund save directly above it. The link is a
 * dependency without a foreign key, which pairs the fund's RecordId field with the audit's
 * ResourceId field.
 */
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Domain.LLBLGen.HelperClasses;
using VALNEVIK.Huxley.Utilities.Core;
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    public class SuperannuationFundAuditHistoryDatabaseOperationVisitor : ApplyVisitor<IDatabaseCommandOperation>
    {
        public override void ProcessNode(Tree<IDatabaseCommandOperation> node)
        {
            var auditEntityOperation = node.Item as SaveEntityOperation<AuditHistoryEntity>;
            if (auditEntityOperation == null) return;

            var superannuationFundEntityOperation = node.Parent.Item as SaveEntityOperation<SuperannuationFundEntity>;
            if (superannuationFundEntityOperation == null) return;
            // The fund entity is passed along with both fields, so the audit's ResourceId is set
            // from the fund's RecordId, not through a relation.
            auditEntityOperation.DependentDatabaseOperationsWithoutForeignKey.Add(new DependentDatabaseOperationWithoutForeignKey(superannuationFundEntityOperation.Entity, SuperannuationFundFields.RecordId, AuditHistoryFields.ResourceId));
        }
        
        /// <summary>
        /// Apply is empty; ProcessNode does the linking.
        /// </summary>
        public override void Apply(IDatabaseCommandOperation input)
        {
        }
    }
}
