using System;
using System.Data;
using System.Data.Common;

namespace VALNEVIK.Huxley.DataAccessLayer.Utilities
{
    /// <summary>
    /// Opens the connection if it is closed, and closes it on dispose only if it opened it.
    /// </summary>
    public class ConnectionScope : IDisposable
    {
        private readonly bool _openedConnection;

        public ConnectionScope(DbConnection connection)
        {
            DbConnection = connection;
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
                _openedConnection = true;
            }
        }

        public DbConnection DbConnection { get; private set; }

        public void Dispose()
        {
            if (_openedConnection)
            {
                DbConnection.Close();
            }
        }
    }
}
