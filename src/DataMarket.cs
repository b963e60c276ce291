/*
 * Keeps SQL Server schema metadata in memory and answers column, table and foreign key lookups
 * from it, while passing other requests through to DBOper. SetDbType must be called first: on
 * first use the TableDataSet getter picks its query batch by that type and keeps the three-table
 * result until SetTableDataSetNull clears it. Lookups by id or name filter the cached tables.
 * Oracle, Access, primary key and column-info requests go to the database on each call.
 */
using System;
using System.Data;
using System.Data.SqlClient;

/// <summary>
/// 从内存中获取数据库内容
/// </summary>
public class DataMarket
{
    /// <summary>
    /// Compared with "MSSQL2005", "MSSQL2000", "access" and "oracle". Changing it after the cache
    /// is filled does not rebuild the cache until SetTableDataSetNull is called.
    /// </summary>
    static string _sqltype;
    /// <summary>
    /// Backing field of TableDataSet; while it is non-null the getter runs no query.
    /// </summary>
    public static DataSet tableDataSet;


    private DataMarket()
    {
    }

    /// <summary>
    /// 设定数据库类型
    /// </summary>
    /// <param name="type"></param>
    public static void SetDbType(string type)
    {
        _sqltype = type;

    }

    /// <summary>
    /// 获取数据库的字段/表/外键信息
    /// </summary>
    public static DataSet TableDataSet
    {
        get
        {
            if (tableDataSet == null)
            {
                string sql = string.Empty;
                // Only these two type values produce a query. Each batch yields Tables[0], the
                // columns of user tables ordered by table id and column id; Tables[1], all objects
                // from sysobjects; and Tables[2], foreign key column pairs.
                if (_sqltype == "MSSQL2005")
                {
                    // Script falls back to the name when there is no extended property, so a
                    // column Price with no description gets Script "Price"; DefaultValue is ''
                    // when the column has no default.
                    sql = @"SELECT oj.Name AS TableName, cl.Name AS ColumnName,tp.Name AS ColumnType, tp.xtype AS ColumnTypeIndex, cl.length, cl.xscale AS decimaldigits, Script =  CASE  WHEN ep.[Value] IS Null THEN cl.Name ELSE ep.[Value] END, DefaultValue = CASE WHEN cm.text IS NULL THEN '' WHEN cm.text = '(getdate())' THEN '当前日期'  ELSE cm.text  END, cl.isnullable, cl.colstat AS IsMarking, cl.id, cl.colid FROM sys.syscolumns cl LEFT JOIN sys.sysobjects oj ON oj.id = cl.id LEFT JOIN sys.systypes tp ON cl.xtype = tp.xtype LEFT JOIN sys.syscomments cm ON cm.id=cl.cdefault LEFT JOIN sys.extended_properties ep ON ep.major_id = cl.id AND ep.minor_id = cl.colid WHERE oj.type='U' AND tp.Name != 'sysname'  ORDER BY oj.id, cl.colid;SELECT Script = CASE WHEN ep.[Value] IS NULL THEN oj.Name ELSE ep.[Value]  END, oj.Name AS TableName, oj.id AS id, oj.crdate AS createDate, oj.type AS tableType FROM sys.sysobjects oj  LEFT JOIN sys.extended_properties ep ON ep.major_id = oj.id AND ep.minor_id = 0 ORDER BY oj.id;SELECT OBJECT_NAME(fk.constid) AS FKName, fk.constid AS FKID, OBJECT_NAME(fk.fkeyid) AS TableName, fk.fkeyid AS TableID, cl.name AS ColumnName, RCol.name AS RColumnName, OBJECT_NAME(fk.rkeyid) AS ParentTableName, fk.rkeyid AS ParentTableID FROM sys.sysobjects oj INNER JOIN  sys.sysforeignkeys fk ON  oj.xtype = 'F' AND  oj.id = fk.constid INNER JOIN sys.syscolumns cl ON   fk.fkeyid = cl.id INNER JOIN sys.syscolumns RCol ON fk.rkeyid = RCol.id AND fk.fkey = cl.colid AND fk.rkey = RCol.colid ";
                }
                else if (_sqltype == "MSSQL2000")
                {
                    // The 2000 variant reads dbo.sysproperties through id and smallid but returns
                    // the same column names, so the lookups below work for both versions.
                    sql = @"SELECT oj.Name AS TableName, cl.Name AS ColumnName,tp.Name AS ColumnType,tp.xtype AS ColumnTypeIndex, cl.length, cl.xscale AS decimaldigits,Script =  CASE  WHEN ep.[Value] IS Null THEN cl.Name ELSE ep.[Value] END, DefaultValue = CASE WHEN cm.text IS NULL THEN '' WHEN cm.text = '(getdate())' THEN '当前日期'  ELSE cm.text  END, cl.isnullable, cl.colstat AS IsMarking, cl.id, cl.colid FROM dbo.syscolumns cl LEFT JOIN dbo.sysobjects oj ON oj.id = cl.id LEFT JOIN dbo.systypes tp ON cl.xtype = tp.xtype LEFT JOIN dbo.syscomments cm ON cm.id=cl.cdefault LEFT JOIN dbo.sysproperties ep ON ep.id = cl.id AND ep.smallid = cl.colid WHERE oj.type='U' AND tp.Name != 'sysname'  ORDER BY oj.id, cl.colid;SELECT Script = CASE WHEN ep.[Value] IS NULL THEN oj.Name ELSE ep.[Value]  END, oj.Name AS TableName, oj.id AS id, oj.crdate AS createDate,oj.type AS tableType FROM dbo.sysobjects oj LEFT JOIN dbo.sysproperties ep ON ep.id = oj.id AND ep.smallid = 0 ORDER BY oj.id;SELECT OBJECT_NAME(fk.constid) AS FKName, fk.constid AS FKID, OBJECT_NAME(fk.fkeyid) AS TableName, fk.fkeyid AS TableID, cl.name AS ColumnName, RCol.name AS RColumnName, OBJECT_NAME(fk.rkeyid) AS ParentTableName, fk.rkeyid AS ParentTableID FROM dbo.sysobjects oj INNER JOIN dbo.sysforeignkeys fk ON  oj.xtype = 'F' AND  oj.id = fk.constid INNER JOIN dbo.syscolumns cl ON  fk.fkeyid = cl.id INNER JOIN dbo.syscolumns RCol ON fk.rkeyid = RCol.id AND fk.fkey = cl.colid AND fk.rkey = RCol.colid";
                }
                tableDataSet = DBOper.ExecuteDataSet(sql);
            }
            return tableDataSet;
        }
    }

