// Stand-in for the few SQL Server Management Objects (SMO) members that DatabaseOps calls; the
// SMO packages take Microsoft.Data.SqlClient connections and need a native library Mono lacks.
using System.Data;
using System.Data.SqlClient;

namespace Microsoft.SqlServer.Management.Common
{
    public class ServerConnection
    {
        private readonly SqlConnection _Connection;

        public ServerConnection(SqlConnection Connection) { _Connection = Connection; }

        /// <summary>Runs the batch on the connection, opening it when it is closed.</summary>
        public int ExecuteNonQuery(string Sql) { return Run(new SqlCommand(Sql), c => c.ExecuteNonQuery()); }

        internal T Run<T>(SqlCommand Command, System.Func<SqlCommand, T> Action)
        {
            bool Opened = _Connection.State == ConnectionState.Closed;
            if (Opened) _Connection.Open();
            try { Command.Connection = _Connection; return Action(Command); }
            finally { if (Opened) _Connection.Close(); }
        }
    }
}

namespace Microsoft.SqlServer.Management.Smo
{
    using Microsoft.SqlServer.Management.Common;

    public class Server
    {
        public Server(ServerConnection Connection) { ConnectionContext = Connection; Databases = new DatabaseCollection(Connection); }

        public ServerConnection ConnectionContext { get; }
        public DatabaseCollection Databases { get; }
    }

    public class DatabaseCollection
    {
        private readonly ServerConnection _Connection;

        internal DatabaseCollection(ServerConnection Connection) { _Connection = Connection; }

        public bool Contains(string Name)
        {
            var Command = new SqlCommand("SELECT COUNT(*) FROM sys.databases WHERE name = @name");
            Command.Parameters.AddWithValue("@name", Name ?? "");
            return _Connection.Run(Command, c => System.Convert.ToInt32(c.ExecuteScalar()) > 0);
        }
    }
}
