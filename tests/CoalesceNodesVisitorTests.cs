/*
 * Checks that the coalescing visitor merges sibling update operations of one kind and key into a
 * single operation, and that committing the merged tree still gives the right stored values. Each
 * test seeds rows, builds a tree with TestDatabase.Tree, applies a new CoalesceNodesVisitor and
 * takes its Root, commits that mapped tree, and then checks both the mapped children and the rows
 * read back. xUnit makes a new class instance for each test, so every test gets its own
 * TestDatabase, and Dispose releases it afterwards.
 */
using System;
using System.Linq;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.ProfitSplit;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using Xunit;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen.Tests
{
    public class CoalesceNodesVisitorTests : IDisposable
    {
        private readonly TestDatabase _database = new TestDatabase();

        public void Dispose()
        {
            _database.Dispose();
        }

        [Fact]
        public void UpdatesOfOneKindAndKeyBecomeOneOperationWithTheSummedAmounts()
        {
            // Account 1 starts at 10 so the summed updates show as 15; a stored value of 5 would
            // mean only the merged delta was written.
            _database.Execute("INSERT INTO AccountBalance (AccountId, CurrentBalance) VALUES (1, 10), (2, 0)");
            _database.Execute("INSERT INTO AccountBalanceForeign (AccountId, ForeignCurrencyId, CurrentBalanceForeign, CurrentBalanceLocal) VALUES (1, 1, 0, 0)");
            _database.Execute("INSERT INTO JobCache (JobId, Cost) VALUES (1, 0)");
            // Kept in a variable so the test can check that the mapped tree holds this same
            // instance and not a copy.
            var save = new SaveEntityOperation<BusinessEventEntity>(new BusinessEventEntity { Memo = "kept" });
            // Expected merges: account 1 gets 2 + 3 and account 2 gets 5, which leaves two balance
            // updates. The two identical foreign updates become one, giving 1 + 1 = 2 and 2 + 2 =
            // 4. The job cache costs give 4 + 6 = 10, so JobId 1 listed twice in the second update
            // is counted once.
            var root = TestDatabase.Tree(
                save,
                new AccountBalanceUpdateCurrentBalanceDatabaseOperation(1, 2),
                new AccountBalanceUpdateCurrentBalanceDatabaseOperation(2, 5),
                new AccountBalanceUpdateCurrentBalanceDatabaseOperation(1, 3),
                new AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation(1, 1, 1, 2),
                new AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation(1, 1, 1, 2),
                new JobCacheUpdateCostDatabaseOperation(4, new[] { TestDatabase.Key<IJobCacheKey>(new { JobId = 1 }) }),
                new JobCacheUpdateCostDatabaseOperation(6, new[] { TestDatabase.Key<IJobCacheKey>(new { JobId = 1 }), TestDatabase.Key<IJobCacheKey>(new { JobId = 1 }) }));
            // Gives the kept save a child of its own, so the test can check that children below an
            // unmerged node are carried into the mapped tree.
            root.Children.First().AddChild(new NullDatabaseCommandOperation());

            var mapped = root.Apply(new CoalesceNodesVisitor(), v => v.Root);
            _database.Commit(mapped);

            Assert.Same(save, mapped.Children.First().Item);
            Assert.Single(mapped.Children.First().Children);
            Assert.Equal(2, mapped.Children.Count(child => child.Item is AccountBalanceUpdateCurrentBalanceDatabaseOperation));
            Assert.Single(mapped.Children, child => child.Item is AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation);
            Assert.Single(mapped.Children, child => child.Item is JobCacheUpdateCostDatabaseOperation);
            // The expected strings list rows separated by "|" and columns separated by ",".
            Assert.Equal("15|5", _database.Rows("SELECT CurrentBalance FROM AccountBalance ORDER BY AccountId"));
            Assert.Equal("2,4", _database.Rows("SELECT CurrentBalanceForeign, CurrentBalanceLocal FROM AccountBalanceForeign"));
            Assert.Equal("10", _database.Rows("SELECT Cost FROM JobCache"));
        }

        [Fact]
        public void LastNumberKeepsTheLargestEditableFlagTheLastAndPayRunDeletesAreOne()
        {
            _database.Execute("INSERT INTO SequenceNumber (RecordId, LastNumber) VALUES (1, 0)");
            _database.Execute("INSERT INTO EmployeePayEvent (EmployeePaymentEventId, IsEditable) VALUES (3, 0)");
            _database.Execute("INSERT INTO PayRunDocument (EmployeePaymentEventId) VALUES (3), (4), (5)");
            // The three LastNumber values 4, 9 and 7 must give 9: the largest, rather than the
            // last (7) or the sum (20). The IsEditable flags false then true must give the last
            // one. The deletes for 3 and 4 must become one operation that leaves only row 5.
            var root = TestDatabase.Tree(
                new SequenceNumberUpdateLastNumberDatabaseOperation(1, 4),
                new SequenceNumberUpdateLastNumberDatabaseOperation(1, 9),
                new SequenceNumberUpdateLastNumberDatabaseOperation(1, 7),
                new EmployeePaymentEventIsEditableUpdateDatabaseOperation(3, false),
                new EmployeePaymentEventIsEditableUpdateDatabaseOperation(3, true),
                new PayRunDocumentDeleteEntityOperationByFilter(new[] { 3 }),
                new PayRunDocumentDeleteEntityOperationByFilter(new[] { 4 }));

            var mapped = root.Apply(new CoalesceNodesVisitor(), v => v.Root);
            _database.Commit(mapped);

            Assert.Single(mapped.Children, child => child.Item is SequenceNumberUpdateLastNumberDatabaseOperation);
            Assert.Single(mapped.Children, child => child.Item is EmployeePaymentEventIsEditableUpdateDatabaseOperation);
            Assert.Single(mapped.Children, child => child.Item is PayRunDocumentDeleteEntityOperationByFilter);
            Assert.Equal("9", _database.Rows("SELECT LastNumber FROM SequenceNumber"));
            Assert.Equal("1", _database.Rows("SELECT IsEditable FROM EmployeePayEvent"));
            Assert.Equal("5", _database.Rows("SELECT EmployeePaymentEventId FROM PayRunDocument"));
        }
    }
}
