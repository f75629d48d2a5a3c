/*
 * Pulls each delete-aggregate operation out of a visited command tree, putting a null operation in
 * its place, and after the visit adds one entity-delete operation per collected aggregate to the
 * root. Map gathers the operations during the traversal. AfterFinishingVisit turns the gathered
 * list into new children, so it relies on Map having seen every node first.
 */
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Utilities.Core;
using SD.LLBLGen.Pro.ORMSupportClasses;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    public class DeleteAggregateDatabaseOperationVisitor : MapVisitor<IDatabaseCommandOperation, IDatabaseCommandOperation>
    {
        /// <summary>
        /// Filled by Map and read by AfterFinishingVisit. Nothing in this class empties it.
        /// </summary>
        private readonly IList<IDeleteAggregateOperation> _deleteDatabaseOperations = new List<IDeleteAggregateOperation>();

        public override IDatabaseCommandOperation Map(IDatabaseCommandOperation current)
        {
            if (current is IDeleteAggregateOperation)
            {
                _deleteDatabaseOperations.Add(current as IDeleteAggregateOperation);
                return new VALNEVIK.ARLive.DatabaseOperations.LLBLGen.NullDatabaseCommandOperation();
            }
            else
            {
                return current;
            }
        }

        public override void AfterFinishingVisit(Tree<IDatabaseCommandOperation> root)
        {
            foreach (var deleteDbOperation in _deleteDatabaseOperations)
            {
                var objectGraphUtils = new ObjectGraphUtils();
                List<Type> typesToIgnore;

                List<IEntity2> entitiesToDelete = objectGraphUtils.ProduceTopologyOrderedList<IEntity2>(deleteDbOperation.Entity, out typesToIgnore);
                // Reversed so the delete operation receives the entities in the opposite of the
                // order ProduceTopologyOrderedList returns them.
                entitiesToDelete.Reverse();

                Root.AddChild(new  VALNEVIK.ARLive.DatabaseOperations.LLBLGen.DeleteEntityOperation<IEntity2>(entitiesToDelete.ToArray()));
            }

            base.AfterFinishingVisit(root);
        }
    }
}
