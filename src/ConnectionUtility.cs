using System.Data;
using System.Data.SqlClient;

namespace DataAccessLayer
{
    public static class ConnectionUtility
    {
        /// <summary>
        /// A stored procedure command on an opened connection to the GK_v1 database; the caller
        /// closes its Connection.
        /// </summary>
        public static SqlCommand StoredProcCommand(string ProcedureName)
        {
            SqlConnection Connection = new SqlConnection(Properties.Settings.Default.GK_v1ConnectionString);
            Connection.Open();
            return new SqlCommand(ProcedureName, Connection) { CommandType = CommandType.StoredProcedure };
        }
    }
}
