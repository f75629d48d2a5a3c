// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
using System.Data.Common;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    /// <summary>
    /// field = value.
    /// </summary>
    public class FieldCompareValuePredicate : IPredicate
    {
        private readonly IEntityField2 _field;
        private readonly object _value;

        public FieldCompareValuePredicate(IEntityField2 field, object value)
        {
            _field = field;
            _value = value;
        }

        public string ToQueryText(DbCommand command)
        {
            return _field.Name + " = " + DataAccessAdapterBase.AddParameter(command, _value);
        }
    }
}
