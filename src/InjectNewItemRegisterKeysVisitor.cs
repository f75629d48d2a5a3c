/*
 * Before a tree of database command operations is visited, collects the item-register keys
 * targeted by batch update operations in the tree, looks them up through the item register query
 * repository, and adds a save operation for each key with no existing row as a child of the tree
 * passed in. A nested collector visitor records the update operations, and a nested comparer
 * matches keys by item id, year and month.
 */
using System.Collections.Generic;
using System.Linq;

using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.QueryRepository.Repositories;
using VALNEVIK.ARLive.Dynamic;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
	public class InjectNewItemRegisterKeysVisitor : ApplyVisitor<IDatabaseCommandOperation>
	{
		/// <summary>
		/// Only records operations during the walk; the keys are read through
		/// ItemRegisterEntityKeys once it is done.
		/// </summary>
		private class CollectExistingItemRegisterKeysVisitor : ApplyVisitor<IDatabaseCommandOperation>
		{
			private readonly List<UpdateBatchOnKeysOperation<ItemRegisterEntity, IItemRegisterKey>> _updateBatchOnItemRegisterEntities = new List<UpdateBatchOnKeysOperation<ItemRegisterEntity, IItemRegisterKey>>();

			public IItemRegisterKey[] ItemRegisterEntityKeys
			{
				get
				{
					// Copies each key's three fields into a fresh dynamic key and removes
					// duplicates with the comparer, so repeated targets of one item, year and
					// month give one key; rebuilt on every read.
					return _updateBatchOnItemRegisterEntities.
						SelectMany(g => g.Keys.Select(key => 
						{
							var instance = ARLiveDynamicType<IItemRegisterKey>.NewInstance();

							instance.ItemId = key.ItemId;
							instance.Year = key.Year;
							instance.Month = key.Month;

							return instance;
						})).
						Distinct(new ItemRegisterKeyComparer()).
						ToArray();
				}
			}

			public override void Apply(IDatabaseCommandOperation current)
			{
				// Matches this closed generic type and types derived from it; other update
				// operations are ignored.
				if (current is UpdateBatchOnKeysOperation<ItemRegisterEntity, IItemRegisterKey>)
				{
					this._updateBatchOnItemRegisterEntities.Add(current as UpdateBatchOnKeysOperation<ItemRegisterEntity, IItemRegisterKey>);
				}
			}
		}

		private readonly IExecutionContext _executionContext;
		/// <summary>
		/// Typed as the concrete repository class, so a substitute passed to the second constructor
		/// must be that class or derive from it.
		/// </summary>
		private readonly ItemRegisterQueryRepository _queryRepository;

		public InjectNewItemRegisterKeysVisitor(IExecutionContext executionContext) : this(executionContext, new ItemRegisterQueryRepository())
		{			
		}

		public InjectNewItemRegisterKeysVisitor(IExecutionContext executionContext, ItemRegisterQueryRepository queryRepository)
		{
			this._executionContext = executionContext;
			this._queryRepository = queryRepository;
		}

		public override bool BeforeStartingVisit(Tree<IDatabaseCommandOperation> _this)
		{
			var visitor = new CollectExistingItemRegisterKeysVisitor();

			var targetedEntityKeys = _this.Apply(visitor, g => g.ItemRegisterEntityKeys);

			// Only rows returned here count as existing; every other targeted key gets a new row
			// below.
			var existingItemRegisters = _queryRepository.GetItemRegisters(_executionContext, targetedEntityKeys).Values;

			var comparer = new ItemRegisterKeyComparer();

			// Deferred query, run once by the foreach; new rows leave the purchase and sold fields
			// null and start CostOfSales at zero.
			var saveOperations = 
				(from entityKey in targetedEntityKeys.Except(existingItemRegisters, comparer)
				 select new ItemRegisterEntity()
				 {
					 ItemId = entityKey.ItemId,
					 Year = entityKey.Year,
					 Month = entityKey.Month,
					 PurchaseUnits = null,
					 PurchaseAmount = null,
					 SoldUnits = null,
					 SoldAmount = null,
					 CostOfSales = 0
				 }).Select(g => new SaveEntityOperation<ItemRegisterEntity>(g));
			
			foreach (var saveOperation in saveOperations)
			{
				_this.AddChild(saveOperation);
			}

			return false;
		}

		private class ItemRegisterKeyComparer : IEqualityComparer<IItemRegisterKey>
		{
			public bool Equals(IItemRegisterKey x, IItemRegisterKey y)
			{
				// Both keys must be non-null; GetHashCode combines the same three fields, so equal
				// keys hash alike, as Distinct and Except require.
				return x.ItemId == y.ItemId && x.Year == y.Year && x.Month == y.Month;
			}

			public int GetHashCode(IItemRegisterKey key)
			{
				return key.ItemId.GetHashCode() ^ key.Year.GetHashCode() ^ key.Month.GetHashCode();
			}
		}
	}
}
