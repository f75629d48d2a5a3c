using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.ARLive.QueryRepository.Repositories;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;
using System;
using System.Collections.Generic;
using System.Linq;


namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
  /// <summary>
  /// Visitor that injects new JobBalance entities
  /// </summary>
  public class InjectNewJobBalanceKeysVisitor : ApplyVisitor<VALNEVIK.Huxley.API.Operations.IDatabaseCommandOperation>
  {
    /// <summary>
    /// Context and repository are kept for the single lookup made in BeforeStartingVisit.
    /// </summary>
    private readonly IExecutionContext _executionContext;
    private readonly IJobBalanceQueryRepository _queryRepository;

    /// <summary>
    /// Initializes a new instance of the <see cref="InjectNewJobBalanceKeysVisitor"/> class.
    /// </summary>
    /// <param name="executionContext">The execution context.</param>
    public InjectNewJobBalanceKeysVisitor(IExecutionContext executionContext)
      : this(executionContext, new JobBalanceQueryRepository())
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InjectNewJobBalanceKeysVisitor"/> class.
    /// </summary>
    /// <param name="executionContext">The execution context.</param>
    /// <param name="queryRepository">The query repository.</param>
    public InjectNewJobBalanceKeysVisitor(IExecutionContext executionContext, IJobBalanceQueryRepository queryRepository)
    {
      _executionContext = executionContext;
      _queryRepository = queryRepository;
    }

    /// <summary>
    /// Allows the <see cref="T:VALNEVIK.Huxley.Utilities.Core.ApplyVisitor`1" /> to access the start tree item before it is visited
    /// </summary>
    /// <param name="_this">The start tree item before it is visited.</param>
    /// <returns>
    ///   <c>true</c> if the accept operation should finish, <c>false</c> if it should continue.
    /// </returns>
    public override bool BeforeStartingVisit(Tree<VALNEVIK.Huxley.API.Operations.IDatabaseCommandOperation> _this)
    {
      // fetch all the JobBalanceEntity primary key values that are in batch update commands scheduled for processing.
      var jobBalanceEntityKeys = _this.Apply(new CollectExistingJobBalanceKeysVisitor(), g => g.JobBalanceEntityKeys);

      // retrieve all the corresponding JobBalanceEntity projections currently in the database for the PKs provided.
      ICollection<VALNEVIK.Huxley.API.Projections.IJobBalanceProjection> currentJobBalanceEntities = _queryRepository.GetJobBalances(_executionContext, jobBalanceEntityKeys).Values;

      // create a new save entity operation for any JobBalanceEntity keys that don't exist yet.
      JobBalanceKeyComparer missingJobBalanceKeysComparer = new JobBalanceKeyComparer();
      // A balance row is identified by JobId and AccountId. Keys with no matching loaded
      // projection get a new entity. An empty key set means no lookup results and no saves.
      foreach (var missingSaveNewJobBalanceOperation in from undefinedJobBalanceKey in jobBalanceEntityKeys.Except(currentJobBalanceEntities, missingJobBalanceKeysComparer)
                                                      select
                                                        new JobBalanceEntity()
                                                        {
                                                          // Opening and current balance start at zero, so an
                                                          // update to the current balance on a new pair starts
                                                          // from nothing. For example, adding 120 leaves
                                                          // CurrentBalance at 120.
                                                          JobId = undefinedJobBalanceKey.JobId,
                                                          AccountId = undefinedJobBalanceKey.AccountId,
                                                          OpeningBalance = decimal.Zero,
                                                          CurrentBalance = decimal.Zero
                                                        } into newJobBalanceEntity
                                                        select new SaveEntityOperation<JobBalanceEntity>(newJobBalanceEntity))
      {
        // The saves are added to the visited tree so that balance rows exist before the balance
        // updates run against them.
        _this.AddChild(missingSaveNewJobBalanceOperation);
      }

      // False keeps the visit going after the injection.
      return false;
    }

    /// <summary>
    /// Visits the <see cref="T:VALNEVIK.Huxley.Utilities.Core.ApplyVisitor`1" />.
    /// </summary>
    /// <param name="input">The input.</param>
    public override void Apply(VALNEVIK.Huxley.API.Operations.IDatabaseCommandOperation input)
    {
      // All work is done in BeforeStartingVisit; this method throws if it is ever called.
      throw new NotImplementedException();
    }

    private class CollectExistingJobBalanceKeysVisitor : ApplyVisitor<VALNEVIK.Huxley.API.Operations.IDatabaseCommandOperation>
    {
      /// <summary>
      /// Each read rebuilds the array from the collected operations, so it is only complete after
      /// the tree is visited. A job and account pair touched by several updates yields one key.
      /// </summary>
      public VALNEVIK.Huxley.API.Projections.IJobBalanceKey[] JobBalanceEntityKeys
      {
        get
        {
          return _updateJobBalanceOperations.SelectMany(g => g.Keys.Select(key =>
          {
            var newJobBalanceKey = ARLiveDynamicType<VALNEVIK.Huxley.API.Projections.IJobBalanceKey>.NewInstance();
            newJobBalanceKey.JobId = key.JobId;
            newJobBalanceKey.AccountId = key.AccountId;
            return newJobBalanceKey;
          })).Distinct(new JobBalanceKeyComparer()).ToArray();
        }
      }

      private readonly List<JobBalanceUpdateCurrentBalanceDatabaseOperation> _updateJobBalanceOperations =
        new List<JobBalanceUpdateCurrentBalanceDatabaseOperation>();

      public override void Apply(VALNEVIK.Huxley.API.Operations.IDatabaseCommandOperation current)
      {
        // Unlike the other two visitors, this one collects the dedicated current-balance update
        // operation rather than a generic batch update.
        if (current is JobBalanceUpdateCurrentBalanceDatabaseOperation)
        {
          _updateJobBalanceOperations.Add(current as JobBalanceUpdateCurrentBalanceDatabaseOperation);
        }
      }
    }

    /// <summary>
    /// JobBalance key comparer
    /// </summary>
    private class JobBalanceKeyComparer : IEqualityComparer<VALNEVIK.Huxley.API.Projections.IJobBalanceKey>
    {
      /// <summary>
      /// Determines whether the specified objects are equal.
      /// </summary>
      /// <param name="x">The first object to compare.</param>
      /// <param name="y">The second object to compare.</param>
      /// <returns>
      ///   <c>true</c> if the specified objects are equal; otherwise, <c>false</c>.
      /// </returns>
      public bool Equals(VALNEVIK.Huxley.API.Projections.IJobBalanceKey x, VALNEVIK.Huxley.API.Projections.IJobBalanceKey y)
      {
        // Year and month play no part here; a balance is per job and account only.
        return x.JobId == y.JobId && x.AccountId == y.AccountId;
      }

      /// <summary>
      /// Returns a hash code for the specified object.
      /// </summary>
      /// <param name="key">The key for which a hash code is to be returned.</param>
      /// <returns>
      /// A hash code for the specified object.
      /// </returns>
      public int GetHashCode(VALNEVIK.Huxley.API.Projections.IJobBalanceKey key)
      {
        // XOR of the two part hashes is consistent with Equals. Swapped values, such as job 1
        // account 2 and job 2 account 1, hash the same but still compare unequal.
        return key.JobId.GetHashCode() ^ key.AccountId.GetHashCode();
      }
    }
  }
}
