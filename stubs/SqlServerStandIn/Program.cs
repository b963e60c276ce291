/*
 * SQL Server stand-in, run by hand: serves TDS on the loopback port STANDIN_TDS_PORT (default 14330)
 * and hands each request to the PostgreSQL at STANDIN_PG_HOST (default localhost) and
 * STANDIN_PG_PORT (default 5432), until it is killed.
 */
using System;
using System.Threading;

namespace SqlServerStandIn
{
    static class Program
    {
        static void Main()
        {
            StandInServer server = StandInServer.Start(Setting("STANDIN_TDS_PORT", 14330), Environment.GetEnvironmentVariable("STANDIN_PG_HOST") ?? "localhost", Setting("STANDIN_PG_PORT", 5432));
            Console.WriteLine("SQL Server stand-in listening on loopback port " + server.Port);
            Thread.Sleep(Timeout.Infinite);
        }

        static int Setting(string name, int value)
        {
            string text = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(text) ? value : int.Parse(text);
        }
    }
}
