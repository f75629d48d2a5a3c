/*
 * Before a visit starts, makes sure every account, year and month touched by a register balance
 * update in the tree has an account register row. A nested visitor gathers the update operations,
 * each of which may carry several keys, and flattens them into distinct keys. One repository query
 * fetches the rows that exist, and each missing key gets a new register entity with zero activity
 * and adjustment, saved as a child of the node passed in. Apply is empty, so all work happens in
 * BeforeStartingVisit.
 */
namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VALNEVIK.ARLive.API;
    using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
    using VALNEVIK.ARLive.Dynamic;
    using VALNEVIK.ARLive.QueryRepository.API.Repositories;
    using VALNEVIK.ARLive.QueryRepository.Repositories;
    using VALNEVIK.Huxley.API.Operations;
    using VALNEVIK.Huxley.API.Projections;
    using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
    using VALNEVIK.Huxley.Utilities.Core;

    public class InjectNewAccountRegisterKeysVisitor : ApplyVisitor<IDatabaseCommandOperation>
    {
        private readonly IExecutionContext _executionContext;

        private readonly IAccountRegisterQueryRepository _queryRepository;

        private class CollectExistingAccountRegisterKeysVisitor : ApplyVisitor<IDatabaseCommandOperation>
        {
            private readonly List<AccountRegisterUpdateBalanceDatabaseOperation> _updateAccountRegisterOperations = new List<AccountRegisterUpdateBalanceDatabaseOperation>();

            /// <summary>
            /// Flattens the keys of all collected operations into fresh key objects on every read,
            /// then removes repeats by account, year and month.
            /// </summary>
            public IAccountRegisterKey[] AccountRegisterEntityKeys
            {
                get
                {
                    return
                        _updateAccountRegisterOperations.SelectMany(
                            g => g.Keys.Select(
                                key =>
                                    {
                                        var item = ARLiveDynamicType<IAccountRegisterKey>.NewInstance();
                                        item.AccountId = key.AccountId;
                                        item.Year = key.Year;
                                        item.Month = key.Month;
                                        return item;
                                    })).Distinct(new AccountRegisterKeyComparer())
                            .ToArray();
                }
            }

            public override void Apply(IDatabaseCommandOperation current)
            {
                if (current is AccountRegisterUpdateBalanceDatabaseOperation)
                {
                    _updateAccountRegisterOperations.Add(current as AccountRegisterUpdateBalanceDatabaseOperation);
                }
            }
        }

        /// <summary>
        /// Equal keys share account, year and month; the XOR hash keeps equal keys on equal hashes
        /// while unlike keys may collide.
        /// </summary>
        private class AccountRegisterKeyComparer : IEqualityComparer<IAccountRegisterKey>
        {
            public bool Equals(IAccountRegisterKey x, IAccountRegisterKey y)
            {
                return x.AccountId == y.AccountId && x.Year == y.Year && x.Month == y.Month;
            }

            public int GetHashCode(IAccountRegisterKey key)
            {
                return key.AccountId.GetHashCode() ^ key.Year.GetHashCode() ^ key.Month.GetHashCode();
            }
        }

        public InjectNewAccountRegisterKeysVisitor(IExecutionContext executionContext)
            : this(executionContext, new AccountRegisterQueryRepository())
        {
        }

        public InjectNewAccountRegisterKeysVisitor(
            IExecutionContext executionContext,
            IAccountRegisterQueryRepository queryRepository)
        {
            // Both dependencies are required at construction, so a null fails here rather than on
            // the first visit.
            if (executionContext == null)
            {
                throw new ArgumentNullException("executionContext");
            }

            if (queryRepository == null)
            {
                throw new ArgumentNullException("queryRepository");
            }

            _executionContext = executionContext;
            _queryRepository = queryRepository;
        }

        public override bool BeforeStartingVisit(Tree<IDatabaseCommandOperation> _this)
        {
            var accountRegisterKeys =
                _this.Apply(new CollectExistingAccountRegisterKeysVisitor(), g => g.AccountRegisterEntityKeys);

            var accountRegisters = _queryRepository.GetAccountRegisters(_executionContext, accountRegisterKeys).Values;

            // Except matches collected keys to stored rows by account, year and month and drops
            // repeats: keys for account 7, months 3 and 4 of one year, with only month 3 stored,
            // produce a single new register for month 4.
            foreach (var operation in accountRegisterKeys.Except(accountRegisters, new AccountRegisterKeyComparer())
                .Select(
                    g =>
                    new AccountRegisterEntity()
                        {
                            AccountId = g.AccountId,
                            Year = g.Year,
                            Month = g.Month,
                            Activity = decimal.Zero,
                            Activity13Period = decimal.Zero,
                            Adjustment = decimal.Zero,
                            Adjustment13Period = decimal.Zero
                        }).Select(g => new SaveEntityOperation<AccountRegisterEntity>(g)))
            {
                // Each missing key becomes a child save of the node passed in, without dependent
                // operations.
                _this.AddChild(operation);
            }

            return false;
        }

        public override void Apply(IDatabaseCommandOperation input)
        {
        }
    }
}
