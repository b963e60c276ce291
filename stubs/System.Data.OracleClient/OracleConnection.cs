// Stand-in for System.Data.OracleClient.OracleConnection: opens a PostgreSQL connection through
// Npgsql instead (Data Source = database, uid/pwd = login; host and port from STANDIN_PG_HOST and
// STANDIN_PG_PORT) and makes Oracle's dictionary views (OracleDictionary) visible on it.
using System.Data.Common;
using Npgsql;

namespace System.Data.OracleClient
{
    public sealed class OracleConnection : IDisposable
    {
        internal readonly NpgsqlConnection Inner;

        public OracleConnection(string connectionString)
        {
            var given = new DbConnectionStringBuilder { ConnectionString = connectionString };
            var pg = new NpgsqlConnectionStringBuilder
            {
                Host = Environment.GetEnvironmentVariable("STANDIN_PG_HOST") ?? "localhost",
                Port = int.Parse(Environment.GetEnvironmentVariable("STANDIN_PG_PORT") ?? "5432"),
                Database = Value(given, "Data Source"),
                Username = Value(given, "User Id", "uid", "User"),
                Password = Value(given, "Password", "pwd"),
            };
            Inner = new NpgsqlConnection(pg.ConnectionString);
        }

        static string Value(DbConnectionStringBuilder given, params string[] keys)
        {
            foreach (string key in keys)
                if (given.TryGetValue(key, out object value))
                    return value.ToString();
            return null;
        }

        public ConnectionState State => Inner.State;

        // A refused login surfaces as Npgsql's PostgresException, thrown from here.
        public void Open()
        {
            Inner.Open();
            OracleDictionary.Attach(Inner);
        }

        public void Close() => Inner.Close();

        public void Dispose() => Inner.Dispose();
    }
}
