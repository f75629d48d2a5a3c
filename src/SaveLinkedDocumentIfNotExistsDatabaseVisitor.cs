/*
 * Before any node is visited, finds every SaveLinkedDocumentIfNotExists operation in the tree and
 * asks the repository which of their document ids already exist. For each document that does not
 * exist, it adds a save of a new linked-document entity. BeforeStartingVisit does all the work and
 * returns false, while Apply does nothing. Documents are matched by document id alone, and each
 * new entity gets an empty lifecycle Guid.
 */
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.SmartBills;
using VALNEVIK.ARLive.QueryRepository.Repositories;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.API.Operations;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;
using VALNEVIK.Huxley.Utilities.Core;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VALNEVIK.ARLive.DatabaseOperationProcessor.LLBLGen
{
    public class SaveLinkedDocumentIfNotExistsDatabaseVisitor : ApplyVisitor<IDatabaseCommandOperation>
    {
        private readonly IExecutionContext _executionContext;
        private readonly ILinkedDocumentQueryRepository _queryRepository;

        public SaveLinkedDocumentIfNotExistsDatabaseVisitor(IExecutionContext executionContext) 
            : this(executionContext, new LinkedDocumentQueryRepository())
        {
        }

        public SaveLinkedDocumentIfNotExistsDatabaseVisitor(IExecutionContext executionContext, ILinkedDocumentQueryRepository queryRepository)
        {
            if (executionContext == null)
            {
                throw new ArgumentNullException("executionContext");
            }
            if (queryRepository == null)
            {
                throw new ArgumentNullException("queryRepository");
            }

            _executionContext = executionContext;
            _queryRepository = queryRepository;
        }

        #region Overrides of VisitorOf<IDatabaseCommandOperation>

        public override bool BeforeStartingVisit(Tree<IDatabaseCommandOperation> _this)
        {
            var findOperation =
                new FindDatabaseOperationVisitor<SaveLinkedDocumentIfNotExistsDatabaseOperation, ILinkedDocument>(g =>
                {
                    return g.LinkedDocument;
                });

            // Gathers the linked document from each matching operation in the tree. Repeats are
            // removed later by Except, not here.
            var uniqueLinkedDocuments = _this.Apply(findOperation, g => g.Results);
            var linkedDocumentIds = uniqueLinkedDocuments.Select(g => g.DocumentId).ToArray();

            // A single query covers all ids. Only the dictionary's values are used, as the
            // existing documents to exclude.
            var result = _queryRepository.GetExistingDocuments(this._executionContext, linkedDocumentIds);
            var existingLinkedDocuments = result.Values;
            
            // Except also drops repeated ids. Example: documents with ids 1, 2, 2 and 3, where
            // only 3 exists, produce exactly one save each for ids 1 and 2. The saves become
            // children of the node passed in, not of Root.
            var operationsToAdd =
                uniqueLinkedDocuments
                .Except(existingLinkedDocuments, new LinkedDocumentByDocumentIdKeyComparer())
                .Select(g => new LinkedDocumentEntity { DocumentId = g.DocumentId, BusinessEventLifecycleUid = Guid.Empty })
                .Select(g => new SaveEntityOperation<LinkedDocumentEntity>(g));
            
            foreach(var member in operationsToAdd)
            {
                _this.AddChild(member);
            }

            return false;
        }

        public override void Apply(IDatabaseCommandOperation input)
        {
        }

        #endregion

        /// <summary>
        /// Both members use DocumentId alone, so equal documents always hash alike, as Except
        /// requires.
        /// </summary>
        private class LinkedDocumentByDocumentIdKeyComparer : IEqualityComparer<ILinkedDocument>
        {
            #region IEqualityComparer<ILinkedDocument> Members

            public bool Equals(ILinkedDocument x, ILinkedDocument y)
            {
                return x.DocumentId == y.DocumentId;
            }

            public int GetHashCode(ILinkedDocument key)
            {
                return key.DocumentId.GetHashCode();
            }

            #endregion
        }
    }
}
