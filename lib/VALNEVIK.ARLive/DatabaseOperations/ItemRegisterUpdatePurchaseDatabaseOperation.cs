/*
 * Holds one increase of PurchaseUnits and PurchaseAmount for a set of item register keys. The base
 * class turns the entity and the keys into the batch update and its filter. CoalesceOperations
 * regroups the operations through SumByKey by each single key.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Adds units and amount to the purchase units and purchase amount of the item registers of the keys.
    /// </summary>
    public class ItemRegisterUpdatePurchaseDatabaseOperation : UpdateBatchOnKeysOperation<ItemRegisterEntity, IItemRegisterKey>
    {
        public ItemRegisterUpdatePurchaseDatabaseOperation(decimal units, decimal amount, IEnumerable<IItemRegisterKey> keys)
            : base(new ItemRegisterEntity().Increase("PurchaseUnits", units).Increase("PurchaseAmount", amount), keys)
        {
            // The base class keeps these numbers only inside the entity, so they are kept here for
            // coalescing to read back.
            Units = units;
            Amount = amount;
        }

        public decimal Units { get; private set; }

        public decimal Amount { get; private set; }

        public static IEnumerable<ItemRegisterUpdatePurchaseDatabaseOperation> CoalesceOperations(IEnumerable<ItemRegisterUpdatePurchaseDatabaseOperation> operations)
        {
            return DatabaseOperationHelper.SumByKey(operations, g => g.Keys, g => new[] { g.Units, g.Amount }, (key, sums) => new ItemRegisterUpdatePurchaseDatabaseOperation(sums[0], sums[1], new[] { key }));
        }
    }
}
