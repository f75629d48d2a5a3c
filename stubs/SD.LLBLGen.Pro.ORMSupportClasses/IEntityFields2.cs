// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
using System.Collections.Generic;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    public interface IEntityFields2 : IEnumerable<IEntityField2>
    {
        IEntityField2 this[int fieldIndex] { get; }

        /// <summary>
        /// The field of that name, or null when the entity has none.
        /// </summary>
        IEntityField2 this[string fieldName] { get; }
    }
}
