using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Operations;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Deletes many entities of one type; a visitor turns it into a delete by record ids.
    /// </summary>
    public class BulkDeleteAggregateOperation<T> : IDatabaseCommandOperation
    {
        public BulkDeleteAggregateOperation(IEnumerable<T> entities)
        {
            Entity = entities.ToArray();
        }

        public IEnumerable<T> Entity { get; private set; }
    }
}
