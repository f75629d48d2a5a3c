using SD.LLBLGen.Pro.ORMSupportClasses;
using VALNEVIK.Huxley.Domain.LLBLGen.EntityClasses;

namespace VALNEVIK.Huxley.Domain.LLBLGen.HelperClasses
{
    /// <summary>
    /// The fields of <see cref="SuperannuationFundEntity"/> that are named outside it.
    /// </summary>
    public static class SuperannuationFundFields
    {
        public static IEntityField2 RecordId
        {
            get { return new SuperannuationFundEntity().Fields["RecordId"]; }
        }
    }
}
