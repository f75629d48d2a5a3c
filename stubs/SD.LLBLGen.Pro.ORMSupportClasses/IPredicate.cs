// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
using System.Data.Common;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    public interface IPredicate
    {
        /// <summary>
        /// The SQL of the predicate; its values are added to the command as parameters.
        /// </summary>
        string ToQueryText(DbCommand command);
    }
}
