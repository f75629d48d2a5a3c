/*
 * Before a tree of database command operations is visited, finds the entitlement-accrual rows that
 * carry-over update operations in the tree will touch, and creates any that are missing. A nested
 * collector visitor records every carry-over update operation. Its key property turns their keys
 * into distinct key objects, matched by payroll details id, entitlement payroll category id and
 * payroll year. Those keys go to the query repository. Each key with no returned row becomes a new
 * entity with zero carry-over, saved through an operation added as a child of the tree passed in.
 * The same nested comparer drives both the de-duplication and the existence check.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.ARLive.QueryRepository.Repositories;
using VALNEVIK.ARLive.Dynamic;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
	public class InjectNewEmployeePayrollDetailsEntitlementAccrualKeysVisitor : ApplyVisitor<IDatabaseCommandOperation>
	{
		/// <summary>
		/// Only records operations during the walk; the keys are read afterwards through
		/// EmployeePayrollDetailsEntitlementAccrualEntityKeys.
		/// </summary>
		private class CollectExistingEmployeePayrollDetailsEntitlementAccrualKeysVisitor : ApplyVisitor<IDatabaseCommandOperation>
		{
			private readonly List<EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation> _updateCarryOverDatabaseOperations = new List<EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation>();

			public IEmployeePayrollDetailsEntitlementAccrualKey[] EmployeePayrollDetailsEntitlementAccrualEntityKeys
			{
				get
				{
					// Copies the three key fields into fresh dynamic keys and removes duplicates
					// with the comparer, so two operations targeting the same details id, category
					// and year give one key; rebuilt on every read.
					return _updateCarryOverDatabaseOperations.
						SelectMany(g => g.Keys.Select(key =>
						{
							var instance = ARLiveDynamicType<IEmployeePayrollDetailsEntitlementAccrualKey>.NewInstance();

							instance.EmployeePayrollDetailsId = key.EmployeePayrollDetailsId;
							instance.EntitlementPayrollCategoryId = key.EntitlementPayrollCategoryId;
							instance.PayrollYear = key.PayrollYear;

							return instance;
						})).
						Distinct(new EmployeePayrollDetailsEntitlementAccrualKeyComparer()).
						ToArray();
				}
			}

			public override void Apply(IDatabaseCommandOperation current)
			{
				// Matches this operation type and types derived from it; all other operations in
				// the tree are ignored.
				if (current is EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation)
				{
					this._updateCarryOverDatabaseOperations.Add(current as EmployeePayrollDetailsEntitlementAccrualUpdateCarryOverDatabaseOperation);
				}
			}
		}

		private readonly IExecutionContext _executionContext;
		private readonly IEmployeePayrollDetailsEntitlementAccrualQueryRepository _queryRepository;

		public InjectNewEmployeePayrollDetailsEntitlementAccrualKeysVisitor(IExecutionContext executionContext)
			: this(executionContext, new EmployeePayrollDetailsEntitlementAccrualQueryRepository())
		{
		}

		public InjectNewEmployeePayrollDetailsEntitlementAccrualKeysVisitor(IExecutionContext executionContext, IEmployeePayrollDetailsEntitlementAccrualQueryRepository queryRepository)
		{
			// Both dependencies are required; a null argument throws ArgumentNullException naming
			// that parameter, before any field is set.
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

		public override bool BeforeStartingVisit(Tree<IDatabaseCommandOperation> _this)
		{
			var visitor = new CollectExistingEmployeePayrollDetailsEntitlementAccrualKeysVisitor();

			// The keys the carry-over updates target, gathered by walking the whole tree with the
			// collector.
			var targetedEntityKeys = _this.Apply(visitor, g => g.EmployeePayrollDetailsEntitlementAccrualEntityKeys);			

			// Only rows returned here count as existing; any other targeted key gets a new row
			// below.
			var existingEmployeePayrollDetailsEntitlementAccruals = _queryRepository.GetEmployeePayrollDetailsEntitlementAccruals(_executionContext, targetedEntityKeys).Values;

			var comparer = new EmployeePayrollDetailsEntitlementAccrualKeyComparer();

			// Deferred query, run once by the foreach; Except also drops repeated keys, and each
			// new row starts with CarryOver at zero.
			var saveOperations =
				(from entityKey in targetedEntityKeys.Except(existingEmployeePayrollDetailsEntitlementAccruals, comparer)
				 select new EmployeePayrollDetailsEntitlementAccrualEntity
				 {
					 EmployeePayrollDetailsId = entityKey.EmployeePayrollDetailsId,
					 EntitlementPayrollCategoryId = entityKey.EntitlementPayrollCategoryId,
					 PayrollYear = entityKey.PayrollYear,
					 CarryOver = 0
				 }).
				 Select(g => new SaveEntityOperation<EmployeePayrollDetailsEntitlementAccrualEntity>(g));

			foreach (var saveOperation in saveOperations)
			{
				_this.AddChild(saveOperation);
			}

			return false;
		}

		private class EmployeePayrollDetailsEntitlementAccrualKeyComparer : IEqualityComparer<IEmployeePayrollDetailsEntitlementAccrualKey>
		{
			public bool Equals(IEmployeePayrollDetailsEntitlementAccrualKey x, IEmployeePayrollDetailsEntitlementAccrualKey y)
			{
				// Both keys must be non-null; GetHashCode combines the same three fields, so equal
				// keys hash alike, as Distinct and Except require.
				return x.EmployeePayrollDetailsId == y.EmployeePayrollDetailsId && x.EntitlementPayrollCategoryId == y.EntitlementPayrollCategoryId && x.PayrollYear == y.PayrollYear;
			}

			public int GetHashCode(IEmployeePayrollDetailsEntitlementAccrualKey key)
			{
				return key.EmployeePayrollDetailsId.GetHashCode() ^ key.EntitlementPayrollCategoryId.GetHashCode() ^ key.PayrollYear.GetHashCode();
			}
		}
	}
}
