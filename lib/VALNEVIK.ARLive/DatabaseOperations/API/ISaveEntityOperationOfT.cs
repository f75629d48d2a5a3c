/*
 * Narrows the inherited Entity of a save to the concrete type T.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API
{
    public interface ISaveEntityOperation<T> : ISaveEntityOperation where T : IEntity2
    {
        new T Entity { get; }
    }
}
