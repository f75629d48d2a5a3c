using System.Collections.Generic;
using System.Linq;
using VALNEVIK.Huxley.API.Projections;

namespace VALNEVIK.ARLive.DatabaseOperations.LLBLGen
{
    /// <summary>
    /// Asks for a payroll detail line for each key; its visitor adds the lines that are missing,
    /// so nothing else is committed for it.
    /// </summary>
    public class EmployeePayrollDetailLineUpdatePayrollCategoryDatabaseOperation : NullDatabaseCommandOperation
    {
        public EmployeePayrollDetailLineUpdatePayrollCategoryDatabaseOperation(IEnumerable<IEmployeePayrollDetailLineKey> keys)
        {
            Keys = keys.ToArray();
        }

        public IEnumerable<IEmployeePayrollDetailLineKey> Keys { get; private set; }
    }
}
