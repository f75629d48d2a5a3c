/*
 * Exposes a linked document's id, the key LinkedDocumentQueryRepository uses for existing
 * documents.
 */
using System;

namespace VALNEVIK.Huxley.API.Entities
{
    public interface ILinkedDocument
    {
        Guid DocumentId { get; set; }
    }
}
