/*
 * Rewrites payroll category register activity updates so each one touches exactly one register,
 * and creates registers that do not exist yet. Before the visit, a nested collector gathers every
 * update-activity operation. Map then replaces each of them with a null operation, so the
 * originals leave the output tree. After the visit, each key of each gathered operation is
 * re-added under the root with that operation's delta. This happens directly when the key has a
 * register id or one is found among the registers passed in. Otherwise the deltas are summed into
 * new year registers with twelve month rows. BeforeStartingVisit must run before Map, or nothing
 * is gathered.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.Huxley.API;
using VALNEVIK.Huxley.API.Entities.PayrollAU;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    public class InjectNewEmployeePayrollCategoryRegisterUpdateActivityVisitor : MapVisitor<IDatabaseCommandOperation, IDatabaseCommandOperation>
    {
        private readonly IPayrollSettingsProjection _payrollSettings;

        /// <summary>
        /// Registers passed in, indexed by the packed key from CreateEmployeePaymentHistoryKey; a
        /// later register with the same key replaces an earlier one.
        /// </summary>
        private readonly IDictionary<ulong, IEmployeePayrollCategoryRegistersProjection> _existingKeys;

        private IList<EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation> _gatheredOperations = new List<EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation>();

        public InjectNewEmployeePayrollCategoryRegisterUpdateActivityVisitor(IPayrollSettingsProjection payrollSettings, IList<IEmployeePayrollCategoryRegistersProjection> payrollHistories)
        {
            if (payrollSettings == null)
            {
                throw new ArgumentNullException("payrollSettings");
            }

            if (payrollHistories == null)
            {
                throw new ArgumentNullException("payrollHistories");
            }

            _payrollSettings = payrollSettings;
            _existingKeys = new Dictionary<ulong, IEmployeePayrollCategoryRegistersProjection>(payrollHistories.Count);
            foreach (var payrollHistory in payrollHistories)
            {
                var key = CreateEmployeePaymentHistoryKey(payrollHistory.EmployeePayrollDetailsId, payrollHistory.PayrollCategoryId, payrollHistory.Year);
                _existingKeys[key] = payrollHistory;
            }
        }

        /// <summary>
        /// Packs the three values into one number: details id shifted 32 bits, plus category id
        /// shifted 16 bits, plus the year. For details 1, category 2, year 3 the key is 4294967296
        /// + 131072 + 3 = 4295098371.
        /// </summary>
        private static ulong CreateEmployeePaymentHistoryKey(int employeePayrollDetailsId, int payrollCategoryId, int payrollYear)
        {
            return ((ulong)employeePayrollDetailsId << 32) + ((ulong)payrollCategoryId << 16) + (ulong)payrollYear;
        }

        public override bool BeforeStartingVisit(Tree<IDatabaseCommandOperation> root)
        {
            // Takes over the collector's own list, gathered from the whole tree before Map turns
            // those operations into null operations.
            _gatheredOperations = root.Apply(new CollectExistingEmployeePayrollCategoryRegisterKeysVisitor(), g => g.EmployeePayrollCategoryRegisterOperations);
            return true;
        }

        public override IDatabaseCommandOperation Map(IDatabaseCommandOperation input)
        {
            if (input is EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation)
            {
                // The gathered operation is rebuilt in AfterFinishingVisit, so here it is only
                // removed.
                return new NullDatabaseCommandOperation();
            }

            return input;
        }

        public override void AfterFinishingVisit(Tree<IDatabaseCommandOperation> root)
        {
            var newOperations = new List<Tuple<IEmployeePayrollCategoryRegisterKey, decimal>>();
            var currentYear = _payrollSettings.CurrentYear;
            var previousYear = currentYear - 1;
            foreach (var current in _gatheredOperations)
            {
                foreach (var key in current.Keys)
                {
                    // A key outside the two allowed years fails the whole pass, even after earlier
                    // keys were already added to the root.
                    if (key.Year != currentYear && key.Year != previousYear)
                    {
                        throw new HuxleyApplicationException("The database operation 'EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation' must be in the current or previous payroll years.");
                    }

                    // Keys that already carry a register id are added back under the root as they
                    // are.
                    if (key.EmployeePayrollCategoryRegistersId == null)
                    {
                        var uniqueKey = CreateEmployeePaymentHistoryKey(key.EmployeePayrollDetailsId, key.PayrollCategoryId, key.Year);
                        IEmployeePayrollCategoryRegistersProjection existingRegister;
                        if (_existingKeys.TryGetValue(uniqueKey, out existingRegister))
                        {
                            // The found id is written onto the key itself. The key is then sent
                            // alone with the full delta of its operation, so an operation with
                            // three keys becomes three single-key operations, each with the same
                            // delta.
                            key.EmployeePayrollCategoryRegistersId = existingRegister.Id;
                            Root.AddChild(new EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation(current.Delta, new[] { key }));
                        }
                        else
                        {
                            // No register yet, so the key is held back and keys for the same month
                            // can be summed into one new register row.
                            newOperations.Add(new Tuple<IEmployeePayrollCategoryRegisterKey, decimal>(key, current.Delta));
                        }
                    }
                    else
                    {
                        Root.AddChild(new EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation(current.Delta, new[] { key }));
                    }
                }
            }

            // Collect all activity per payroll category/year/timesheet line
            var groupedActivities = newOperations
                .GroupBy(operation => new { operation.Item1.EmployeePayrollDetailsId, operation.Item1.PayrollCategoryId, operation.Item1.PayrollCategoryType, operation.Item1.Year, operation.Item1.Month })
                .Select(g => new { Key = g.Key, Activity = g.Sum(x => x.Item2) })
                .ToList();

            // Collect all created keys per payroll category/year/timesheet line
            var payrollYearCategories = new HashSet<IEmployeePayrollCategoryRegisterKey>(new EmployeePayrollCategoryRegistersKeyComparer());
            // Groups summed above: e.g. two pending keys with the same details, category, type,
            // year and month and deltas 10 and 5 give one group with activity 15. Each group
            // yields a key without a month. The comparer matches details id, category id and year
            // only, so groups that differ in month or type share one key, and the first one added
            // is kept.
            foreach (var groupedActivity in groupedActivities)
            {
                var employeePayrollCategoryRegisterKey = ARLiveDynamicType<IEmployeePayrollCategoryRegisterKey>.NewInstance();
                employeePayrollCategoryRegisterKey.EmployeePayrollDetailsId = groupedActivity.Key.EmployeePayrollDetailsId;
                employeePayrollCategoryRegisterKey.PayrollCategoryId = groupedActivity.Key.PayrollCategoryId;
                employeePayrollCategoryRegisterKey.PayrollCategoryType = groupedActivity.Key.PayrollCategoryType;
                employeePayrollCategoryRegisterKey.Year = groupedActivity.Key.Year;
                payrollYearCategories.Add(employeePayrollCategoryRegisterKey);
            }

            // Create registers for year / payroll category / timesheet line
            foreach (var yearRegister in payrollYearCategories)
            {
                var yearRegisterSet = new EmployeePayrollCategoryRegistersEntity
                {
                    EmployeePayrollDetailsId = yearRegister.EmployeePayrollDetailsId,
                    PayrollCategoryId = yearRegister.PayrollCategoryId,
                    PayrollCategoryType = (int)yearRegister.PayrollCategoryType,
                    Year = yearRegister.Year
                };

                // One new year register is saved per distinct details/category/year, and its month
                // rows are added to this same entity below.
                Root.AddChild(new SaveEntityOperation<EmployeePayrollCategoryRegistersEntity>(yearRegisterSet));

                // Month groups are matched on type as well, so only groups with the kept key's
                // type become rows of this register.
                foreach (var monthActivity in groupedActivities.Where(g => g.Key.EmployeePayrollDetailsId == yearRegister.EmployeePayrollDetailsId && g.Key.PayrollCategoryId == yearRegister.PayrollCategoryId && g.Key.PayrollCategoryType == yearRegister.PayrollCategoryType && g.Key.Year == yearRegister.Year).ToList())
                {
                    var monthRegister = new EmployeePayrollCategoryRegisterEntity
                    {
                        Month = monthActivity.Key.Month,
                        Activity = monthActivity.Activity,
                        Adjustment = 0
                    };

                    yearRegisterSet.EmployeePayrollCategoryRegisters.Add(monthRegister);
                }

                // Employees might not have data for all the periods, so fill in the missing ones.
                foreach (var missingPeriod in Enumerable.Range(0, 12).Except(yearRegisterSet.EmployeePayrollCategoryRegisters.Select(r => r.Month)))
                {
                    // Months run 0 to 11. For example, activity in months 0 and 3 leaves ten zero
                    // rows for months 1, 2 and 4 to 11, so months 0 to 11 are all present.
                    var monthRegister = new EmployeePayrollCategoryRegisterEntity
                    {
                        Month = missingPeriod,
                        Activity = 0,
                        Adjustment = 0
                    };

                    yearRegisterSet.EmployeePayrollCategoryRegisters.Add(monthRegister);
                }
            }
        }

        private class CollectExistingEmployeePayrollCategoryRegisterKeysVisitor : ApplyVisitor<IDatabaseCommandOperation>
        {
            public IList<EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation> EmployeePayrollCategoryRegisterOperations
            {
                // Returns the live list, not a copy; the outer visitor keeps it as its own
                // gathered list.
                get { return _updateEmployeePayrollCategoryRegisterOperations; }
            }

            public override void Apply(IDatabaseCommandOperation current)
            {
                if (current is EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation)
                {
                    _updateEmployeePayrollCategoryRegisterOperations.Add(current as EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation);
                }
            }

            private readonly List<EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation>
                _updateEmployeePayrollCategoryRegisterOperations = new List<EmployeePayrollCategoryRegisterUpdateActivityDatabaseOperation>();
        }

        private class EmployeePayrollCategoryRegistersKeyComparer : IEqualityComparer<IEmployeePayrollCategoryRegisterKey>
        {
            /// <summary>
            /// Type and month are left out, so keys that differ only in those are equal.
            /// </summary>
            public bool Equals(IEmployeePayrollCategoryRegisterKey x, IEmployeePayrollCategoryRegisterKey y)
            {
                return x.EmployeePayrollDetailsId == y.EmployeePayrollDetailsId &&
                       x.PayrollCategoryId == y.PayrollCategoryId &&
                       x.Year == y.Year;
            }

            public int GetHashCode(IEmployeePayrollCategoryRegisterKey key)
            {
                // XORs only the three compared fields, so equal keys hash alike.
                return key.EmployeePayrollDetailsId.GetHashCode() ^ key.PayrollCategoryId.GetHashCode() ^ key.Year.GetHashCode();
            }
        }
    }
}
