// Stand-in for the LLBLGen Pro runtime, which no registry here serves; written from this project's calls.
using System;

namespace SD.LLBLGen.Pro.ORMSupportClasses
{
    /// <summary>
    /// One field of an entity; its name is the column name.
    /// </summary>
    public interface IEntityField2
    {
        string Name { get; }
        int FieldIndex { get; }
        Type DataType { get; }
        bool IsPrimaryKey { get; }
        object CurrentValue { get; }
        bool IsChanged { get; }
        Expression ExpressionToApply { get; set; }
    }
}
