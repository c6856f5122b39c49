/*
 * Attaches, restores and detaches SQL Server databases through SMO, using the ConnectionMaster
 * setting. Each method builds a T-SQL batch with escaped names and paths and reports success as a
 * bool. AttachDatabase first detaches any database of the same name, calling DetachDatabase.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using Microsoft.SqlServer.Management.Smo;
using Microsoft.SqlServer.Management.Common;
using System.IO;

namespace DataAccessLayer
{
    public static class DatabaseOps
    {

        public static bool AttachDatabase(string DatabaseName,string DatabaseDir)
        {

            // DatabaseDir is concatenated directly, so it must end with a path separator.
            String FileFullPath = DatabaseDir + "GKDB_Final.mdf";
            // The inner statement runs through EXEC('...'), so the name and path pass through an
            // extra level of quoting; see SqlName and SqlPath.
            string SQLPRG = " EXEC ('CREATE DATABASE " + SqlName(DatabaseName) + " ON ( FILENAME = '''+'" + SqlPath(FileFullPath) + "'+''') FOR ATTACH_REBUILD_LOG');";

            ServerConnection Con = new ServerConnection(new SqlConnection(DataAccessLayer.Properties.Settings.Default.ConnectionMaster));
            Server Svr = new Server(Con);

            try
            {
                string LogFilePath = DatabaseDir + "GKDB_Final_log.LDF";

                if (Svr.Databases.Contains(DatabaseName))
                {
                    DetachDatabase(DatabaseName);
                    // The old log file is deleted so that FOR ATTACH_REBUILD_LOG creates a new
                    // one.
                    if (File.Exists(LogFilePath)) File.Delete(LogFilePath);

                }

                if (File.Exists(LogFilePath)) File.Delete(LogFilePath);


                Svr.ConnectionContext.ExecuteNonQuery(SQLPRG);
            }
            catch (Exception _Exception)
            {
                // Failures are shown to the user in a message box with the stack trace, then
                // reported as false.
                System.Windows.Forms.MessageBox.Show(_Exception.Message + "\n" + _Exception.StackTrace);

                return false;

            }
            return true;
        }


        public static bool RestoreDatabase(string DatabaseName, string DatabasePath)
        {
            // WITH REPLACE overwrites an existing database of the same name; any failure returns
            // false without a message.
            string SQLPRG = " EXEC ('Restore DATABASE " + SqlName(DatabaseName) + " FROM DISK = '''+'" + SqlPath(DatabasePath) + "' +''' WITH REPLACE');";
            ServerConnection Con = new ServerConnection(new SqlConnection(DataAccessLayer.Properties.Settings.Default.ConnectionMaster));
            Server Svr = new Server(Con);
            try
            {
                Svr.ConnectionContext.ExecuteNonQuery(SQLPRG);
            }
            catch
            {
                return false;
            
            }

            return true;
        }


        public static bool DetachDatabase(String Database)
        {

            string SQLPRG = " USE [master]\r\n                            EXEC master.dbo.sp_detach_db @dbname = N'" + (Database ?? "").Replace("'", "''") + "', @keepfulltextindexfile = N'true'";
            

          ServerConnection Con = new ServerConnection(new SqlConnection(DataAccessLayer.Properties.Settings.Default.ConnectionMaster));
            Server Svr = new Server(Con);

            try
            {
                // Runs only when the database exists, so an absent database also returns true.
                if (Svr.Databases.Contains(Database)) Svr.ConnectionContext.ExecuteNonQuery(SQLPRG);
                
            }
            catch
            {
                return false;
            }
            return true;
        }


        private static string SqlName(string Name)
        {
            // Brackets the name and doubles ']' for the identifier, and doubles quotes because the
            // name sits inside the EXEC string literal.
            return "[" + (Name ?? "").Replace("]", "]]").Replace("'", "''") + "]";
        }


        private static string SqlPath(string Path)
        {
            // Quotes become four quotes because the path is nested two literals deep: the EXEC
            // literal and the FILENAME literal inside it.
            return (Path ?? "").Replace("'", "''''");
        }


    }
}
