using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.HelperClasses
{
    /// <summary>
    /// The fields of <see cref="AuditHistoryEntity"/> that are named outside it.
    /// </summary>
    public static class AuditHistoryFields
    {
        public static IEntityField2 ResourceId
        {
            get { return new AuditHistoryEntity().Fields["ResourceId"]; }
        }
    }
}
