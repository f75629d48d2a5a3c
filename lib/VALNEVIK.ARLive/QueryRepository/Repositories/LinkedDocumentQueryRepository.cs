/*
 * Reads linked documents by document id. One method fetches a single entity for one id; the other
 * reports which of many ids exist. Both delegate the query and row mapping to
 * QueryRepositoryHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VALNEVIK.ARLive.API;
using VALNEVIK.ARLive.Dynamic;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.QueryRepository.Repositories
{
    public class LinkedDocumentQueryRepository : ILinkedDocumentQueryRepository
    {
        public LinkedDocumentEntity GetLinkedDocumentEntityByDocumentId(IExecutionContext executionContext, Guid documentId)
        {
            // The rows are keyed by RecordId, and the first value is returned, or null when no row
            // matches. IsNew is set to false so the built entity is marked as an existing row
            // rather than a new one.
            return QueryRepositoryHelper.Select<int, LinkedDocumentEntity>(
                executionContext,
                "SELECT RecordId, DocumentId, BusinessEventLifecycleUid FROM LinkedDocument",
                new[] { "DocumentId" },
                new[] { new object[] { documentId } },
                () => new LinkedDocumentEntity { IsNew = false }).Values.FirstOrDefault();
        }

        /// <summary>
        /// Keyed by DocumentId, which the helper parses through its string form into a Guid. Ids
        /// with no stored row are left out, so callers can test existence with the dictionary.
        /// </summary>
        public IDictionary<Guid, ILinkedDocument> GetExistingDocuments(IExecutionContext executionContext, Guid[] documentIds)
        {
            return QueryRepositoryHelper.Select<Guid, ILinkedDocument>(
                executionContext,
                "SELECT DocumentId FROM LinkedDocument",
                new[] { "DocumentId" },
                documentIds.Select(documentId => new object[] { documentId }),
                ARLiveDynamicType<ILinkedDocument>.NewInstance);
        }
    }
}
