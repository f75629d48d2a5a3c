/*
 * Holds the connection passed to the constructor; the private setter keeps it fixed afterwards.
 */
using System.Data.Common;

namespace VALNEVIK.ARLive.API
{
    public class ExecutionContext : IExecutionContext
    {
        public ExecutionContext(DbConnection connection)
        {
            Connection = connection;
        }

        public DbConnection Connection { get; private set; }
    }
}
