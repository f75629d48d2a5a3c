/*
 * Describes one increase of an inventoried item's UnitCount and UnitAmount. GetUpdatedEntity gives
 * an entity that holds both increases, and UpdateFilter picks the row whose RecordId equals
 * ItemId, so together they make one batch update. CoalesceOperations passes many such operations
 * to SumByKey keyed on ItemId and rebuilds one operation from each key and its sums.
 */
using System.Collections.Generic;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Adds units and amount to an inventoried item's unit count and unit amount.
    /// </summary>
    public class InventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperation : IUpdateBatchOperation
    {
        public InventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperation(int itemId, decimal units, decimal amount)
        {
            ItemId = itemId;
            Units = units;
            Amount = amount;
        }

        public int ItemId { get; private set; }

        public decimal Units { get; private set; }

        public decimal Amount { get; private set; }

        public IEntity2 GetUpdatedEntity()
        {
            return new InventoriedItemEntity().Increase("UnitCount", Units).Increase("UnitAmount", Amount);
        }

        public IRelationPredicateBucket UpdateFilter()
        {
            return DatabaseOperationHelper.Filter<InventoriedItemEntity>("RecordId", ItemId);
        }

        public static IEnumerable<InventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperation> CoalesceOperations(IEnumerable<InventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperation> operations)
        {
            // ItemId is the only key part. The value array's order, Units then Amount, must match
            // how the result lambda reads sums[0] and sums[1], or the two fields would be swapped.
            return DatabaseOperationHelper.SumByKey(operations, g => new[] { g.ItemId }, g => new[] { g.Units, g.Amount }, (key, sums) => new InventoriedItemUpdateUnitCountAndUnitAmountDatabaseOperation(key, sums[0], sums[1]));
        }
    }
}
