/*
 * Sets Value on the company property rows matched by Name. The updated entity carries only Value,
 * and the filter is on the Name field rather than on a record id.
 */
using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.ARLive.DatabaseOperations.LLBLGen.API;
using VALNEVIK.Huxley.API.Enums;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Sets the value of the company property of that name.
    /// </summary>
    public class UpdateCompanyPropertyDatabaseOperation : IUpdateBatchOperation
    {
        public UpdateCompanyPropertyDatabaseOperation(string name, CompanyPropertyType type, string value)
        {
            Name = name;
            Type = type;
            Value = value;
        }

        public string Name { get; private set; }

        public CompanyPropertyType Type { get; private set; }

        public string Value { get; private set; }

        /// <summary>
        /// A fresh entity is built on each call, so callers never share one instance.
        /// </summary>
        public IEntity2 GetUpdatedEntity()
        {
            return new CompanyPropertyEntity { Value = Value };
        }

        public IRelationPredicateBucket UpdateFilter()
        {
            return DatabaseOperationHelper.Filter<CompanyPropertyEntity>("Name", Name);
        }
    }
}
