using System;
using System.Collections.Generic;
using VALNEVIK.ARLive.API;
using VALNEVIK.Huxley.API.Entities;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.QueryRepository.Repositories
{
    public interface ILinkedDocumentQueryRepository
    {
        /// <summary>
        /// The stored linked document of the document id, fetched, or null when there is none.
        /// </summary>
        LinkedDocumentEntity GetLinkedDocumentEntityByDocumentId(IExecutionContext executionContext, Guid documentId);

        /// <summary>
        /// The stored linked documents of the document ids, by document id.
        /// </summary>
        IDictionary<Guid, ILinkedDocument> GetExistingDocuments(IExecutionContext executionContext, Guid[] documentIds);
    }
}
