/*
 * Takes each update-payroll-category operation out of a visited command tree, putting a null
 * operation in its place. After the visit it saves a zero-amount detail line for each collected
 * key the repository does not already report. Map collects the operations, and the
 * EmployeePayrollDetailLineKeys property flattens their keys into fresh dynamic key objects
 * without duplicates. AfterFinishingVisit then queries the repository once with those keys and
 * adds one save operation per missing line to the root. Keys match on detail id and payroll
 * category only; line type is not compared.
 */
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.ARLive.QueryRepository.Repositories;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    public class RemoveExistingEmployeePayrollDetailLineVisitor : MapVisitor<IDatabaseCommandOperation, IDatabaseCommandOperation>
    {
        /// <summary>
        /// Filled by Map during the visit and consumed by AfterFinishingVisit through
        /// EmployeePayrollDetailLineKeys.
        /// </summary>
        private readonly List<EmployeePayrollDetailLineUpdatePayrollCategoryDatabaseOperation> _updateEmployeePayrollDetailLineOperations =
            new List<EmployeePayrollDetailLineUpdatePayrollCategoryDatabaseOperation>();

        private readonly IExecutionContext _executionContext;
        private readonly IEmployeePayrollDetailQueryRepository _queryRepository;

        /// <summary>
        /// Supplies a new EmployeePayrollDetailQueryRepository; the second constructor accepts any
        /// other repository.
        /// </summary>
        public RemoveExistingEmployeePayrollDetailLineVisitor(IExecutionContext executionContext) :
            this(executionContext, new EmployeePayrollDetailQueryRepository())
        {
        }

        public RemoveExistingEmployeePayrollDetailLineVisitor(IExecutionContext executionContext,
            IEmployeePayrollDetailQueryRepository queryRepository)
        {
            if (executionContext == null)
            {
                throw new ArgumentNullException("executionContext");
            }
            if (queryRepository == null)
            {
                throw new ArgumentNullException("queryRepository");
            }

            this._executionContext = executionContext;
            this._queryRepository = queryRepository;
        }

        /// <summary>
        /// Builds a new key object for every key of every collected operation, copying its three
        /// fields, then drops duplicates by detail id and category. Example: keys (5, 12,
        /// BonusLift) and (5, 12, another type) reduce to whichever comes first, because line type
        /// is ignored.
        /// </summary>
        private IEmployeePayrollDetailLineKey[] EmployeePayrollDetailLineKeys
        {
            get
            {
                return
                    _updateEmployeePayrollDetailLineOperations.SelectMany(
                        g =>
                        g.Keys.Select(key =>
                        {
                            IEmployeePayrollDetailLineKey result = ARLiveDynamicType<IEmployeePayrollDetailLineKey>.NewInstance();
                            result.EmployeePayrollDetailId = key.EmployeePayrollDetailId;
                            result.PayrollCategoryId = key.PayrollCategoryId;
                            result.EmployeePayrollDetailsLineType = key.EmployeePayrollDetailsLineType;

                            return result;
                        }))
                    .Distinct(new EmployeePayrollDetailLineKeyComparer())
                    .ToArray();
            }
        }

        public override IDatabaseCommandOperation Map(IDatabaseCommandOperation input)
        {
            if (input is EmployeePayrollDetailLineUpdatePayrollCategoryDatabaseOperation)
            {
                _updateEmployeePayrollDetailLineOperations.Add(input as EmployeePayrollDetailLineUpdatePayrollCategoryDatabaseOperation);
                return new NullDatabaseCommandOperation();
            }
            else
            {
                return input;
            }
        }

        public override void AfterFinishingVisit(Tree<IDatabaseCommandOperation> root)
        {
            // Read once into a local because the property rebuilds the array on every read, and
            // the same array must feed both the query and the Except below.
            IEmployeePayrollDetailLineKey[] entityKeys = EmployeePayrollDetailLineKeys;
            IList<IEmployeePayrollDetailLineKey> entityPayrollCategories = _queryRepository.GetEmployeePayrollDetailLinePayrollCategories(_executionContext, entityKeys);

            // Except keeps the keys the repository did not return, compared by detail id and
            // category. Each kept key becomes a line with amount 0, with hours 0 for BonusLift
            // lines and null for every other type.
            var operations =
                entityKeys
                    .Except(entityPayrollCategories, new EmployeePayrollDetailLineKeyComparer())
                    .Select(g => new EmployeePayrollDetailsLineEntity
                    {
                        Type = (int)g.EmployeePayrollDetailsLineType,
                        EmployeePayrollDetailsId = g.EmployeePayrollDetailId,
                        PayrollCategoryId = g.PayrollCategoryId,
                        Amount = 0.00m,
                        Hours = g.EmployeePayrollDetailsLineType == Huxley.API.Enums.EmployeePayrollDetailsLineTypes.BonusLift ? 0.00m : (decimal?)null
                    })
                    .Select(g => new SaveEntityOperation<EmployeePayrollDetailsLineEntity>(g));
            
            // The query is lazy and is enumerated only here, so each save operation is built as it
            // is attached to the root.
            foreach (var op in operations)
            {
                this.Root.AddChild(op);
            }
        }

        /// <summary>
        /// Equals and GetHashCode both use only detail id and category, which keeps them consistent
        /// for Distinct and Except.
        /// </summary>
        private class EmployeePayrollDetailLineKeyComparer : IEqualityComparer<IEmployeePayrollDetailLineKey>
        {
            public bool Equals(IEmployeePayrollDetailLineKey x, IEmployeePayrollDetailLineKey y)
            {
                return x.EmployeePayrollDetailId == y.EmployeePayrollDetailId && x.PayrollCategoryId == y.PayrollCategoryId;
            }

            public int GetHashCode(IEmployeePayrollDetailLineKey key)
            {
                return (key.EmployeePayrollDetailId.GetHashCode() ^ key.PayrollCategoryId.GetHashCode());
            }
        }
    }
}
