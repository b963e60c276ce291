// Stand-in for System.Data.OracleClient's OracleDataAdapter, OracleCommand and
// OracleParameterCollection: the SQL and its :name parameters go to PostgreSQL unchanged.
using Npgsql;

namespace System.Data.OracleClient
{
    public sealed class OracleDataAdapter : IDisposable
    {
        readonly NpgsqlDataAdapter inner;

        public OracleDataAdapter(string selectCommandText, OracleConnection selectConnection)
        {
            SelectCommand = new OracleCommand(new NpgsqlCommand(selectCommandText, selectConnection.Inner));
            inner = new NpgsqlDataAdapter(SelectCommand.Inner);
        }

        public OracleCommand SelectCommand { get; }

        public int Fill(DataSet dataSet) => inner.Fill(dataSet);

        public void Dispose()
        {
            inner.Dispose();
            SelectCommand.Inner.Dispose();
        }
    }

    public sealed class OracleCommand
    {
        internal readonly NpgsqlCommand Inner;

        /// <summary>
        /// Internal here, while the library's OracleCommand has public constructors.
        /// </summary>
        internal OracleCommand(NpgsqlCommand inner)
        {
            Inner = inner;
            Parameters = new OracleParameterCollection(inner.Parameters);
        }

        public OracleParameterCollection Parameters { get; }
    }

    public sealed class OracleParameterCollection
    {
        readonly NpgsqlParameterCollection inner;

        internal OracleParameterCollection(NpgsqlParameterCollection inner)
        {
            this.inner = inner;
        }

        /// <summary>
        /// Returns nothing here, while the library's AddWithValue returns the new OracleParameter.
        /// </summary>
        public void AddWithValue(string parameterName, object value) => inner.AddWithValue(parameterName, value);
    }
}