    /// <summary>
    /// The next read of TableDataSet queries the database again.
    /// </summary>
    public static void SetTableDataSetNull()
    {
        tableDataSet = null;
    }
    /// <summary>
    /// 获取所有属于某张表的字段
    /// </summary>
    /// <param name="tableId">表id</param>
    /// <returns>字段信息</returns>
    public static DataTable GetColumnsForTable(int tableId)
    {
        DataTable table = TableDataSet.Tables[0];
        DataTable newTable = table.Clone();
        foreach (DataRow dr in table.Rows)
        {
            if ((int)dr["id"] == tableId)
                newTable.ImportRow(dr);
        }
        return newTable;
    }

    /// <summary>
    /// 获取所有属于某张表的字段
    /// </summary>
    /// <param name="tableName">表名</param>
    /// <returns>字段信息</returns>
    public static DataTable GetColumnsForTable(string tableName)
    {
        // tableName must not be null; the match ignores case, so "orders" matches "Orders".
        DataTable table = TableDataSet.Tables[0];
        DataTable newTable = table.Clone();
        DataRow newDr;
        foreach (DataRow dr in table.Rows)
        {
            if (dr["TableName"].ToString().ToLower() == tableName.ToLower())
            {
                newDr = newTable.NewRow();
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    // Copying by index works because Clone keeps the same column order.
                    newDr[i] = dr[i];
                }
                newTable.Rows.Add(newDr);
            }
        }
        return newTable;
    }

    public static DataTable GetColumnsForOrcaleTable(string tableName)
    {
        // Queried live from Oracle, not taken from the cache.
        return DBOper.GetColumnsForTable(tableName);
    }




    /// <summary>
    /// 获取用户创建的表的名称
    /// </summary>
    /// <returns>用户创建的表内容（表名/表Id）</returns>
    public static DataTable GetUserTable()
    {
        DataTable table = TableDataSet.Tables[1];
        DataView dv = table.DefaultView;
        // Keeps user tables ('U') and views ('V'); ToTable returns a copy, so later filter changes
        // do not affect it.
        dv.RowFilter = "tableType = 'U' or tableType = 'V'";
        return dv.ToTable();
    }


    /// <summary>
    /// 获取所有与本表关联的外键
    /// </summary>
    /// <param name="tableId">本表ID</param>
    /// <returns>含有外键表名,本表,引用表名,主键字段名,引用字段名</returns>
    public static DataView GetTableFK(int tableId)
    {
        DataTable table = TableDataSet.Tables[2];
        DataView dv = table.DefaultView;
        // The returned view is the shared DefaultView of Tables[2], so a later GetTableFK(int) or
        // GetFKFromTable call changes its filter; "TableID = 7" lists the keys where table 7 is
        // the referencing table.
        dv.RowFilter = "TableID = " + tableId;
        return dv;
    }


    /// <summary>
    /// 获取所有与本表关联的外键
    /// </summary>
    /// <param name="tableName">表名</param>
    /// <returns>含有外键表名,本表,引用表名,主键字段名,引用字段名</returns>
    public static DataTable GetTableFK(string tableName)
    {
        DataTable table = TableDataSet.Tables[2];
        DataTable newTable = table.Clone();
        DataRow newDr;
        foreach (DataRow dr in table.Rows)
        {
            if (dr["TableName"].ToString().ToLower() == tableName.ToLower())
            {
                newDr = newTable.NewRow();
                for (int i = 0; i < table.Columns.Count; i++)
                {
                    newDr[i] = dr[i];
                }
                newTable.Rows.Add(newDr);
            }
        }
        return newTable;
    }

    public static DataTable GetTableFKOracle(string tableName)
    {
        return DBOper.GetTableFKOracle(tableName);
    }
    public static DataTable GetAllTableFKOracle(string uid)
    {
        return DBOper.GetALLTableFKOracle(uid);
    }

    public static DataTable GetTableFK()
    {
        // Returns the cached table itself, unfiltered, so changes to it alter the cache.
        return TableDataSet.Tables[2];
    }

    /// <summary>
    /// 获取所有引用本表的外键
    /// </summary>
    /// <param name="tableId">表id</param>
    /// <returns>外键信息</returns>
    public static DataView GetFKFromTable(int tableId)
    {
        DataTable table = TableDataSet.Tables[2];
        DataView dv = table.DefaultView;
        // Lists the keys that reference this table, through the same shared view as
        // GetTableFK(int).
        dv.RowFilter = "ParentTableID = " + tableId;
        return dv;
    }

    /// <summary>
    /// 获取所有引用本表的外键
    /// </summary>
    /// <param name="tableName">表名</param>
    /// <returns>外键信息</returns>
    public static DataView GetFKFromTable(string tableName)
    {
        DataTable table = TableDataSet.Tables[2];
        DataView dv = table.DefaultView;
        // Quotes are doubled for the filter literal, so O'Neil becomes 'O''Neil'.
        dv.RowFilter = "ParentTableName = '" + tableName.Replace("'", "''") + "'";
        return dv;
    }

    /// <summary>
    /// 获取指定表的主键
    /// </summary>
    /// <param name="tableName">指定表名</param>
    /// <returns>主键信息</returns>
    public static DataTable GetTablePK(string tableName)
    {
        SqlParameter in_param = new SqlParameter("@table_name", tableName);

        SqlParameter[] param = new SqlParameter[1];
        param[0] = in_param;

        // Calls SQL Server's sp_pkeys procedure, which returns one row per primary key column.
        return DBOper.ExecuteDataTable("sp_pkeys", param, CommandType.StoredProcedure);
    }

    public static DataTable GetAccessAllTable()
    {
        return DBOper.GetAccessAllTable();
    }

    public static DataTable GetOracleTable()
    {
        return DBOper.GetOracleAllTable();
    }

    /// <summary>
    /// 获取指定表所有字段信息
    /// </summary>
    public static DataTable GetColumnsInfo(string TableName)
    {
        // Any type other than "access" or "oracle", including null, is treated as SQL Server.
        if (_sqltype == "access")
        {
            return DBOper.GetAccessTableColumnsInfo(TableName);
        }
        else if (_sqltype == "oracle")
        {
            return DBOper.GetOracleTableColumnsInfo(TableName);
        }
        else
        {
            return DBOper.GetMSSQLTableColumnsInfo(TableName);
        }
    }

    public static DataTable GetTablePKOracle(string tableName)
    {
        return DBOper.GetTablePKOracle(tableName);
    }
    public static SqlParameter[] param = null;
}
