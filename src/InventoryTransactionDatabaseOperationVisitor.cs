/*
 * While the tree is visited, this remembers the entity from the most recent business-event save
 * operation. It attaches that entity as a dependency, through the BusinessEventId relation, to
 * each inventory-transaction save operation visited after it. Which business event an inventory
 * transaction is linked to therefore depends on the order in which the nodes are visited.
 */
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
  public class InventoryTransactionDatabaseOperationVisitor : ApplyVisitor<IDatabaseCommandOperation>
  {
    protected BusinessEventEntity BusinessEventEntity { get; set; }

    public override void Apply(IDatabaseCommandOperation operation)
    {
      // The two checks are independent, not else-if, so an operation matching both would take both
      // paths.
      if(operation is ISaveEntityOperation<BusinessEventEntity>)
      {
        ApplyOperation((ISaveEntityOperation<BusinessEventEntity>) operation);
      }

      if(operation is SaveEntityOperation<InventoryTransactionEntity>)
      {
        ApplyOperation((SaveEntityOperation<InventoryTransactionEntity>) operation);
      }
    }

    private void ApplyOperation(ISaveEntityOperation<BusinessEventEntity> operation)
    {
      // A later business-event save replaces this value for the inventory transactions that follow
      // it.
      BusinessEventEntity = operation.Entity;
    }

    private void ApplyOperation(SaveEntityOperation<InventoryTransactionEntity> operation)
    {
      // This pairs the relation with whatever business event is stored at this moment, and adds it
      // to any dependencies the operation already holds.
      operation.DependentDatabaseOperations.Add(new DependentDatabaseOperation(InventoryTransactionEntity.Relations.BusinessEventEntityUsingBusinessEventId, BusinessEventEntity));
    }
  }
}
