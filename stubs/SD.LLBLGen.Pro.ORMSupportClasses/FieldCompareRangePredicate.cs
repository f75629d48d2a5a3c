// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
using System.Collections;
using System.Data.Common;
using System.Linq;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    /// <summary>
    /// field IN (values).
    /// </summary>
    public class FieldCompareRangePredicate : IPredicate
    {
        private readonly IEntityField2 _field;
        private readonly IEnumerable _values;

        public FieldCompareRangePredicate(IEntityField2 field, IEnumerable values)
        {
            _field = field;
            _values = values;
        }

        public string ToQueryText(DbCommand command)
        {
            return _field.Name + " IN (" + string.Join(", ", _values.Cast<object>().Select(value => DataAccessAdapterBase.AddParameter(command, value))) + ")";
        }
    }
}
