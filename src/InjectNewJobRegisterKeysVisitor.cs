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
  /// Visitor that injects new JobRegister entities
  /// </summary>
  public class InjectNewJobRegisterKeysVisitor : ApplyVisitor<VALNEVIK.Huxley.API.Operations.IDatabaseCommandOperation>
  {
    /// <summary>
    /// Both fields are set once in the constructor and only read afterwards.
    /// </summary>
    private readonly IExecutionContext _executionContext;
    private readonly IJobRegisterQueryRepository _queryRepository;

    /// <summary>
    /// Initializes a new instance of the <see cref="InjectNewJobRegisterKeysVisitor"/> class.
    /// </summary>
    /// <param name="executionContext">The execution context.</param>
    public InjectNewJobRegisterKeysVisitor(IExecutionContext executionContext)
      : this(executionContext, new JobRegisterQueryRepository())
    {

    }

    /// <summary>
    /// Initializes a new instance of the <see cref="InjectNewJobRegisterKeysVisitor"/> class.
    /// </summary>
    /// <param name="executionContext">The execution context.</param>
    /// <param name="queryRepository">The query repository.</param>
    public InjectNewJobRegisterKeysVisitor(IExecutionContext executionContext, IJobRegisterQueryRepository queryRepository)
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
      // fetch all the JobRegisterEntity primary key values that are in batch update commands scheduled for processing.
      var jobRegisterEntityKeys = _this.Apply(new CollectExistingJobRegisterKeysVisitor(), g => g.JobRegisterEntityKeys);

      // retrieve all the corresponding JobRegisterEntity projections currently in the database for the PKs provided.
      ICollection<VALNEVIK.Huxley.API.Projections.IJobRegisterProjection> currentJobRegisterEntities = _queryRepository.GetJobRegisters(_executionContext, jobRegisterEntityKeys).Values;

      // create a new save entity operation for any JobRegisterEntity keys that don't exist yet.
      JobRegisterKeyComparer missingJobRegisterKeysComparer = new JobRegisterKeyComparer();
      // A register row is identified by job, account, year and month together. A key is new when
      // no loaded projection matches all four. The same job and account in another month still
      // counts as missing, so it gets its own zero row.
      foreach (var missingSaveNewJobRegisterOperation in from undefinedJobRegisterKey in jobRegisterEntityKeys.Except(currentJobRegisterEntities, missingJobRegisterKeysComparer)
                                                      select
                                                        new JobRegisterEntity()
                                                        {
                                                          // The four key parts are copied from the update key
                                                          // so the saved row matches what the update targets.
                                                          // Income, cost and expense, and their 13Period
                                                          // variants, start at zero.
                                                          JobId = undefinedJobRegisterKey.JobId,
                                                          AccountId = undefinedJobRegisterKey.AccountId,
                                                          Year = undefinedJobRegisterKey.Year,
                                                          Month = undefinedJobRegisterKey.Month,
                                                          Income = decimal.Zero,
                                                          Cost = decimal.Zero,
                                                          Expense = decimal.Zero,
                                                          Income13Period = decimal.Zero,
                                                          Cost13Period = decimal.Zero,
                                                          Expense13Period = decimal.Zero
                                                        } into newJobRegisterEntity
                                                        select new SaveEntityOperation<JobRegisterEntity>(newJobRegisterEntity))
      {
        // Each save is added as a child of the visited tree before the updates run, so every
        // register period being updated already has a row.
        _this.AddChild(missingSaveNewJobRegisterOperation);
      }

      // Returning false lets the visit continue after these saves are injected.
      return false;
    }

    /// <summary>
    /// Visits the <see cref="T:VALNEVIK.Huxley.Utilities.Core.ApplyVisitor`1" />.
    /// </summary>
    /// <param name="input">The input.</param>
    public override void Apply(VALNEVIK.Huxley.API.Operations.IDatabaseCommandOperation input)
    {
      // Work is done in BeforeStartingVisit only; a direct Apply call throws.
      throw new NotImplementedException();
    }

    private class CollectExistingJobRegisterKeysVisitor : ApplyVisitor<VALNEVIK.Huxley.API.Operations.IDatabaseCommandOperation>
    {
      /// <summary>
      /// The array is rebuilt on each read from the batches gathered so far, so it is only complete
      /// after the whole tree has been visited. Duplicates across batches collapse under the
      /// four-part comparer, so each period is looked up and created once.
      /// </summary>
      public VALNEVIK.Huxley.API.Projections.IJobRegisterKey[] JobRegisterEntityKeys
      {
        get
        {
          return _updateBatchOnJobRegisterEntities.SelectMany(g => g.Keys.Select(key =>
          {
            // Each key is copied into a fresh projection that holds only the four key parts.
            var newJobRegisterKey = ARLiveDynamicType<VALNEVIK.Huxley.API.Projections.IJobRegisterKey>.NewInstance();
            newJobRegisterKey.JobId = key.JobId;
            newJobRegisterKey.AccountId = key.AccountId;
            newJobRegisterKey.Year = key.Year;
            newJobRegisterKey.Month = key.Month;
            return newJobRegisterKey;
          })).Distinct(new JobRegisterKeyComparer()).ToArray();
        }
      }

      private readonly List<UpdateBatchOnKeysOperation<JobRegisterEntity, VALNEVIK.Huxley.API.Projections.IJobRegisterKey>> _updateBatchOnJobRegisterEntities =
        new List<UpdateBatchOnKeysOperation<JobRegisterEntity, VALNEVIK.Huxley.API.Projections.IJobRegisterKey>>();

      public override void Apply(VALNEVIK.Huxley.API.Operations.IDatabaseCommandOperation current)
      {
        // Only update batches on JobRegisterEntity keyed by IJobRegisterKey are collected.
        // Anything else in the tree passes through untouched.
        if (current is UpdateBatchOnKeysOperation<JobRegisterEntity, VALNEVIK.Huxley.API.Projections.IJobRegisterKey>)
        {
          _updateBatchOnJobRegisterEntities.Add(current as UpdateBatchOnKeysOperation<JobRegisterEntity, VALNEVIK.Huxley.API.Projections.IJobRegisterKey>);
        }
      }
    }

    /// <summary>
    /// JobRegister key comparer
    /// </summary>
    private class JobRegisterKeyComparer : IEqualityComparer<VALNEVIK.Huxley.API.Projections.IJobRegisterKey>
    {
      /// <summary>
      /// Determines whether the specified objects are equal.
      /// </summary>
      /// <param name="x">The first object to compare.</param>
      /// <param name="y">The second object to compare.</param>
      /// <returns>
      ///   <c>true</c> if the specified objects are equal; otherwise, <c>false</c>.
      /// </returns>
      public bool Equals(VALNEVIK.Huxley.API.Projections.IJobRegisterKey x, VALNEVIK.Huxley.API.Projections.IJobRegisterKey y)
      {
        // Equality needs all four parts. For example, job 7 account 3 in year 2 month 4 differs
        // from the same job and account in month 5.
        return x.JobId == y.JobId && x.AccountId == y.AccountId && x.Year == y.Year && x.Month == y.Month;
      }

      /// <summary>
      /// Returns a hash code for the specified object.
      /// </summary>
      /// <param name="key">The key for which a hash code is to be returned.</param>
      /// <returns>
      /// A hash code for the specified object.
      /// </returns>
      public int GetHashCode(VALNEVIK.Huxley.API.Projections.IJobRegisterKey key)
      {
        // The hash XORs the four part hashes, which matches Equals because equal keys give equal
        // parts. Swapped values, such as Year and Month trading places, collide but are still told
        // apart by Equals.
        return key.JobId.GetHashCode()^ key.AccountId.GetHashCode() ^ key.Year.GetHashCode() ^ key.Month.GetHashCode();
      }
    }
  }
}
