// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    /// <summary>
    /// An addition set on a field of a direct update: field = COALESCE(field, 0) + value.
    /// </summary>
    public class Expression
    {
        public Expression(IEntityField2 field, object value)
        {
            Field = field;
            Value = value;
        }

        public IEntityField2 Field { get; private set; }
        public object Value { get; private set; }
    }
}
