/*
 * Tests for the visitors that copy the generated key of a parent save into child saves nested
 * under it. Most tests use LinkAndCommit, which puts one child save under the parent and another
 * directly under the root, applies the visitor in place, commits, and reads the child table's
 * foreign key column. The linked child should show the parent's new key, and the other child
 * should show 0 or an empty value. The last three tests cover other shapes: a child linked to two
 * parents, a link to whichever business event was visited last, and an audit history saved next to
 * a balance update.
 */
using System;
using System.Linq;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;
using Xunit;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen.Tests
{
    /// <summary>
    /// Each link visitor gives a child save the new key of the save above it; a child under a save
    /// of another kind is saved on its own.
    /// </summary>
    public class LinkVisitorTests : IDisposable
    {
        private readonly TestDatabase _database = new TestDatabase();

        public void Dispose()
        {
            _database.Dispose();
        }

        /// <summary>
        /// Saves the child under the parent and a second child under the root, runs the visitor,
        /// commits, and gives the child table's rows of the foreign key column.
        /// </summary>
        private string LinkAndCommit<TParent, TChild>(ApplyVisitor<IDatabaseCommandOperation> visitor, TParent parent, Func<TChild> child, string foreignKeyColumn)
            where TParent : IEntity2
            where TChild : IEntity2
        {
            // The factory is called once for each save, so the nested child and the root-level
            // child are separate entities.
            var root = TestDatabase.Tree(new SaveEntityOperation<TParent>(parent), new SaveEntityOperation<TChild>(child()));
            root.Children.First().AddChild(new SaveEntityOperation<TChild>(child()));
            root.Apply(visitor, v => v);
            _database.Commit(root);
            // The table name is the child type's name with "Entity" removed, for example
            // AccountBalanceEntity gives AccountBalance.
            var table = typeof(TChild).Name.Replace("Entity", string.Empty);
            // Sorting descending lets the expected strings put the linked row's key first and the
            // unlinked rows after it.
            return _database.Rows("SELECT " + foreignKeyColumn + " FROM " + table + " ORDER BY " + foreignKeyColumn + " DESC");
        }

        [Fact]
        public void AccountBalanceGetsTheKeyOfTheAccountAboveIt()
        {
            var account = new AccountEntity { Name = "bank" };
            var rows = LinkAndCommit(new AccountBalanceDatabaseOperationVisitor(), account, () => new AccountBalanceEntity(), "AccountId");
            // The nested balance gets the account's key, and the root-level one keeps 0.
            Assert.Equal(account.RecordId + "|0", rows);
        }

        [Fact]
        public void AccountGetsTheKeyOfTheParentAccountAboveIt()
        {
            var parent = new AccountEntity { Name = "parent" };
            var rows = LinkAndCommit(new AccountDatabaseOperationVisitor(), parent, () => new AccountEntity { Name = "child" }, "ParentPtr");
            // Three Account rows: the nested child points to the parent, while the parent and the
            // root-level child have empty ParentPtr values.
            Assert.Equal(parent.RecordId + "||", rows);
        }

        [Fact]
        public void AccountRegisterGetsTheKeyOfTheAccountAboveIt()
        {
            var account = new AccountEntity { Name = "sales" };
            var rows = LinkAndCommit(new AccountRegisterDependentAccountOperationVisitor(), account, () => new AccountRegisterEntity { Year = 2025 }, "AccountId");
            // The nested register row gets the account's key, and the root-level one keeps 0.
            Assert.Equal(account.RecordId + "|0", rows);
        }

        [Fact]
        public void EmployeePayEventGetsTheKeyOfTheBusinessEventAboveIt()
        {
            var businessEvent = new BusinessEventEntity { Memo = "pay" };
            var rows = LinkAndCommit(new EmployeePayEventDatabaseOperationVisitor(), businessEvent, () => new EmployeePayEventEntity(), "EmployeePaymentEventId");
            Assert.Equal(businessEvent.RecordId + "|0", rows);
        }

        [Fact]
        public void JournalTransactionGetsTheKeyOfTheBusinessEventAboveIt()
        {
            var businessEvent = new BusinessEventEntity { Memo = "journal" };
            var rows = LinkAndCommit(new JournalTransactionDatabaseOperationVisitor(), businessEvent, () => new JournalTransactionEntity { Amount = 5 }, "BusinessEventId");
            Assert.Equal(businessEvent.RecordId + "|0", rows);
        }

        [Fact]
        public void SuperPortalEventInfoGetsTheKeyOfTheBusinessEventAboveIt()
        {
            var businessEvent = new BusinessEventEntity { Memo = "portal" };
            var rows = LinkAndCommit(new SuperPortalEventInfoDatabaseOperationVisitor(), businessEvent, () => new SuperPortalEventInfoEntity(), "BusinessEventId");
            Assert.Equal(businessEvent.RecordId + "|0", rows);
        }

        [Fact]
        public void IdentifierSequencesGetTheKeysOfTheAccountAndOfTheSequenceNumber()
        {
            var account = new AccountEntity { Name = "numbered" };
            var linked = new SequenceNumberEntity();
            linked.IdentifierSequences.Add(new IdentifierSequenceEntity());
            linked.IdentifierSequences.Add(new IdentifierSequenceEntity());
            // The sequence number under the account has two identifier sequences, and the one
            // under the root has one.
            var alone = new SequenceNumberEntity();
            alone.IdentifierSequences.Add(new IdentifierSequenceEntity());
            var root = TestDatabase.Tree(new SaveEntityOperation<AccountEntity>(account), new SaveEntityOperation<SequenceNumberEntity>(alone));
            root.Children.First().AddChild(new SaveEntityOperation<SequenceNumberEntity>(linked));

            root.Apply(new AccountIdentifierSequencerDatabaseOperationVisitor(), v => v);
            _database.Commit(root);

            Assert.NotEqual(0, account.RecordId);
            // Every identifier sequence gets its own sequence number's key, but only the two under
            // the account get the account's key; the third keeps AccountId 0.
            Assert.Equal(
                string.Format("{0},{1}|{0},{1}|0,{2}", account.RecordId, linked.RecordId, alone.RecordId),
                _database.Rows("SELECT AccountId, SequenceNumberId FROM IdentifierSequence ORDER BY AccountId DESC, RecordId"));
        }

        [Fact]
        public void InventoryTransactionGetsTheKeyOfTheBusinessEventVisitedLastBeforeIt()
        {
            var first = new BusinessEventEntity { Memo = "first" };
            var second = new BusinessEventEntity { Memo = "second" };
            var root = TestDatabase.Tree(new SaveEntityOperation<BusinessEventEntity>(first), new SaveEntityOperation<BusinessEventEntity>(second));
            root.Children.First().AddChild(new SaveEntityOperation<InventoryTransactionEntity>(new InventoryTransactionEntity { Amount = 1 }));
            // The second inventory transaction is added to the root after the second business
            // event, not under it.
            root.AddChild(new SaveEntityOperation<InventoryTransactionEntity>(new InventoryTransactionEntity { Amount = 2 }));

            root.Apply(new InventoryTransactionDatabaseOperationVisitor(), v => v);
            _database.Commit(root);

            // Each transaction gets the key of the business event visited just before it, even
            // when that event is not its parent: amount 1 is linked to first, and amount 2 to
            // second.
            Assert.Equal(first.RecordId + ",1|" + second.RecordId + ",2", _database.Rows("SELECT BusinessEventId, Amount FROM InventoryTransaction ORDER BY Amount"));
        }

        [Fact]
        public void AuditHistoryGetsTheFundKeyInTheSecondCommitWithoutRepeatingTheFirst()
        {
            _database.Execute("INSERT INTO AccountBalance (AccountId, CurrentBalance) VALUES (1, 10)");
            var fund = new SuperannuationFundEntity { Name = "fund" };
            // The balance update sits beside the fund save, so the commit also carries work that
            // must not be applied twice.
            var root = TestDatabase.Tree(new SaveEntityOperation<SuperannuationFundEntity>(fund), new AccountBalanceUpdateCurrentBalanceDatabaseOperation(1, 1));
            root.Children.First().AddChild(new SaveEntityOperation<AuditHistoryEntity>(new AuditHistoryEntity()));

            root.Apply(new SuperannuationFundAuditHistoryDatabaseOperationVisitor(), v => v);
            _database.Commit(root);

            Assert.NotEqual(0, fund.RecordId);
            Assert.Equal(fund.RecordId.ToString(), _database.Rows("SELECT ResourceId FROM AuditHistory"));
            // 10 + 1 = 11, so the balance update landed exactly once.
            Assert.Equal("11", _database.Rows("SELECT CurrentBalance FROM AccountBalance"));
        }
    }
}
