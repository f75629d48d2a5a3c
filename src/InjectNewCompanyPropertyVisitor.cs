/*
 * Adds a save of a new company property for each name that update operations refer to but the
 * repository does not already hold. Before the visit starts, a nested visitor walks the tree and
 * gathers every company property update. Their names go to one repository lookup. Each missing
 * name then gets a save operation added as a child of the tree. The per-node Apply does nothing,
 * so all the work happens in that one step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.QueryRepository.API.Repositories;
using VALNEVIK.ARLive.QueryRepository.Repositories;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.API.Projections;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    public class InjectNewCompanyPropertyVisitor : ApplyVisitor<IDatabaseCommandOperation>
    {
        private readonly IExecutionContext _executionContext;

        private readonly ICompanyPropertyQueryRepository _queryRepository;

        /// <summary>
        /// Uses a default query repository; the two-argument form lets the caller supply the
        /// repository.
        /// </summary>
        public InjectNewCompanyPropertyVisitor(IExecutionContext executionContext)
        : this(executionContext, new CompanyPropertyQueryRepository())
        {

        }

        public InjectNewCompanyPropertyVisitor(IExecutionContext executionContext, ICompanyPropertyQueryRepository queryRepository)
        {
            _executionContext = executionContext;
            _queryRepository = queryRepository;
        }

        public override bool BeforeStartingVisit(Tree<IDatabaseCommandOperation> _this)
        {
            var updateOperations = _this.Apply(new CollectExistingCompanyPropertyVisitor(), v => v.CompanyPropertyOperations);
            var updatedNames = updateOperations.Select(k => k.Name).ToArray();
            // Only the names are kept. The result is a lazy sequence, so the Contains test below
            // walks the repository's values again for each update.
            var existingCompanyProperties = _queryRepository.GetCompanyPropertyByName(_executionContext, updatedNames).Values.Select(c => c.Name);
            // Updates of one missing name are grouped, so each missing property gets one save.
            foreach (var operation in updateOperations.Where(g => !existingCompanyProperties.Contains(g.Name)).GroupBy(g => g.Name).Select(g => g.First()).Select(g => new CompanyPropertyEntity { Name = g.Name, Type = (int)g.Type }).Select(g => new SaveEntityOperation<CompanyPropertyEntity>(g)))
            {
                // Each new entity takes the type of the first update seen for its name, e.g.
                // updates of X with types 1 then 2 give one entity X of type 1.
                _this.AddChild(operation);
            }

            return false;
        }

        public override void Apply(IDatabaseCommandOperation input)
        {
        }

        private class CollectExistingCompanyPropertyVisitor : ApplyVisitor<IDatabaseCommandOperation>
        {
            public UpdateCompanyPropertyDatabaseOperation[] CompanyPropertyOperations
            {
                // Returns a fresh array, so later additions to the list do not show in it.
                get { return _updateOperations.ToArray(); }
            }

            public override void Apply(IDatabaseCommandOperation current)
            {
                if (current is UpdateCompanyPropertyDatabaseOperation)
                {
                    _updateOperations.Add(current as UpdateCompanyPropertyDatabaseOperation);
                }
            }

            private readonly List<UpdateCompanyPropertyDatabaseOperation> _updateOperations = new List<UpdateCompanyPropertyDatabaseOperation>();
        }
    }
}
