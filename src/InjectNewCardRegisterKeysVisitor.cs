/*
 * Before a tree of database command operations is visited, gathers the card-register keys targeted
 * by batch update operations in that tree, asks the query repository which of those rows exist,
 * and adds a save operation for each missing key as a child of the tree passed in. A nested
 * collector visitor records the matching update operations. A nested comparer judges keys equal by
 * card id, year and month, both when removing duplicates and when checking which keys exist.
 */
using System.Collections.Generic;
using System.Linq;

using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.QueryRepository.Repositories;
using VALNEVIK.ARLive.Dynamic;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
	public class InjectNewCardRegisterKeysVisitor : ApplyVisitor<IDatabaseCommandOperation>
	{
		/// <summary>
		/// Only records operations during the walk; the keys are read through
		/// CardRegisterEntityKeys once the walk is done.
		/// </summary>
		private class CollectExistingCardRegisterKeysVisitor : ApplyVisitor<IDatabaseCommandOperation>
		{
			private readonly List<UpdateBatchOnKeysOperation<CardRegisterEntity, ICardRegisterKey>> _updateBatchOnCardRegisterEntities = new List<UpdateBatchOnKeysOperation<CardRegisterEntity, ICardRegisterKey>>();

			public ICardRegisterKey[] CardRegisterEntityKeys
			{
				get
				{
					// Copies each key's three fields into a fresh dynamic key and removes
					// duplicates with the comparer, so two batches both targeting card 7, year
					// 2021, month 4 give one key; rebuilt on every read.
					return _updateBatchOnCardRegisterEntities.
						SelectMany(g => g.Keys.Select(key => 
						{
							var instance = ARLiveDynamicType<ICardRegisterKey>.NewInstance();

							instance.CardId = key.CardId;
							instance.Year = key.Year;
							instance.Month = key.Month;

							return instance;
						})).
						Distinct(new CardRegisterKeyComparer()).
						ToArray();
				}
			}

			public override void Apply(IDatabaseCommandOperation current)
			{
				// Matches this closed generic type and types derived from it; update operations
				// for other entity or key types are ignored.
				if (current is UpdateBatchOnKeysOperation<CardRegisterEntity, ICardRegisterKey>)
				{
					this._updateBatchOnCardRegisterEntities.Add(current as UpdateBatchOnKeysOperation<CardRegisterEntity, ICardRegisterKey>);
				}
			}
		}

		private readonly IExecutionContext _executionContext;
		private readonly ICardRegisterQueryRepository _queryRepository;

		public InjectNewCardRegisterKeysVisitor(IExecutionContext executionContext) : this(executionContext, new CardRegisterQueryRepository())
		{			
		}

		public InjectNewCardRegisterKeysVisitor(IExecutionContext executionContext, ICardRegisterQueryRepository queryRepository)
		{
			this._executionContext = executionContext;
			this._queryRepository = queryRepository;
		}

		public override bool BeforeStartingVisit(Tree<IDatabaseCommandOperation> _this)
		{
			var visitor = new CollectExistingCardRegisterKeysVisitor();

			// These are the keys the batch updates target, not rows known to exist.
			var targetedEntityKeys = _this.Apply(visitor, g => g.CardRegisterEntityKeys);

			// Only rows returned here count as existing; every other targeted key gets a new row
			// below.
			var existingCardRegisters = _queryRepository.GetCardRegisters(_executionContext, targetedEntityKeys).Values;

			var comparer = new CardRegisterKeyComparer();

			// Deferred query, run once by the foreach; Except also drops repeated keys, and new
			// rows start with Activity and Adjustment at zero.
			var saveOperations = 
				(from entityKey in targetedEntityKeys.Except(existingCardRegisters, comparer)	
				 select new CardRegisterEntity()
				 {
					 CardId = entityKey.CardId,
					 Year = entityKey.Year,
					 Month = entityKey.Month,
					 Activity = 0,
					 Adjustment = 0
				 }).Select(g => new SaveEntityOperation<CardRegisterEntity>(g));
			
			foreach (var saveOperation in saveOperations)
			{
				_this.AddChild(saveOperation);
			}

			return false;
		}

		private class CardRegisterKeyComparer : IEqualityComparer<ICardRegisterKey>
		{
			/// <summary>
			/// Both keys must be non-null; GetHashCode combines the same three fields, so equal
			/// keys hash alike, as Distinct and Except require.
			/// </summary>
			public bool Equals(ICardRegisterKey x, ICardRegisterKey y)
			{
				return x.CardId == y.CardId && x.Year == y.Year && x.Month == y.Month;
			}

			public int GetHashCode(ICardRegisterKey key)
			{
				return key.CardId.GetHashCode() ^ key.Year.GetHashCode() ^ key.Month.GetHashCode();
			}
		}
	}
}
