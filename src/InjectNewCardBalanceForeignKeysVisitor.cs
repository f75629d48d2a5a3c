/*
 * Before the tree is visited, this collects the card id and foreign currency id pairs from
 * CardBalanceForeignUpdateDatabaseOperation nodes. It then asks the query repository for the card
 * balance foreign records matching those pairs. For each pair the repository does not return, it
 * adds a save operation to the tree that creates a CardBalanceForeignEntity with zero balances. A
 * nested collector visitor gathers the update operations. A comparer defines pair equality for
 * both deduplication and the set difference against the existing records. The per-node Apply does
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.ARLive.QueryRepository.Repositories;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
  public class InjectNewCardBalanceForeignKeysVisitor : ApplyVisitor<IDatabaseCommandOperation>
  {
    private readonly IExecutionContext _executionContext;

    private class CollectExistingCardBalanceForeignKeysVisitor : ApplyVisitor<IDatabaseCommandOperation>
    {
      /// <summary>
      /// This is filled by Apply during one traversal; a new collector is created for each
      /// BeforeStartingVisit call.
      /// </summary>
      private readonly List<CardBalanceForeignUpdateDatabaseOperation> _updateCardBalanceForeignOperations =
        new List<CardBalanceForeignUpdateDatabaseOperation>();

      /// <summary>
      /// Each access builds new dynamic key objects from the stored operations and removes
      /// duplicates with the pair comparer. For example, updates for (card 3, currency 2) twice and
      /// (3, 5) once give two keys.
      /// </summary>
      public ICardBalanceForeignKey[] CardBalanceForeignEntityKeys
      {
        get
        {
          return
            this._updateCardBalanceForeignOperations.Select(key =>
                                                        {
                                                          var cardBalanceForeignKey = ARLiveDynamicType<ICardBalanceForeignKey>.NewInstance();
                                                          cardBalanceForeignKey.CardId = key.CardId;
                                                          cardBalanceForeignKey.ForeignCurrencyId = key.ForeignCurrencyId;
                                                          return cardBalanceForeignKey;
                                                        }).Distinct(new CardBalanceForeignKeyComparer()).ToArray();
        }
      }

      #region Overrides of ApplyVisitor<IDatabaseCommandOperation>

      public override void Apply(IDatabaseCommandOperation current)
      {
        // Other operation types are ignored.
        if(current is CardBalanceForeignUpdateDatabaseOperation)
        {
          this._updateCardBalanceForeignOperations.Add(current as CardBalanceForeignUpdateDatabaseOperation);
        }
      }

      #endregion
    }

    private class CardBalanceForeignKeyComparer : IEqualityComparer<ICardBalanceForeignKey>
    {
      #region IEqualityComparer<ICardBalanceForeignKey> Members

      /// <summary>
      /// Two keys are equal when both ids match. The XOR hash makes (1, 2) and (2, 1) share hash 3,
      /// but Equals still tells them apart.
      /// </summary>
      public bool Equals(ICardBalanceForeignKey x, ICardBalanceForeignKey y)
      {
        return (x.CardId == y.CardId) && (x.ForeignCurrencyId == y.ForeignCurrencyId);
      }

      public int GetHashCode(ICardBalanceForeignKey key)
      {
        return key.CardId.GetHashCode() ^ key.ForeignCurrencyId.GetHashCode();
      }

      #endregion
    }

    private readonly ICardBalanceForeignQueryRepository _queryRepository;

    public InjectNewCardBalanceForeignKeysVisitor(IExecutionContext executionContext,
                                                  ICardBalanceForeignQueryRepository queryRepository)
    {
      this._executionContext = executionContext;
      this._queryRepository = queryRepository;
    }

    /// <summary>
    /// Uses a new CardBalanceForeignQueryRepository as the default repository.
    /// </summary>
    public InjectNewCardBalanceForeignKeysVisitor(IExecutionContext executionContext)
      : this(executionContext, new CardBalanceForeignQueryRepository()) {}

    #region Overrides of ApplyVisitor<IDatabaseCommandOperation>

    public override bool BeforeStartingVisit(Tree<IDatabaseCommandOperation> _this)
    {
      var cardForeignKeyCollector = new CollectExistingCardBalanceForeignKeysVisitor();
      var cardBalanceForeignEntityKeys = _this.Apply(cardForeignKeyCollector, g => g.CardBalanceForeignEntityKeys);

      var cardBalanceForeignProjections =
        this._queryRepository.GetCardBalanceForeign(this._executionContext, cardBalanceForeignEntityKeys).Values;

      var cardBalanceForeignKeyComparer = new CardBalanceForeignKeyComparer();

      // Except returns the distinct collected keys that are not among the repository's results.
      // For example, with keys (3, 2) and (3, 5) and only (3, 2) returned, one entity is saved,
      // for (3, 5), with all three balances set to 0.
      var saveOperations = cardBalanceForeignEntityKeys.Except(cardBalanceForeignProjections, cardBalanceForeignKeyComparer).Select(
        key => new CardBalanceForeignEntity
               {
                 CardId = key.CardId,
                 ForeignCurrencyId = key.ForeignCurrencyId,
                 ConversionOpeningBalanceForeign = 0,
                 CurrentBalanceForeign = 0,
                 CurrentBalanceLocal = 0
               }).Select(entity => new SaveEntityOperation<CardBalanceForeignEntity>(entity));

      // Enumerating here runs the lazy Except/Select chain, so entities are created only at this
      // point.
      foreach(var op in saveOperations)
      {
        _this.AddChild(op);
      }

      return false;
    }

    public override void Apply(IDatabaseCommandOperation input)
    {
    }

    #endregion
  }
}
