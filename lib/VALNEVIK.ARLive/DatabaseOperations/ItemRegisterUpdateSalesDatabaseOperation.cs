/*
 * Holds one increase of SoldUnits and SoldAmount for a set of item register keys, handed to the
 * base class as an entity plus the keys. CoalesceOperations regroups through SumByKey and rebuilds
 * operations that each carry one key.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Adds units and amount to the sold units and sold amount of the item registers of the keys.
    /// </summary>
    public class ItemRegisterUpdateSalesDatabaseOperation : UpdateBatchOnKeysOperation<ItemRegisterEntity, IItemRegisterKey>
    {
        public ItemRegisterUpdateSalesDatabaseOperation(decimal units, decimal amount, IEnumerable<IItemRegisterKey> keys)
            : base(new ItemRegisterEntity().Increase("SoldUnits", units).Increase("SoldAmount", amount), keys)
        {
            Units = units;
            Amount = amount;
        }

        public decimal Units { get; private set; }

        public decimal Amount { get; private set; }

        public static IEnumerable<ItemRegisterUpdateSalesDatabaseOperation> CoalesceOperations(IEnumerable<ItemRegisterUpdateSalesDatabaseOperation> operations)
        {
            // Units comes from sums[0] and Amount from sums[1], in the order of the value array.
            // Each rebuilt operation's filter covers a single register.
            return DatabaseOperationHelper.SumByKey(operations, g => g.Keys, g => new[] { g.Units, g.Amount }, (key, sums) => new ItemRegisterUpdateSalesDatabaseOperation(sums[0], sums[1], new[] { key }));
        }
    }
}
