/*
 * Launches SqlServer.exe under mono on a free loopback port, with GK_v1.sql and then sample.sql
 * both given under the name GK_v1. It waits for the process's first output line, then points the
 * library's GK_v1 and master connection settings at that port. Dispose kills the process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using DataAccessLayer.Properties;
using Xunit;

namespace DataAccessLayer.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in with GK_v1.sql and sample.sql on a free loopback port and points
    /// the library's settings at it.
    /// </summary>
    public class DatabaseFixture : IDisposable
    {
        private readonly Process _Server;
        public readonly string Here = AppDomain.CurrentDomain.BaseDirectory;
        public readonly string ConnectionGK_v1;

        public DatabaseFixture()
        {
            // Binding port 0 lets the OS pick a free port; the probe is stopped so the server can
            // bind the same number.
            var Probe = new TcpListener(IPAddress.Loopback, 0);
            Probe.Start();
            int Port = ((IPEndPoint)Probe.LocalEndpoint).Port;
            Probe.Stop();
            _Server = Process.Start(new ProcessStartInfo("mono", $"\"{Path.Combine(Here, "SqlServer.exe")}\" {Port} \"GK_v1={Path.Combine(Here, "GK_v1.sql")}\" \"GK_v1={Path.Combine(Here, "sample.sql")}\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            // The first output line marks the server as ready; null means its output closed before
            // printing anything, so construction fails.
            if (_Server.StandardOutput.ReadLine() == null) throw new InvalidOperationException("the SQL Server stand-in did not start");
            string Connection = $"Data Source=127.0.0.1,{Port};User ID=sa;Password=sa;Initial Catalog=";
            ConnectionGK_v1 = Connection + "GK_v1";
            Settings.Default["GK_v1ConnectionString"] = ConnectionGK_v1;
            Settings.Default.ConnectionMaster = Connection + "master";
        }

        public void Dispose()
        {
            _Server.Kill();
            _Server.WaitForExit();
        }
    }
}
