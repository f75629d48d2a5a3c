// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
using System;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    public class EntityField2 : IEntityField2
    {
        public EntityField2(string name, Type dataType, bool isPrimaryKey = false)
        {
            Name = name;
            DataType = dataType;
            IsPrimaryKey = isPrimaryKey;
            // An unset field holds its type's default, so an unsaved key is 0 and a nullable is null.
            CurrentValue = dataType.IsValueType ? Activator.CreateInstance(dataType) : null;
        }

        public string Name { get; private set; }
        public int FieldIndex { get; internal set; }
        public Type DataType { get; private set; }
        public bool IsPrimaryKey { get; private set; }
        public object CurrentValue { get; internal set; }
        public bool IsChanged { get; internal set; }
        public Expression ExpressionToApply { get; set; }
    }
}
