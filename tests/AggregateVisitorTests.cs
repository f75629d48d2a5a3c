/*
 * Tests that run operation trees through database operation visitors, commit the result to a fresh
 * test database and check the stored rows. Each test builds a tree whose children are the given
 * operations, applies one or more visitors, and commits either the tree the visitor maps or the
 * same root. The aggregate tests commit the mapped tree. The linked-document tests give the
 * visitor the database context and commit the original root. Rows gives values joined by commas
 * within a row and by bars between rows, as the assertions expect.
 */
using System;
using System.Linq;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.SmartBills;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;
using Xunit;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen.Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test and disposes it afterwards, so no test sees
    /// another's rows.
    /// </summary>
    public class AggregateVisitorTests : IDisposable
    {
        private readonly TestDatabase _database = new TestDatabase();

        public void Dispose()
        {
            _database.Dispose();
        }

        /// <summary>
        /// Adds one register per month, with Activity set to month + 1: (2025, 0, 1) gives month 0
        /// with activity 1 and month 1 with activity 2. The returned entity holds the key that the
        /// insert gave it.
        /// </summary>
        private EmployeePayrollCategoryRegistersEntity SaveRegisters(int year, params int[] months)
        {
            var registers = new EmployeePayrollCategoryRegistersEntity { EmployeePayrollDetailsId = 1, PayrollCategoryId = 2, Year = year };
            foreach (var month in months)
            {
                registers.EmployeePayrollCategoryRegisters.Add(new EmployeePayrollCategoryRegisterEntity { Month = month, Activity = month + 1 });
            }

            _database.Commit(TestDatabase.Tree(new SaveEntityOperation<EmployeePayrollCategoryRegistersEntity>(registers)));
            return registers;
        }

        [Fact]
        public void DeleteAggregateDeletesTheWholeGraphDependentsFirst()
        {
            var deleted = SaveRegisters(2025, 0, 1);
            var kept = SaveRegisters(2024, 0);

            // The selector returns the visitor's mapped root, and that tree is what gets
            // committed.
            var mapped = TestDatabase.Tree(new DeleteAggregateOperation<EmployeePayrollCategoryRegistersEntity>(deleted))
                .Apply(new DeleteAggregateDatabaseOperationVisitor(), v => v.Root);
            _database.Commit(mapped);

            // The mapped tree ends with a delete whose entity list has the aggregate root last,
            // after the registers that refer to it.
            var delete = (DeleteEntityOperation<SD.LLBLGen.Pro.ORMSupportClasses.IEntity2>)mapped.Children.Last().Item;
            Assert.Same(deleted, delete.Entity.Last());
            Assert.Equal("2024", _database.Rows("SELECT Year FROM EmployeePayrollCategoryRegisters"));
            // Only the 2024 aggregate's single month-0 register remains.
            Assert.Equal(kept.RecordId + ",0", _database.Rows("SELECT EmployeePayrollCategoryRegistersId, Month FROM EmployeePayrollCategoryRegister"));
        }

        [Fact]
        public void EditAggregateDeletesOnlyTheRecordsTheNewGraphLacks()
        {
            var old = SaveRegisters(2025, 0, 1);
            // Reusing the old RecordId with IsNew false makes the save an update rather than an
            // insert. The first register reuses month 0's key and gets Activity 5. The second is a
            // new month-2 row. Month 1 is absent, so it is expected to go.
            var edited = new EmployeePayrollCategoryRegistersEntity { RecordId = old.RecordId, IsNew = false, Year = 2026 };
            edited.EmployeePayrollCategoryRegisters.Add(new EmployeePayrollCategoryRegisterEntity { RecordId = old.EmployeePayrollCategoryRegisters.First().RecordId, IsNew = false, Activity = 5 });
            edited.EmployeePayrollCategoryRegisters.Add(new EmployeePayrollCategoryRegisterEntity { Month = 2, Activity = 3 });
            var root = TestDatabase.Tree(new EditAggregateOperation());
            var edit = root.Children.First();
            edit.AddChild(new DeleteAggregateOperation<EmployeePayrollCategoryRegistersEntity>(old));
            edit.AddChild(new SaveEntityOperation<EmployeePayrollCategoryRegistersEntity>(edited));

            // The edit visitor runs first, and the delete visitor then runs on the tree that the
            // edit visitor produced.
            var mapped = root.Apply(new EditAggregateDatabaseOperationVisitor(), v => v.Root).Apply(new DeleteAggregateDatabaseOperationVisitor(), v => v.Root);
            _database.Commit(mapped);

            Assert.Equal(old.RecordId + ",2026", _database.Rows("SELECT RecordId, Year FROM EmployeePayrollCategoryRegisters"));
            // Month 0 is updated in place and month 2 is inserted under the same aggregate; month
            // 1 is deleted.
            Assert.Equal(
                string.Format("{0},0,5|{0},2,3", old.RecordId),
                _database.Rows("SELECT EmployeePayrollCategoryRegistersId, Month, Activity FROM EmployeePayrollCategoryRegister ORDER BY Month"));
        }

        [Fact]
        public void EditAggregateWithoutADeleteAndASaveThrows()
        {
            var root = TestDatabase.Tree(new EditAggregateOperation());
            // The edit holds a save but no delete, which the visitor rejects.
            root.Children.First().AddChild(new SaveEntityOperation<AccountEntity>(new AccountEntity()));

            Assert.Throws<InvalidOperationException>(() => root.Apply(new EditAggregateDatabaseOperationVisitor(), v => v.Root));
        }

        [Fact]
        public void BulkDeleteDeletesTheAccountsOfEveryBulkDeleteAndNoOthers()
        {
            _database.Execute("INSERT INTO Account (RecordId, Name) VALUES (1, 'a'), (2, 'b'), (3, 'c'), (4, 'd')");
            Func<int, AccountEntity> account = recordId => new AccountEntity { RecordId = recordId, IsNew = false };

            // An empty bulk delete leaves all four accounts.
            _database.Commit(TestDatabase.Tree(new BulkDeleteAggregateOperation<AccountEntity>(new AccountEntity[0]))
                .Apply(new BulkDeleteAggregateDatabaseOperationVisitor(), v => v.Root));
            Assert.Equal("1|2|3|4", _database.Rows("SELECT RecordId FROM Account"));

            // Two bulk deletes in one tree remove accounts 1, 2 and 3 together, and account 4
            // stays.
            _database.Commit(TestDatabase.Tree(
                    new BulkDeleteAggregateOperation<AccountEntity>(new[] { account(1), account(2) }),
                    new BulkDeleteAggregateOperation<AccountEntity>(new[] { account(3) }))
                .Apply(new BulkDeleteAggregateDatabaseOperationVisitor(), v => v.Root));
            Assert.Equal("4", _database.Rows("SELECT RecordId FROM Account"));
        }

        [Fact]
        public void DeleteLinkedDocumentDeletesTheStoredDocumentOnly()
        {
            var stored = Guid.NewGuid();
            // The @p0 and @p1 placeholders take the extra arguments in order.
            _database.Execute("INSERT INTO LinkedDocument (RecordId, DocumentId) VALUES (1, @p0), (2, @p1)", stored, Guid.NewGuid());
            var root = TestDatabase.Tree(new DeleteLinkedDocumentDatabaseOperation(stored), new DeleteLinkedDocumentDatabaseOperation(Guid.NewGuid()));

            // The selector returns the visitor itself, so the visitor's work happens while it
            // walks the root, which is then committed as it is.
            root.Apply(new DeleteLinkedDocumentDatabaseVisitor(_database.Context), v => v);
            _database.Commit(root);

            Assert.Equal("2", _database.Rows("SELECT RecordId FROM LinkedDocument"));
        }

        [Fact]
        public void SaveLinkedDocumentIfNotExistsInsertsEachMissingDocumentOnce()
        {
            var stored = Guid.NewGuid();
            var missing = Guid.NewGuid();
            _database.Execute("INSERT INTO LinkedDocument (DocumentId) VALUES (@p0)", stored);
            // The missing document is queued twice and the stored one once; each is expected
            // exactly once afterwards.
            var root = TestDatabase.Tree(
                new SaveLinkedDocumentIfNotExistsDatabaseOperation(new LinkedDocumentEntity { DocumentId = stored }),
                new SaveLinkedDocumentIfNotExistsDatabaseOperation(new LinkedDocumentEntity { DocumentId = missing }),
                new SaveLinkedDocumentIfNotExistsDatabaseOperation(new LinkedDocumentEntity { DocumentId = missing }));

            root.Apply(new SaveLinkedDocumentIfNotExistsDatabaseVisitor(_database.Context), v => v);
            _database.Commit(root);

            Assert.Equal(1, _database.Scalar("SELECT COUNT(*) FROM LinkedDocument WHERE DocumentId = @p0", stored));
            Assert.Equal(1, _database.Scalar("SELECT COUNT(*) FROM LinkedDocument WHERE DocumentId = @p0", missing));
        }
    }
}
