/*
 * Sets up an in-memory SQLite database from Schema.sql plus a few seed rows, then builds a tree of
 * save and update operations under one root. Visitors run over the tree in a fixed order: the map
 * visitors first, each replacing the tree with the one it returns, then a set of visitors whose
 * results are not kept, then the coalesce, and then the link visitors. The LLBLGen mapping visitor
 * runs after every other visitor. The program then prints the saved accounts and every row of
 * seven tables, all through the one connection opened here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen.Example
{
    /// <summary>
    /// Builds one tree of operations, runs the visitors in the order a caller must use them, and
    /// prints the rows they wrote to an in-memory SQLite database.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            // An in-memory SQLite database exists only while this connection stays open, so the
            // schema, the visitors and the final reads all have to happen inside this using block.
            using (var connection = new SqliteConnection("Data Source=:memory:"))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // The seed holds account 1 with a January 2025 register row and a currency-1
                    // foreign balance row. The February register and the currency-2 foreign
                    // balance that the updates below touch are not seeded.
                    command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Domain", "Schema.sql"))
                        + "INSERT INTO Account (RecordId, Name, ConversionOpeningBalance) VALUES (1, 'Cash', 0);"
                        + "INSERT INTO AccountRegister (AccountId, Year, Month, Activity) VALUES (1, 2025, 1, 100);"
                        + "INSERT INTO AccountBalanceForeign (AccountId, ForeignCurrencyId, CurrentBalanceForeign, CurrentBalanceLocal) VALUES (1, 1, 50, 40);";
                    // One ExecuteNonQuery runs the whole concatenated script, schema and inserts
                    // together.
                    command.ExecuteNonQuery();
                }

                // Every visitor that takes this context shares the same open connection, and with
                // it the same in-memory database.
                var context = new ExecutionContext(connection);
                // These are two register keys for account 1, for January and February 2025, made
                // as dynamic instances of the key interface.
                var january = ARLiveDynamicType<IAccountRegisterKey>.NewInstance();
                january.AccountId = 1;
                january.Year = 2025;
                january.Month = 1;
                var february = ARLiveDynamicType<IAccountRegisterKey>.NewInstance();
                february.AccountId = 1;
                february.Year = 2025;
                february.Month = 2;

                // Each AddChild returns the new node, so later saves can be nested under it: the
                // balance and register saves go under the account, and the transaction saves and
                // balance updates go under the business event.
                var tree = new Tree<IDatabaseCommandOperation>(new RootDatabaseCommandOperation());
                var account = tree.AddChild(new SaveEntityOperation<AccountEntity>(new AccountEntity { Name = "Sales" }));
                account.AddChild(new SaveEntityOperation<AccountBalanceEntity>(new AccountBalanceEntity { CurrentBalance = 0 }));
                account.AddChild(new SaveEntityOperation<AccountRegisterEntity>(new AccountRegisterEntity { Year = 2025, Month = 1 }));
                var businessEvent = tree.AddChild(new SaveEntityOperation<BusinessEventEntity>(new BusinessEventEntity { Memo = "Sale 42" }));
                businessEvent.AddChild(new SaveEntityOperation<JournalTransactionEntity>(new JournalTransactionEntity { Amount = 25 }));
                businessEvent.AddChild(new SaveEntityOperation<InventoryTransactionEntity>(new InventoryTransactionEntity { Amount = -25 }));
                // The two register updates share February. After the coalesce they become January
                // +25 and February +30, each as an operation with a single key.
                businessEvent.AddChild(new AccountRegisterUpdateBalanceDatabaseOperation(25, new[] { january, february }));
                businessEvent.AddChild(new AccountRegisterUpdateBalanceDatabaseOperation(5, new[] { february }));
                // Currency 2 is updated twice by separate operations, so both count: the coalesce
                // gives (1, 1, 10, 8) and (1, 2, 6, 4).
                businessEvent.AddChild(new AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation(1, 1, 10, 8));
                businessEvent.AddChild(new AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation(1, 2, 3, 2));
                businessEvent.AddChild(new AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation(1, 2, 3, 2));

                // The map visitors first: each gives a new tree.
                var payrollSettings = ARLiveDynamicType<IPayrollSettingsProjection>.NewInstance();
                // These settings and the empty list of register projections are passed to the
                // payroll inject visitor below.
                payrollSettings.CurrentYear = 2025;
                // The selector takes the Root of what Apply returns, and the assignment is needed:
                // without it, later visitors would still walk the old tree.
                tree = tree.Apply(new EditAggregateDatabaseOperationVisitor(), v => v.Root);
                tree = tree.Apply(new DeleteAggregateDatabaseOperationVisitor(), v => v.Root);
                tree = tree.Apply(new BulkDeleteAggregateDatabaseOperationVisitor(), v => v.Root);
                tree = tree.Apply(new RemoveExistingEmployeePayrollDetailLineVisitor(context), v => v.Root);
                tree = tree.Apply(new InjectNewEmployeePayrollCategoryRegisterUpdateActivityVisitor(payrollSettings, new List<IEmployeePayrollCategoryRegistersProjection>()), v => v.Root);

                // Then the rows that updates need and the linked documents, the merge of updates of
                // one key, the links between saves, and last the commit.
                var visitors = new ApplyVisitor<IDatabaseCommandOperation>[]
                {
                    new InjectNewAccountBalanceForeignVisitor(context), new InjectNewAccountRegisterKeysVisitor(context),
                    new InjectNewCardBalanceForeignKeysVisitor(context), new InjectNewCardRegisterKeysVisitor(context),
                    new InjectNewCompanyPropertyVisitor(context), new InjectNewEmployeePayrollDetailsEntitlementAccrualKeysVisitor(context),
                    new InjectNewItemRegisterKeysVisitor(context), new InjectNewJobBalanceKeysVisitor(context),
                    new InjectNewJobCacheKeysVisitor(context), new InjectNewJobRegisterKeysVisitor(context),
                    new SaveLinkedDocumentIfNotExistsDatabaseVisitor(context), new DeleteLinkedDocumentDatabaseVisitor(context)
                };
                foreach (var visitor in visitors)
                {
                    // The result is discarded, so these visitors run only for their effect on the
                    // tree already held.
                    tree.Apply(visitor, v => v);
                }

                // The coalesce runs after the inject visitors and before the link visitors, and
                // its returned root becomes the tree.
                tree = tree.Apply(new CoalesceNodesVisitor(), v => v.Root);
                var linkVisitors = new ApplyVisitor<IDatabaseCommandOperation>[]
                {
                    new AccountDatabaseOperationVisitor(), new AccountBalanceDatabaseOperationVisitor(),
                    new AccountRegisterDependentAccountOperationVisitor(), new AccountIdentifierSequencerDatabaseOperationVisitor(),
                    new JournalTransactionDatabaseOperationVisitor(), new InventoryTransactionDatabaseOperationVisitor(),
                    new EmployeePayEventDatabaseOperationVisitor(), new SuperPortalEventInfoDatabaseOperationVisitor(),
                    new SuperannuationFundAuditHistoryDatabaseOperationVisitor()
                };
                // Appending the mapping visitor after the link visitors makes it the last to run,
                // after every link is in place.
                foreach (var visitor in linkVisitors.Concat(new[] { new LLBLGenOperationMappingVisitor(context) }))
                {
                    tree.Apply(visitor, v => v);
                }

                // The record ids printed here are read from the account entities in the tree after
                // the mapping visitor has run.
                Console.WriteLine("Saved accounts: " + string.Join(", ", tree.GetBusinessEntities<AccountEntity>("AccountEntity").Select(g => g.RecordId + " " + g.Name)));
                foreach (var table in new[] { "Account", "AccountBalance", "AccountRegister", "AccountBalanceForeign", "BusinessEvent", "JournalTransaction", "InventoryTransaction" })
                {
                    using (var command = connection.CreateCommand())
                    {
                        command.CommandText = "SELECT * FROM " + table;
                        using (var reader = command.ExecuteReader())
                        {
                            Console.WriteLine(table);
                            while (reader.Read())
                            {
                                // Each row is printed as column=value pairs, in the order of the
                                // reader's columns.
                                Console.WriteLine("  " + string.Join(", ", Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetName(i) + "=" + reader.GetValue(i))));
                            }
                        }
                    }
                }
            }
        }
    }
}
