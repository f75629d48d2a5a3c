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
  /// Visitor that injects new JobCache entities
  /// </summary>
  public class InjectNewJobCacheKeysVisitor : ApplyVisitor<VALNEVIK.Huxley.API.Operations.IDatabaseCommandOperation>
  {
    /// <summary>
    /// Context and repository are only read inside BeforeStartingVisit, so one instance can serve
    /// repeated visits.
    /// </summary>
    private readonly IExecutionContext _executionContext;
    private readonly IJobCacheQueryRepository _queryRepository;

    /// <summary>
    /// Initializes a new instance of the <see cref="InjectNewJobCacheKeysVisitor"/> class.
    /// </summary>
    /// <param name="executionContext">The execution context.</param>
    public InjectNewJobCacheKeysVisitor(IExecutionContext executionContext)
      : this(executionContext, new JobCacheQueryRepository())
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InjectNewJobCacheKeysVisitor"/> class.
    /// </summary>
    /// <param name="executionContext">The execution context.</param>
    /// <param name="queryRepository">The query repository.</param>
    public InjectNewJobCacheKeysVisitor(IExecutionContext executionContext, IJobCacheQueryRepository queryRepository)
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
      // fetch all the JobCacheEntity primary key values that are in batch update commands scheduled for processing.
      var jobCacheEntityKeys = _this.Apply(new CollectExistingJobCacheKeysVisitor(), g => g.JobCacheEntityKeys);

      // retrieve all the corresponding JobCacheEntity projections currently in the database for the PKs provided.
      ICollection<VALNEVIK.Huxley.API.Projections.IJobCacheProjection> currentJobCacheEntities = _queryRepository.GetJobCaches(_executionContext, jobCacheEntityKeys).Values;

      // create a new save entity operation for any JobCacheEntity keys that don't exist yet.
      JobCacheKeyComparer missingJobCacheKeysComparer = new JobCacheKeyComparer();
      // Except compares updated keys against the loaded projections by JobId alone, so each key
      // without a stored row yields one new entity. Except also drops duplicates, though the keys
      // are already distinct. If no update batch targets JobCache, the key array is empty and
      // nothing is added.
      foreach (var missingSaveNewJobCacheOperation in from undefinedJobCacheKey in jobCacheEntityKeys.Except(currentJobCacheEntities, missingJobCacheKeysComparer)
                                                      select
                                                        new JobCacheEntity()
                                                        {
                                                          // Only the key is copied; all six amounts start at
                                                          // zero so the later batch update applies to a
                                                          // neutral row. For example, adding 50 to Income on a
                                                          // new job leaves Income at 50.
                                                          JobId = undefinedJobCacheKey.JobId,
                                                          Income = decimal.Zero,
                                                          Cost = decimal.Zero,
                                                          Expense = decimal.Zero,
                                                          Income13Period = decimal.Zero,
                                                          Cost13Period = decimal.Zero,
                                                          Expense13Period = decimal.Zero
                                                        } into newJobCacheEntity
                                                      select new SaveEntityOperation<JobCacheEntity>(newJobCacheEntity))
      {
        // The save operations are added as children of the tree being visited. This must happen
        // before the batch updates run, so each updated key has a row to change.
        _this.AddChild(missingSaveNewJobCacheOperation);
      }

      // Returning false lets the visit continue past this hook.
      return false;
    }

    /// <summary>
    /// Visits the <see cref="T:VALNEVIK.Huxley.Utilities.Core.ApplyVisitor`1" />.
    /// </summary>
    /// <param name="input">The input.</param>
    public override void Apply(VALNEVIK.Huxley.API.Operations.IDatabaseCommandOperation input)
    {
      // All work happens in BeforeStartingVisit, which returns false; this method is never meant
      // to do any work and throws if called.
      throw new NotImplementedException();
    }

    private class CollectExistingJobCacheKeysVisitor : ApplyVisitor<VALNEVIK.Huxley.API.Operations.IDatabaseCommandOperation>
    {
      /// <summary>
      /// Each access rebuilds the array from the gathered batches, so read it only after the
      /// visitor has walked the tree. Keys are copied into new projections holding just JobId, then
      /// made distinct by JobId, so the same job updated in two batches is looked up and created
      /// once.
      /// </summary>
      public VALNEVIK.Huxley.API.Projections.IJobCacheKey[] JobCacheEntityKeys
      {
        get
        {
          return _updateBatchOnJobCacheEntities.SelectMany(g => g.Keys.Select(key =>
          {
            var newJobCacheKey = ARLiveDynamicType<VALNEVIK.Huxley.API.Projections.IJobCacheKey>.NewInstance();
            newJobCacheKey.JobId = key.JobId;
            return newJobCacheKey;
          })).Distinct(new JobCacheKeyComparer()).ToArray();
        }
      }

      private readonly List<UpdateBatchOnKeysOperation<JobCacheEntity, VALNEVIK.Huxley.API.Projections.IJobCacheKey>> _updateBatchOnJobCacheEntities =
        new List<UpdateBatchOnKeysOperation<JobCacheEntity, VALNEVIK.Huxley.API.Projections.IJobCacheKey>>();

      public override void Apply(VALNEVIK.Huxley.API.Operations.IDatabaseCommandOperation current)
      {
        // Only batch updates keyed by IJobCacheKey on JobCacheEntity count; other operation types
        // in the tree are ignored.
        if (current is UpdateBatchOnKeysOperation<JobCacheEntity, VALNEVIK.Huxley.API.Projections.IJobCacheKey>)
        {
          _updateBatchOnJobCacheEntities.Add(current as UpdateBatchOnKeysOperation<JobCacheEntity, VALNEVIK.Huxley.API.Projections.IJobCacheKey>);
        }
      }
    }

    /// <summary>
    /// JobCache key comparer
    /// </summary>
    private class JobCacheKeyComparer : IEqualityComparer<VALNEVIK.Huxley.API.Projections.IJobCacheKey>
    {
      /// <summary>
      /// Determines whether the specified objects are equal.
      /// </summary>
      /// <param name="x">The first object to compare.</param>
      /// <param name="y">The second object to compare.</param>
      /// <returns>
      ///   <c>true</c> if the specified objects are equal; otherwise, <c>false</c>.
      /// </returns>
      public bool Equals(VALNEVIK.Huxley.API.Projections.IJobCacheKey x, VALNEVIK.Huxley.API.Projections.IJobCacheKey y)
      {
        // JobId is the whole key, so two keys match exactly when their JobId values are equal.
        return x.JobId == y.JobId;
      }

      /// <summary>
      /// Returns a hash code for the specified object.
      /// </summary>
      /// <param name="key">The key for which a hash code is to be returned.</param>
      /// <returns>
      /// A hash code for the specified object.
      /// </returns>
      public int GetHashCode(VALNEVIK.Huxley.API.Projections.IJobCacheKey key)
      {
        // Hashing must follow Equals, so only JobId feeds the hash.
        return key.JobId.GetHashCode();
      }
    }
  }
}
