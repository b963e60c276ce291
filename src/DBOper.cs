/*
 * Runs queries against SQL Server, OLE DB and Oracle databases using the static connection string,
 * and returns the results as a DataTable or DataSet. Every method follows the same path: it builds
 * a fresh connection from the string, stores it in the static field for that provider, opens it,
 * runs one command or adapter, closes the connection and returns the filled table. ConnectString
 * must be set before any call, because each method reads it at call time. The three connection
 * fields are shared by all callers and are overwritten on each call.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.OracleClient;

public class DBOper
{
    /// <summary>
    /// Holds the most recent connection for its provider; each method replaces it before opening
    /// and closes it before returning normally.
    /// </summary>
    static OleDbConnection m_OleConn;
    static SqlConnection m_SqlConn;
    static OracleConnection m_OraConn;
    /// <summary>
    /// Private so that the class is used only through its static members.
    /// </summary>
    private DBOper()
    {
    }

    /// <summary>
    /// Null until ConnectString is set; every method reads this value when it is called.
    /// </summary>
    static string connectString = null;
    
    public static string ConnectString
    {
        get
        {
            return connectString;
        }
        set
        {
            connectString = value;
        }
    }

    /// <summary>
    /// Runs sql as text or as a stored procedure, according to type, with the parameters added in
    /// array order, and fills one DataTable from the first result set; parameters may be null when
    /// there are none.
    /// </summary>
    public static DataTable ExecuteDataTable(string sql, SqlParameter[] parameters, CommandType type)
    {
        m_SqlConn = new SqlConnection(ConnectString);

        // A connection created on the line above is still closed, so this check always leads to
        // Open.
        if (m_SqlConn.State != ConnectionState.Open)
            m_SqlConn.Open();

        SqlCommand cmd = new SqlCommand(sql, m_SqlConn);//创建一个sqlcomment的对象用来执行T-SQL
        cmd.CommandType = type;
        if (parameters != null)
        {
            foreach (SqlParameter param in parameters)
            {
                cmd.Parameters.Add(param);
            }
        }
        // The adapter uses the already open connection and does not close it after Fill, which is
        // why the connection is closed explicitly afterwards.
        SqlDataAdapter da = new SqlDataAdapter(cmd);
        DataTable table = new DataTable();
        da.Fill(table);//填充datatable
        m_SqlConn.Close();
        da.Dispose();
        cmd.Dispose();
        return table;
    }


    /// <summary>
    /// The command keeps the default Text type; each SELECT in a batch becomes its own table in
    /// statement order, so DataMarket can read Tables[0] to Tables[2] from its three-statement
    /// query.
    /// </summary>
    public static DataSet ExecuteDataSet(string sql, SqlParameter[] parameters)
    {
        m_SqlConn = new SqlConnection(ConnectString);

        if (m_SqlConn.State != ConnectionState.Open)
            m_SqlConn.Open();
        
        SqlCommand cmd = new SqlCommand(sql, m_SqlConn);//创建一个sqlcomment的句柄用来执行T-SQL
        if (parameters != null)
        {
            foreach (SqlParameter param in parameters)
            {
                cmd.Parameters.Add(param);
            }
        }
        SqlDataAdapter da = new SqlDataAdapter(cmd);
        DataSet ds = new DataSet();
        da.Fill(ds);//填充dataset
        m_SqlConn.Close();
        da.Dispose();
        cmd.Dispose();
        return ds;
    }
   
    // 根据指定的字串sql，获取相应的dataset并返回。
    public static DataSet ExecuteDataSet(string sql)
    {
        // Passing null adds no parameters to the command.
        return ExecuteDataSet(sql, null);
    }


    public static DataTable GetAccessAllTable()
    {
        m_OleConn = new OleDbConnection(connectString);

        if (m_OleConn.State != ConnectionState.Open)
            m_OleConn.Open();

        DataTable dt;
        // The restriction array is catalog, schema, table name, table type; only the type is set,
        // so "TABLE" keeps user tables and leaves out views and system tables.
        dt = m_OleConn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });
        m_OleConn.Close(); 

        return dt;
    }

    /// <summary>
    /// Gets column metadata without reading data: ExecuteReader with KeyInfo makes GetSchemaTable
    /// return one row per column, with name, type, size and key flags.
    /// </summary>
    public static DataTable GetMSSQLTableColumnsInfo(string tablename)
    {
        m_SqlConn = new SqlConnection(connectString);
        if (m_SqlConn.State != ConnectionState.Open)
            m_SqlConn.Open();

        // The name is wrapped in brackets and any ']' is doubled, so "a]b" becomes [a]]b]; a null
        // name gives [].
        SqlCommand cmd = new SqlCommand("Select * from [" + (tablename ?? string.Empty).Replace("]", "]]") + "]", m_SqlConn);
        SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.KeyInfo);
        DataTable data = reader.GetSchemaTable();
        // The reader is disposed before the connection is closed, since an open reader keeps the
        // connection busy.
        reader.Dispose();
        cmd.Dispose();
        m_SqlConn.Close();
        m_SqlConn.Dispose();

        return data;
    }


    public static DataTable GetAccessTableColumnsInfo(string tablename)
    {
        m_OleConn = new OleDbConnection(connectString);

        if (m_OleConn.State != ConnectionState.Open)
            m_OleConn.Open();

        // Same bracket quoting as the SQL Server version.
        OleDbCommand cmd = new OleDbCommand("Select * from [" + (tablename ?? string.Empty).Replace("]", "]]") + "]", m_OleConn);
        OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.KeyInfo);
        DataTable data = reader.GetSchemaTable();
        reader.Dispose();
        cmd.Dispose();
        m_OleConn.Close();

        return data;
    }

    /// <summary>
    /// 获取Orcale数据库指定表的字段
    /// </summary>
    /// <param name="tablename">表名</param>
    /// <returns></returns>
    public static DataTable GetOracleTableColumnsInfo(string tablename)
    {
        m_OraConn = new OracleConnection(connectString);

        if (m_OraConn.State != ConnectionState.Open)
            m_OraConn.Open();

        // The aliases reuse the schema table names ColumnOrdinal, ColumnName and ColumnSize, so
        // the Oracle result has column names similar to the other providers.
        OracleDataAdapter myOraAdapter = new OracleDataAdapter(
            "select COLUMN_ID as ColumnOrdinal , column_name as ColumnName,data_type as dataType,DATA_LENGTH as ColumnSize from all_tab_columns where table_name=:tableName", m_OraConn);
        // A null name is bound as DBNull; table_name = NULL matches nothing, so the result is an
        // empty table. Otherwise the match is exact, including case.
        myOraAdapter.SelectCommand.Parameters.AddWithValue("tableName", (object)tablename ?? DBNull.Value);

        DataSet ds = new DataSet();

        myOraAdapter.Fill(ds);

        myOraAdapter.Dispose();

        m_OraConn.Close();

        // The adapter runs a single query, so Tables[0] holds its only result.
        return ds.Tables[0];
    }


    /// <summary>
    /// 获取Orcale数据库所有表
    /// </summary>
    /// <returns></returns>
    public static DataTable GetOracleAllTable()
    {
        m_OraConn = new OracleConnection(connectString);

        if (m_OraConn.State != ConnectionState.Open)
            m_OraConn.Open();

        DataSet ds = new DataSet();

        // The tab view lists the objects of the connected user, one Tname per row.
        OracleDataAdapter myOraAdapter = new OracleDataAdapter(
            "select   Tname   from   tab   ", m_OraConn);

        myOraAdapter.Fill(ds);

        myOraAdapter.Dispose();

        m_OraConn.Close();

        return ds.Tables[0];
    }

    public static DataTable GetColumnsForTable(string tableName)
    {
        m_OraConn = new OracleConnection(connectString);

        if (m_OraConn.State != ConnectionState.Open)
            m_OraConn.Open();

        // nullable comes back as Oracle's Y or N flag under the name isnullable.
        OracleDataAdapter myOraAdapter = new OracleDataAdapter("select  table_name as TableName,column_name as ColumnName ,data_type as ColumnType,data_length as length, nullable as isnullable from all_tab_cols where table_name=:tableName", m_OraConn);
        myOraAdapter.SelectCommand.Parameters.AddWithValue("tableName", (object)tableName ?? DBNull.Value);

        DataSet ds = new DataSet();

        myOraAdapter.Fill(ds);

        myOraAdapter.Dispose();

        m_OraConn.Close();

        return ds.Tables[0];
    }

    /// <summary>
    /// 获取Orcale指定表的主外键关系
    /// </summary>
    /// <param name="tableName"></param>
    /// <returns></returns>
    public static DataTable GetTableFKOracle(string tableName)
    {
        m_OraConn = new OracleConnection(connectString);

        if (m_OraConn.State != ConnectionState.Open)
            m_OraConn.Open();

        DataSet ds = new DataSet();
        // b is the foreign key constraint, c holds its columns and a holds the columns of the key
        // it references; matching position pairs composite keys column by column, so a two-column
        // key yields two rows.
        OracleDataAdapter myOraAdapter = new OracleDataAdapter("select c.constraint_name as FKName,c.table_name      as TableName,c.column_name     as ColumnName,a.constraint_name as ref_constraint, a.table_name as ParentTableName,a.column_name as RColumnName from  dba_cons_columns a ,dba_constraints b,dba_cons_columns c where a.constraint_name = b.r_constraint_name and   b.constraint_name = c.constraint_name and   a.owner = b.r_owner and   c.owner = b.owner and   a.position = c.position and  c.table_name =  :tableName", m_OraConn);
        myOraAdapter.SelectCommand.Parameters.AddWithValue("tableName", (object)tableName ?? DBNull.Value);


        myOraAdapter.Fill(ds);

        myOraAdapter.Dispose();

        m_OraConn.Close();

        return ds.Tables[0];
    }


    /// <summary>
    /// 获取Orcale用户下的所有外键
    /// </summary>
    /// <param name="UID"></param>
    /// <returns></returns>
    public static DataTable GetALLTableFKOracle(string UID)
    {
        m_OraConn = new OracleConnection(connectString);

        if (m_OraConn.State != ConnectionState.Open)
            m_OraConn.Open();

        DataSet ds = new DataSet();
        // Same join as GetTableFKOracle, but filtered on the constraint owner instead of the child
        // table.
        OracleDataAdapter myOraAdapter = new OracleDataAdapter("select c.constraint_name as FKName,c.table_name      as TableName,c.column_name     as ColumnName,a.constraint_name as ref_constraint, a.table_name as ParentTableName,a.column_name as RColumnName from  dba_cons_columns a ,dba_constraints b,dba_cons_columns c where a.constraint_name = b.r_constraint_name and   b.constraint_name = c.constraint_name and   a.owner = b.r_owner and   c.owner = b.owner and   a.position = c.position and  b.owner =  :uid", m_OraConn);
        myOraAdapter.SelectCommand.Parameters.AddWithValue("uid", (object)UID ?? DBNull.Value);


        myOraAdapter.Fill(ds);

        myOraAdapter.Dispose();

        m_OraConn.Close();

        return ds.Tables[0];
    }

    /// <summary>
    /// 获取指定表的主键
    /// </summary>
    /// <param name="tableName"></param>
    /// <returns></returns>
    public static DataTable GetTablePKOracle(string tableName)
    {
        m_OraConn = new OracleConnection(connectString);

        if (m_OraConn.State != ConnectionState.Open)
            m_OraConn.Open();

        DataSet ds = new DataSet();
        // :tableName appears twice in the query and is bound once below; the result holds the
        // columns of indexes whose name matches a primary key constraint of the table.
        OracleDataAdapter myOraAdapter = new OracleDataAdapter("select index_name as PKName,Table_name,column_name from  dba_ind_columns where Table_name=:tableName and index_name in (select index_name from dba_constraints where table_name=:tableName and constraint_type=:constraintType)", m_OraConn);
        myOraAdapter.SelectCommand.Parameters.AddWithValue("tableName", (object)tableName ?? DBNull.Value);
        // 'P' is Oracle's constraint type for primary keys.
        myOraAdapter.SelectCommand.Parameters.AddWithValue("constraintType", "P");


        myOraAdapter.Fill(ds);

        myOraAdapter.Dispose();

        m_OraConn.Close();

        return ds.Tables[0];
    }
}
