/*
 * Tests for the visitors that insert zeroed rows for keys that updates refer to but the database
 * lacks, so that the updates have rows to land on. Most tests go through InjectAndCommit: they
 * seed one stored row, apply a visitor built on the database context to the tree in place, commit,
 * and read rows in RecordId order, so the seeded row comes before any inserted ones. The payroll
 * category register tests instead build a visitor from a settings projection and a list of known
 * register sets, and commit the Root it returns. The last test covers a visitor that swaps detail
 * line updates for inserted zero lines.
 */
using System;
using System.Collections.Generic;
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.ProfitSplit;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;
using Xunit;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen.Tests
{
    /// <summary>
    /// Each inject visitor adds one zeroed row for each key that its updates name and the database
    /// lacks, none for stored keys, and the updates then land on the rows.
    /// </summary>
    public class InjectVisitorTests : IDisposable
    {
        private readonly TestDatabase _database = new TestDatabase();

        public void Dispose()
        {
            _database.Dispose();
        }

        /// <summary>
        /// Order matters: the visitor runs before Commit so the inserted rows exist when the
        /// updates are applied. The visitor's return value is dropped because this helper relies on
        /// the visitor changing the tree in place.
        /// </summary>
        private string InjectAndCommit(ApplyVisitor<IDatabaseCommandOperation> visitor, string existingRow, string select, params IDatabaseCommandOperation[] updates)
        {
            _database.Execute(existingRow);
            var root = TestDatabase.Tree(updates);
            root.Apply(visitor, v => v);
            _database.Commit(root);
            return _database.Rows(select);
        }

        [Fact]
        public void InjectNewAccountBalanceForeign()
        {
            // Key (1,1) is stored, so 10 + 1 = 11 and 20 + 2 = 22, and its opening balance of 5 is
            // kept. Key (2,1) is missing and gets one row even though two updates name it: 0 + 3 +
            // 3 = 6, 0 + 4 + 4 = 8, and the opening balance is 0.
            Assert.Equal("1,1,11,22,5|2,1,6,8,0", InjectAndCommit(
                new InjectNewAccountBalanceForeignVisitor(_database.Context),
                "INSERT INTO AccountBalanceForeign (AccountId, ForeignCurrencyId, CurrentBalanceForeign, CurrentBalanceLocal, ConversionOpeningBalanceForeign) VALUES (1, 1, 10, 20, 5)",
                "SELECT AccountId, ForeignCurrencyId, CurrentBalanceForeign, CurrentBalanceLocal, ConversionOpeningBalanceForeign FROM AccountBalanceForeign ORDER BY RecordId",
                new AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation(1, 1, 1, 2),
                new AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation(2, 1, 3, 4),
                new AccountBalanceForeignUpdateCurrentBalanceForeignDatabaseOperation(2, 1, 3, 4)));
        }

        [Fact]
        public void InjectNewAccountRegisterKeys()
        {
            // The keys differ only by month: month 1 is seeded and month 2 is not.
            var stored = TestDatabase.Key<IAccountRegisterKey>(new { AccountId = 1, Year = 2025, Month = 1 });
            var missing = TestDatabase.Key<IAccountRegisterKey>(new { AccountId = 1, Year = 2025, Month = 2 });
            // The select reads Activity: 10 + 5 = 15 for the stored month, and 0 + 5 + 1 = 6 for
            // the inserted one.
            Assert.Equal("1,15|2,6", InjectAndCommit(
                new InjectNewAccountRegisterKeysVisitor(_database.Context),
                "INSERT INTO AccountRegister (AccountId, Year, Month, Activity) VALUES (1, 2025, 1, 10)",
                "SELECT Month, Activity FROM AccountRegister ORDER BY RecordId",
                new AccountRegisterUpdateBalanceDatabaseOperation(5, new[] { stored, missing }),
                new AccountRegisterUpdateBalanceDatabaseOperation(1, new[] { missing })));
        }

        [Fact]
        public void InjectNewCardBalanceForeignKeys()
        {
            // Same pattern as the foreign account balance: the stored card goes from 10 and 20 to
            // 11 and 22, and the missing card gets one row summed to 6 and 8.
            Assert.Equal("1,1,11,22|2,1,6,8", InjectAndCommit(
                new InjectNewCardBalanceForeignKeysVisitor(_database.Context),
                "INSERT INTO CardBalanceForeign (CardId, ForeignCurrencyId, CurrentBalanceForeign, CurrentBalanceLocal) VALUES (1, 1, 10, 20)",
                "SELECT CardId, ForeignCurrencyId, CurrentBalanceForeign, CurrentBalanceLocal FROM CardBalanceForeign ORDER BY RecordId",
                new CardBalanceForeignUpdateDatabaseOperation(1, 1, 1, 2),
                new CardBalanceForeignUpdateDatabaseOperation(2, 1, 3, 4),
                new CardBalanceForeignUpdateDatabaseOperation(2, 1, 3, 4)));
        }

        [Fact]
        public void InjectNewCardRegisterKeys()
        {
            var stored = TestDatabase.Key<ICardRegisterKey>(new { CardId = 1, Year = 2025, Month = 1 });
            var missing = TestDatabase.Key<ICardRegisterKey>(new { CardId = 1, Year = 2025, Month = 2 });
            // Builds an update template that sets only Adjustment.
            Func<decimal, CardRegisterEntity> adjustment = amount => new CardRegisterEntity { Adjustment = amount };
            // Both months end with Adjustment 7, the value of the later update, whatever the key
            // order. So this batch update sets the column rather than adding to it, which is why
            // the stored row's Adjustment of 1 does not show up as 11. Activity is untouched: 10
            // on the stored row and 0 on the inserted one.
            Assert.Equal("1,7,10|2,7,0", InjectAndCommit(
                new InjectNewCardRegisterKeysVisitor(_database.Context),
                "INSERT INTO CardRegister (CardId, Year, Month, Activity, Adjustment) VALUES (1, 2025, 1, 10, 1)",
                "SELECT Month, Adjustment, Activity FROM CardRegister ORDER BY RecordId",
                new UpdateBatchOnKeysOperation<CardRegisterEntity, ICardRegisterKey>(adjustment(3), new[] { stored, missing }),
                new UpdateBatchOnKeysOperation<CardRegisterEntity, ICardRegisterKey>(adjustment(7), new[] { missing, stored })));
        }

        [Fact]
        public void InjectNewEmployeePayrollDetailsEntitlementAccrualKeys()
        {
            var stored = TestDatabase.Key<IEmployeePayrollDetailsEntitlementAccrualKey>(new { EmployeePayrollDetailsId = 1, EntitlementPayrollCategoryId = 2, PayrollYear = 2025 });
            var missing = TestDatabase.Key<IEmployeePayrollDetailsEntitlementAccrualKey>(new { EmployeePayrollDetailsId = 1, EntitlementPayrollCategoryId = 3, PayrollYear = 2025 });
            // 10 + 5 = 15 carry over for category 2, which is stored, and 0 + 5 + 1 = 6 for
            // category 3, which is inserted.
            Assert.Equal("2,15|3,6", InjectAndCommit(
                new InjectNewEmployeePayrollDetailsEntitlementAccrualKeysVisitor(_database.Context),
                "INSERT INTO EmployeePayrollDetailsEntitlementAccrual (EmployeePayrollDetailsId, EntitlementPayrollCategoryId, PayrollYear, CarryOver) VALUES (1, 2, 2025, 10)",
                "SELECT EntitlementPayrollCategoryId, CarryOver FROM EmployeePayrollDetailsEntitlementAccrual ORDER BY RecordId",
                new EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation(5, new[] { stored, missing }),
                new EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation(1, new[] { missing })));
        }

        [Fact]
        public void InjectNewItemRegisterKeysUpdatesColumnsThatStartAsNull()
        {
            var stored = TestDatabase.Key<IItemRegisterKey>(new { ItemId = 1, Year = 2025, Month = 1 });
            var missing = TestDatabase.Key<IItemRegisterKey>(new { ItemId = 1, Year = 2025, Month = 2 });
            // SoldUnits: 2 + 1 = 3 stored and 0 + 1 + 1 = 2 inserted. SoldAmount starts empty on
            // the stored row and ends at 10 there and at 20 on the inserted row. The trailing
            // empty field shows PurchaseUnits stays null on both rows.
            Assert.Equal("1,3,10,|2,2,20,", InjectAndCommit(
                new InjectNewItemRegisterKeysVisitor(_database.Context),
                "INSERT INTO ItemRegister (ItemId, Year, Month, SoldUnits, CostOfSales) VALUES (1, 2025, 1, 2, 0)",
                "SELECT Month, SoldUnits, SoldAmount, PurchaseUnits FROM ItemRegister ORDER BY RecordId",
                new ItemRegisterUpdateSalesDatabaseOperation(1, 10, new[] { stored, missing }),
                new ItemRegisterUpdateSalesDatabaseOperation(1, 10, new[] { missing })));
        }

        [Fact]
        public void InjectNewJobBalanceKeys()
        {
            var stored = TestDatabase.Key<IJobBalanceKey>(new { JobId = 1, AccountId = 1 });
            var missing = TestDatabase.Key<IJobBalanceKey>(new { JobId = 1, AccountId = 2 });
            // 10 + 5 = 15 for account 1, which is stored, and 0 + 5 + 1 = 6 for account 2, which
            // is inserted.
            Assert.Equal("1,15|2,6", InjectAndCommit(
                new InjectNewJobBalanceKeysVisitor(_database.Context),
                "INSERT INTO JobBalance (JobId, AccountId, CurrentBalance) VALUES (1, 1, 10)",
                "SELECT AccountId, CurrentBalance FROM JobBalance ORDER BY RecordId",
                new JobBalanceUpdateCurrentBalanceDatabaseOperation(5, new[] { stored, missing }),
                new JobBalanceUpdateCurrentBalanceDatabaseOperation(1, new[] { missing })));
        }

        [Fact]
        public void InjectNewJobCacheKeys()
        {
            var stored = TestDatabase.Key<IJobCacheKey>(new { JobId = 1 });
            var missing = TestDatabase.Key<IJobCacheKey>(new { JobId = 2 });
            // 10 + 5 = 15 income for job 1, which is stored, and 0 + 5 + 1 = 6 for job 2, which is
            // inserted.
            Assert.Equal("1,15|2,6", InjectAndCommit(
                new InjectNewJobCacheKeysVisitor(_database.Context),
                "INSERT INTO JobCache (JobId, Income) VALUES (1, 10)",
                "SELECT JobId, Income FROM JobCache ORDER BY RecordId",
                new JobCacheUpdateIncomeDatabaseOperation(5, new[] { stored, missing }),
                new JobCacheUpdateIncomeDatabaseOperation(1, new[] { missing })));
        }

        [Fact]
        public void InjectNewJobRegisterKeys()
        {
            var stored = TestDatabase.Key<IJobRegisterKey>(new { JobId = 1, AccountId = 1, Year = 2025, Month = 1 });
            var missing = TestDatabase.Key<IJobRegisterKey>(new { JobId = 1, AccountId = 1, Year = 2025, Month = 2 });
            // 10 + 5 = 15 expense for month 1, which is stored, and 0 + 5 + 1 = 6 for month 2,
            // which is inserted.
            Assert.Equal("1,15|2,6", InjectAndCommit(
                new InjectNewJobRegisterKeysVisitor(_database.Context),
                "INSERT INTO JobRegister (JobId, AccountId, Year, Month, Expense) VALUES (1, 1, 2025, 1, 10)",
                "SELECT Month, Expense FROM JobRegister ORDER BY RecordId",
                new JobRegisterUpdateExpenseDatabaseOperation(5, new[] { stored, missing }),
                new JobRegisterUpdateExpenseDatabaseOperation(1, new[] { missing })));
        }

        [Fact]
        public void InjectNewCompanyPropertyInsertsEachMissingNameOnce()
        {
            // Name A exists, so only its Value becomes y and its Type stays 0. Name B is inserted
            // once despite two updates and ends with the last value, 6, not 5 + 6, so property
            // values replace rather than add.
            Assert.Equal("A,0,y|B,1,6", InjectAndCommit(
                new InjectNewCompanyPropertyVisitor(_database.Context),
                "INSERT INTO CompanyProperty (Name, Type, Value) VALUES ('A', 0, 'x')",
                "SELECT Name, Type, Value FROM CompanyProperty ORDER BY RecordId",
                new UpdateCompanyPropertyDatabaseOperation("A", CompanyPropertyType.Text, "y"),
                new UpdateCompanyPropertyDatabaseOperation("B", CompanyPropertyType.Number, "5"),
                new UpdateCompanyPropertyDatabaseOperation("B", CompanyPropertyType.Number, "6")));
        }

        /// <summary>
        /// Fixes PayrollCategoryId to 1 and the category type to Wage. A null registersId leaves
        /// the register set to be found or created by the visitor.
        /// </summary>
        private static IEmployeePayrollCategoryRegisterKey RegisterKey(int employeePayrollDetailsId, int year, int month, int? registersId)
        {
            return TestDatabase.Key<IEmployeePayrollCategoryRegisterKey>(new
            {
                EmployeePayrollDetailsId = employeePayrollDetailsId,
                PayrollCategoryId = 1,
                PayrollCategoryType = PayrollCategoryType.Wage,
                Year = year,
                Month = month,
                EmployeePayrollCategoryRegistersId = registersId
            });
        }

        /// <summary>
        /// The settings give 2025 as the current year, and the only known register set is Id 9, for
        /// details 1, category 1 and year 2025.
        /// </summary>
        private static InjectNewEmployeePayrollCategoryRegisterUpdateActivityVisitor PayrollRegisterVisitor()
        {
            return new InjectNewEmployeePayrollCategoryRegisterUpdateActivityVisitor(
                TestDatabase.Key<IPayrollSettingsProjection>(new { CurrentYear = 2025 }),
                new List<IEmployeePayrollCategoryRegistersProjection>
                {
                    TestDatabase.Key<IEmployeePayrollCategoryRegistersProjection>(new { Id = 9, EmployeePayrollDetailsId = 1, PayrollCategoryId = 1, Year = 2025 })
                });
        }

        [Fact]
        public void PayrollCategoryRegisterUpdatesGoToKnownRegistersOrToNewYearlyOnes()
        {
            // Only monthly rows are seeded, under set 9, so the EmployeePayrollCategoryRegisters
            // table itself starts empty.
            _database.Execute("INSERT INTO EmployeePayrollCategoryRegister (EmployeePayrollCategoryRegistersId, Month, Activity) VALUES (9, 3, 1), (9, 4, 1)");
            // Trace: the key (1, 2025, 3) has no set id but matches set 9 through the projection,
            // so month 3 becomes 1 + 10 = 11. The key for month 4 names set 9 directly and becomes
            // 1 + 7 = 8. Both updates for details 2 in 2024 have no known set, so they need a new
            // yearly set.
            var root = TestDatabase.Tree(
                new EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation(10, new[] { RegisterKey(1, 2025, 3, null) }),
                new EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation(4, new[] { RegisterKey(2, 2024, 5, null) }),
                new EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation(6, new[] { RegisterKey(2, 2024, 5, null) }),
                new EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation(7, new[] { RegisterKey(1, 2025, 4, 9) }));

            _database.Commit(root.Apply(PayrollRegisterVisitor(), v => v.Root));

            var created = _database.Scalar("SELECT RecordId FROM EmployeePayrollCategoryRegisters WHERE EmployeePayrollDetailsId = 2 AND Year = 2024");
            Assert.Equal("3,11|4,8", _database.Rows("SELECT Month, Activity FROM EmployeePayrollCategoryRegister WHERE EmployeePayrollCategoryRegistersId = 9 ORDER BY Month"));
            // The new set has twelve monthly rows ordered by month, and only the sixth holds 4 + 6
            // = 10.
            Assert.Equal(
                "0|0|0|0|0|10|0|0|0|0|0|0",
                _database.Rows("SELECT Activity FROM EmployeePayrollCategoryRegister WHERE EmployeePayrollCategoryRegistersId = " + created + " ORDER BY Month"));
            // One row here shows that the two updates for details 2 in 2024 shared one created set
            // rather than making two.
            Assert.Equal(1, _database.Scalar("SELECT COUNT(*) FROM EmployeePayrollCategoryRegisters"));
        }

        [Fact]
        public void PayrollCategoryRegisterUpdateOutsideTheCurrentOrPreviousYearThrows()
        {
            // Year 2023 is neither the current year, 2025, nor the previous one.
            var root = TestDatabase.Tree(new EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation(1, new[] { RegisterKey(1, 2023, 0, null) }));

            // The exception comes from Apply itself, before anything is committed.
            Assert.Throws<HuxleyApplicationException>(() => root.Apply(PayrollRegisterVisitor(), v => v.Root));
        }

        [Fact]
        public void RemoveExistingEmployeePayrollDetailLineAddsAZeroLinePerMissingKey()
        {
            _database.Execute("INSERT INTO EmployeePayrollDetailsLine (EmployeePayrollDetailsId, PayrollCategoryId, Type, Amount) VALUES (1, 1, 0, 50)");
            Func<int, EmployeePayrollDetailsLineTypes, IEmployeePayrollDetailLineKey> key = (payrollCategoryId, type) =>
                TestDatabase.Key<IEmployeePayrollDetailLineKey>(new { EmployeePayrollDetailId = 1, PayrollCategoryId = payrollCategoryId, EmployeePayrollDetailsLineType = type });
            // The key (1, Standard) matches the seeded line. (2, BonusLift) appears in both
            // operations and (3, Standard) in one, so two lines should be added, one per missing
            // key.
            var root = TestDatabase.Tree(
                new EmployeePayrollDetailLineUpdatePayrollCategoryDatabaseOperation(new[] { key(1, EmployeePayrollDetailsLineTypes.Standard), key(2, EmployeePayrollDetailsLineTypes.BonusLift) }),
                new EmployeePayrollDetailLineUpdatePayrollCategoryDatabaseOperation(new[] { key(3, EmployeePayrollDetailsLineTypes.Standard), key(2, EmployeePayrollDetailsLineTypes.BonusLift) }));

            var mapped = root.Apply(new RemoveExistingEmployeePayrollDetailLineVisitor(_database.Context), v => v.Root);
            _database.Commit(mapped);

            // The mapped tree no longer holds the update operations; only the added lines reach
            // the commit.
            Assert.DoesNotContain(mapped.Children, child => child.Item is EmployeePayrollDetailLineUpdatePayrollCategoryDatabaseOperation);
            // The seeded line keeps 50 and empty Hours. The inserted BonusLift line gets Amount 0
            // and Hours 0, while the inserted Standard line gets Amount 0 and empty Hours.
            Assert.Equal("1,1,0,50,|1,2,1,0,0|1,3,0,0,", _database.Rows("SELECT EmployeePayrollDetailsId, PayrollCategoryId, Type, Amount, Hours FROM EmployeePayrollDetailsLine ORDER BY PayrollCategoryId"));
        }
    }
}
