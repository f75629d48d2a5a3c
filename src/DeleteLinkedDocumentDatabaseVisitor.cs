/*
 * Before the tree of database command operations is visited, this takes the document ids collected
 * from DeleteLinkedDocumentDatabaseOperation nodes, looks up each one's linked document entity
 * through the query repository, and adds a DeleteEntityOperation for each entity found as a child
 * of the tree. All the work happens in BeforeStartingVisit; the per-node Apply does nothing.
 */
using System;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.SmartBills;
using VALNEVIK.ARLive.QueryRepository.Repositories;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Utilities.Core;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
  public class DeleteLinkedDocumentDatabaseVisitor : ApplyVisitor<IDatabaseCommandOperation>
  {
    private readonly IExecutionContext _executionContext;
    private readonly ILinkedDocumentQueryRepository _queryRepository;

    /// <summary>
    /// Uses a new LinkedDocumentQueryRepository; the other overload lets a different repository be
    /// supplied.
    /// </summary>
    public DeleteLinkedDocumentDatabaseVisitor(IExecutionContext executionContext)
      : this( executionContext, new LinkedDocumentQueryRepository() )
    {}

    public DeleteLinkedDocumentDatabaseVisitor(IExecutionContext executionContext, ILinkedDocumentQueryRepository queryRepository)
    {
      if( executionContext == null )
      {
        throw new ArgumentNullException( "executionContext" );
      }

      if( queryRepository == null )
      {
        throw new ArgumentNullException( "queryRepository" );
      }

      _executionContext = executionContext;
      _queryRepository = queryRepository;
    }

    public override bool BeforeStartingVisit(Tree<IDatabaseCommandOperation> _this)
    {
      var simpleBillGuidVisitor = new FindDatabaseOperationVisitor<DeleteLinkedDocumentDatabaseOperation, Guid>(g => g.DocumentId);

      // Ids with no linked document entity come back null and are dropped, so no delete is added
      // for them. The query is lazy, so the repository is called only while the foreach below
      // enumerates it.
      var linkedDocumentEntities = _this.Apply(simpleBillGuidVisitor, g => g.Results)
        .Select(g => _queryRepository.GetLinkedDocumentEntityByDocumentId(_executionContext, g))
        .Where(linkedDocumentEntity => linkedDocumentEntity != null);

      foreach(var entity in linkedDocumentEntities)
      {
        _this.AddChild(new DeleteEntityOperation<Huxley.Domain.LLBLGen.EntityClasses.LinkedDocumentEntity>(entity));
      }

      return false;
    }

    public override void Apply(IDatabaseCommandOperation input)
    {
    }
  }
}
