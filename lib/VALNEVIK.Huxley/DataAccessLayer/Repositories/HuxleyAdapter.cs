using System.Data.Common;
using SD.LLBLGen.Pro.ORMSupportClasses;

namespace VALNEVIK.Huxley.DataAccessLayer.LLBLGen.Repositories
{
    public class HuxleyAdapter : DataAccessAdapterBase
    {
        public HuxleyAdapter(DbConnection connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Runs the unit of work in one transaction, rolled back when any statement fails.
        /// </summary>
        public void Commit(UnitOfWork2 unitOfWork)
        {
            StartTransaction();
            try
            {
                unitOfWork.Commit(this);
                Commit();
            }
            catch
            {
                Rollback();
                throw;
            }
        }
    }
}
