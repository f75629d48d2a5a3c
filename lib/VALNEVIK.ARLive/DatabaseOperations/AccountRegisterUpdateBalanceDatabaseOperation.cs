/*
 * Adds a delta to Activity of the AccountRegister rows of a set of keys, handing the increment
 * entity and the keys to UpdateBatchOnKeysOperation. CoalesceOperations splits the result into one
 * operation per key.
 */
using System.Collections.Generic;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Adds the delta to the activity of the account registers of the keys.
    /// </summary>
    public class AccountRegisterUpdateBalanceDatabaseOperation : UpdateBatchOnKeysOperation<AccountRegisterEntity, IAccountRegisterKey>
    {
        public AccountRegisterUpdateBalanceDatabaseOperation(decimal delta, IEnumerable<IAccountRegisterKey> keys)
            : base(new AccountRegisterEntity().Increase("Activity", delta), keys)
        {
            // Delta is kept apart from the increment entity because CoalesceOperations sums it.
            Delta = delta;
        }

        public decimal Delta { get; private set; }

        public static IEnumerable<AccountRegisterUpdateBalanceDatabaseOperation> CoalesceOperations(IEnumerable<AccountRegisterUpdateBalanceDatabaseOperation> operations)
        {
            // (25, January and February) plus (5, February) give January +25 and February +30.
            // Keys match when all their property values are equal.
            return DatabaseOperationHelper.SumByKey(operations, g => g.Keys, g => new[] { g.Delta }, (key, sums) => new AccountRegisterUpdateBalanceDatabaseOperation(sums[0], new[] { key }));
        }
    }
}
