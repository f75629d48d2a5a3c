/*
 * Commits operation trees through the mapping visitor into a fresh test database. The tests cover
 * saves, entity deletes, filter deletes and additive batch updates in one commit, the exceptions
 * thrown for aggregate operations, rollback of the whole commit when one step fails, and reading
 * saved entities back by name. Each test gets its own database, which Dispose releases.
 */
using System;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using Xunit;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen.Tests
{
    public class CommitTests : IDisposable
    {
        private readonly TestDatabase _database = new TestDatabase();

        public void Dispose()
        {
            _database.Dispose();
        }

        [Fact]
        public void MappingVisitorCommitsSavesDeletesFilterDeletesAndBatchUpdates()
        {
            // Three accounts, so the entity delete removes 1, the filter delete removes 2, and
            // only 3 should remain.
            _database.Execute("INSERT INTO Account (RecordId, Name) VALUES (1, 'a'), (2, 'b'), (3, 'c')");
            _database.Execute("INSERT INTO AccountBalance (AccountId, CurrentBalance) VALUES (3, 10)");
            var businessEvent = new BusinessEventEntity { Memo = "new" };
            var root = TestDatabase.Tree(
                new SaveEntityOperation<BusinessEventEntity>(businessEvent),
                new DeleteEntityOperation<AccountEntity>(new AccountEntity { RecordId = 1, IsNew = false }),
                new AccountDeleteByRecordIdDatabaseOperation(new[] { 2 }),
                new AccountBalanceUpdateCurrentBalanceDatabaseOperation(3, 2.5m));

            _database.Commit(root);

            // The commit writes the generated key back into the saved entity instance.
            Assert.NotEqual(0, businessEvent.RecordId);
            Assert.Equal(businessEvent.RecordId + ",new", _database.Rows("SELECT RecordId, Memo FROM BusinessEvent"));
            Assert.Equal("3", _database.Rows("SELECT RecordId FROM Account"));
            Assert.Equal("12.5", _database.Rows("SELECT CurrentBalance FROM AccountBalance"));
        }

        [Fact]
        public void MappingVisitorRejectsUnconvertedAggregatesAndUnknownOperations()
        {
            var account = new AccountEntity();

            // Edit and delete aggregate operations must raise InvalidOperationException, while the
            // bulk aggregate delete raises NotSupportedException.
            Assert.Throws<InvalidOperationException>(() => _database.Commit(TestDatabase.Tree(new EditAggregateOperation())));
            Assert.Throws<InvalidOperationException>(() => _database.Commit(TestDatabase.Tree(new DeleteAggregateOperation<AccountEntity>(account))));
            Assert.Throws<NotSupportedException>(() => _database.Commit(TestDatabase.Tree(new BulkDeleteAggregateOperation<AccountEntity>(new[] { account }))));
        }

        [Fact]
        public void MappingVisitorCommitsInOneTransaction()
        {
            // With the table gone, the update fails after the save has run in the same commit. A
            // BusinessEvent count of 0 then shows the save was rolled back with it.
            _database.Execute("DROP TABLE AccountBalance");
            var root = TestDatabase.Tree(
                new SaveEntityOperation<BusinessEventEntity>(new BusinessEventEntity { Memo = "rolled back" }),
                new AccountBalanceUpdateCurrentBalanceDatabaseOperation(1, 1));

            Assert.ThrowsAny<Exception>(() => _database.Commit(root));
            Assert.Equal(0, _database.Scalar("SELECT COUNT(*) FROM BusinessEvent"));
        }

        [Fact]
        public void GetBusinessEntitiesReturnsTheSavedEntitiesByName()
        {
            var first = new AccountEntity { Name = "first" };
            var second = new AccountEntity { Name = "second" };
            var root = TestDatabase.Tree(new SaveEntityOperation<AccountEntity>(first), new SaveEntityOperation<AccountEntity>(second));

            _database.Commit(root);

            // The list is read before a third entity is added under the same name, and the assert
            // expects only the two saved accounts in it.
            var saved = root.GetBusinessEntities<AccountEntity>("AccountEntity");
            root.AddEntity("AccountEntity", new AccountEntity { Name = "third" });
            Assert.Equal(new[] { first, second }, saved);
            Assert.NotEqual(0, second.RecordId);
            // A name with no entities added gives an empty result, not an exception.
            Assert.Empty(root.GetBusinessEntities<AccountEntity>("JobEntity"));
        }
    }
}
