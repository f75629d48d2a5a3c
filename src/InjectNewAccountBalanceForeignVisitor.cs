/*
 * Before a visit starts, makes sure every account and foreign currency pair touched by a foreign
 * balance update in the tree has a balance row. A nested visitor gathers the update operations and
 * yields their distinct pairs. One repository query fetches the rows that exist, and each missing
 * pair gets a new zero balance entity saved as a child of the tree node passed in. Apply is empty,
 * so all work happens in BeforeStartingVisit.
 */
namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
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

    public class InjectNewAccountBalanceForeignVisitor : ApplyVisitor<IDatabaseCommandOperation>
    {
        private readonly IExecutionContext _executionContext;

        private readonly IAccountBalanceForeignQueryRepository _queryRepository;

        /// <summary>
        /// Collects update operations during a tree walk; its key property builds fresh key objects
        /// on each read and removes duplicate pairs with the comparer below.
        /// </summary>
        private class CollectExistingAccountBalanceForeignKeysVisitor : ApplyVisitor<IDatabaseCommandOperation>
        {
            private readonly List<AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation>
                _updateAccountBalanceForeignOperations = new List
                    <AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation>();

            public IAccountBalanceForeignKey[] AccountBalanceForeignEntityKeys
            {
                get
                {
                    return
                        _updateAccountBalanceForeignOperations.Select(
                            key =>
                                {
                                    var item = ARLiveDynamicType<IAccountBalanceForeignKey>.NewInstance();
                                    item.AccountId = key.AccountId;
                                    item.ForeignCurrencyId = key.ForeignCurrencyId;
                                    return item;
                                }).Distinct(new AccountBalanceForeignKeyComparer()).ToArray();
                }
            }

            public override void Apply(IDatabaseCommandOperation current)
            {
                if (current is AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation)
                {
                    _updateAccountBalanceForeignOperations.Add(
                        current as AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation);
                }
            }
        }

        /// <summary>
        /// Treats two keys as equal when account and foreign currency both match; the XOR hash
        /// keeps equal keys on equal hashes, while distinct pairs may collide.
        /// </summary>
        private class AccountBalanceForeignKeyComparer : IEqualityComparer<IAccountBalanceForeignKey>
        {
            public bool Equals(IAccountBalanceForeignKey x, IAccountBalanceForeignKey y)
            {
                return x.AccountId == y.AccountId && x.ForeignCurrencyId == y.ForeignCurrencyId;
            }

            public int GetHashCode(IAccountBalanceForeignKey key)
            {
                return key.AccountId.GetHashCode() ^ key.ForeignCurrencyId.GetHashCode();
            }
        }

        public InjectNewAccountBalanceForeignVisitor(IExecutionContext executionContext)
            : this(executionContext, new AccountBalanceForeignQueryRepository())
        {
        }

        public InjectNewAccountBalanceForeignVisitor(
            IExecutionContext executionContext,
            IAccountBalanceForeignQueryRepository queryRepository)
        {
            _executionContext = executionContext;
            _queryRepository = queryRepository;
        }

        public override bool BeforeStartingVisit(Tree<IDatabaseCommandOperation> _this)
        {
            // The selector reads the distinct keys off the collector, so the repository is asked
            // about each pair once, in a single call.
            var accountBalanceForeignKeys =
                _this.Apply(
                    new CollectExistingAccountBalanceForeignKeysVisitor(),
                    g => g.AccountBalanceForeignEntityKeys);

            var accountBalanceForeigns =
                _queryRepository.GetAccountForeignBalances(_executionContext, accountBalanceForeignKeys).Values;

            var accountBalanceForeignKeyComparer = new AccountBalanceForeignKeyComparer();
            // Except compares keys with repository rows by the same two fields and also drops
            // repeats: keys (10, 2) and (10, 3) with only (10, 2) stored yield one new entity for
            // account 10, currency 3, with every balance at zero.
            foreach (var operation in
                accountBalanceForeignKeys.Except(accountBalanceForeigns, accountBalanceForeignKeyComparer)
                    .Select(
                        g =>
                        new AccountBalanceForeignEntity()
                            {
                                AccountId = g.AccountId,
                                ForeignCurrencyId = g.ForeignCurrencyId,
                                CurrentBalanceForeign = decimal.Zero,
                                CurrentBalanceLocal = decimal.Zero,
                                ConversionOpeningBalanceForeign = decimal.Zero
                            }).Select(g => new SaveEntityOperation<AccountBalanceForeignEntity>(g)))
            {
                // New saves are added as children of the node passed in and carry no dependent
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
