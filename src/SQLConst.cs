/// <summary>
/// Holds the SQL text used to read catalog metadata: table lists, column details, foreign keys and
/// primary keys. There are variants for SQL Server sys views, SQL Server 2000 dbo system tables,
/// and Oracle dictionary views. The SQL Server queries are complete statements, while the Oracle
/// ones end in an "=" and need the caller to append a quoted table name or owner. The variants
/// mostly share result aliases such as TableName, ColumnName and ParentTableName. The private
/// constructor keeps the class from being instantiated, so the constants are read as SQLConst.NAME.
/// </summary>
public class SQLConst
{
    /// <summary>
    /// Returns one row per column of user tables (type 'U'), ordered by table id and then column
    /// position. Script falls back to the column name when no extended property exists.
    /// DefaultValue is '' when there is no default, a fixed text when the default is '(getdate())',
    /// and the raw default text otherwise. Columns whose type is sysname are dropped.
    /// </summary>
    public const string COLUMNINFORMATION = "SELECT oj.Name AS TableName, cl.Name AS ColumnName,"
        + "tp.Name AS ColumnType, tp.xtype AS ColumnTypeIndex, cl.length, cl.xscale AS decimaldigits, "
        + "Script =  CASE  WHEN ep.[Value] IS Null THEN cl.Name ELSE ep.[Value] END, "
        + "DefaultValue = CASE WHEN cm.text IS NULL THEN '' WHEN cm.text = '(getdate())' "
        + "THEN '当前日期'  ELSE cm.text  END, cl.isnullable, cl.colstat AS IsMarking, cl.id, cl.colid "
        + "FROM sys.syscolumns cl LEFT JOIN sys.sysobjects oj ON oj.id = cl.id LEFT JOIN sys.systypes tp ON cl.xtype = tp.xtype LEFT JOIN "
        + "sys.syscomments cm ON cm.id=cl.cdefault LEFT JOIN sys.extended_properties ep ON ep.major_id = cl.id AND "
        + "ep.minor_id = cl.colid WHERE oj.type='U' AND tp.Name != 'sysname'  ORDER BY oj.id, cl.colid";

    /// <summary>
    /// Returns the same result columns as COLUMNINFORMATION, but reads descriptions from
    /// dbo.sysproperties, matching on id and smallid instead of major_id and minor_id.
    /// </summary>
    public const string COLUMNINFORMATION2000 = "SELECT oj.Name AS TableName, cl.Name AS ColumnName,"
        + "tp.Name AS ColumnType,tp.xtype AS ColumnTypeIndex, cl.length, cl.xscale AS decimaldigits,"
        + "Script =  CASE  WHEN ep.[Value] IS Null THEN cl.Name ELSE ep.[Value] END, "
        + "DefaultValue = CASE WHEN cm.text IS NULL THEN '' WHEN cm.text = '(getdate())' "
        + "THEN '当前日期'  ELSE cm.text  END, cl.isnullable, cl.colstat AS IsMarking, cl.id, cl.colid "
        + "FROM dbo.syscolumns cl LEFT JOIN dbo.sysobjects oj ON oj.id = cl.id LEFT JOIN "
        + "dbo.systypes tp ON cl.xtype = tp.xtype LEFT JOIN dbo.syscomments cm ON cm.id=cl.cdefault "
        + "LEFT JOIN dbo.sysproperties ep ON ep.id = cl.id AND ep.smallid = cl.colid "
        + "WHERE oj.type='U' AND tp.Name != 'sysname'  ORDER BY oj.id, cl.colid";

    /// <summary>
    /// Ends with "table_name=", so the caller must append a quoted name such as 'EMP'. It returns
    /// fewer fields than the SQL Server variants: no type index, scale, default or description.
    /// </summary>
    public const string COLUMNINFORMATIONORACLE = "select  table_name as TableName,column_name as ColumnName ,data_type as ColumnType,"
        +"data_length as length, nullable as isnullable from all_tab_cols where table_name=";

    /// <summary>
    /// Returns one row per child/parent column pair of every foreign key in the database, with no
    /// filter or ordering; the join on fkey and rkey lines up each pair.
    /// </summary>
    public const string GETTABLEFK = "SELECT OBJECT_NAME(fk.constid) AS FKName, fk.constid AS FKID, "
        + "OBJECT_NAME(fk.fkeyid) AS TableName, fk.fkeyid AS TableID, cl.name AS ColumnName, RCol.name AS RColumnName, "
        + "OBJECT_NAME(fk.rkeyid) AS ParentTableName, fk.rkeyid AS ParentTableID FROM sys.sysobjects oj INNER JOIN  sys.sysforeignkeys fk ON  oj.xtype = 'F' AND  oj.id = fk.constid INNER JOIN sys.syscolumns cl ON   fk.fkeyid = cl.id INNER JOIN "
        + "sys.syscolumns RCol ON fk.rkeyid = RCol.id AND fk.fkey = cl.colid AND fk.rkey = RCol.colid ";

    public const string GETTABLEFK2000 = "SELECT OBJECT_NAME(fk.constid) AS FKName, fk.constid AS FKID, "
        + "OBJECT_NAME(fk.fkeyid) AS TableName, fk.fkeyid AS TableID, cl.name AS ColumnName, RCol.name AS RColumnName, "
        + "OBJECT_NAME(fk.rkeyid) AS ParentTableName, fk.rkeyid AS ParentTableID FROM dbo.sysobjects oj INNER JOIN dbo.sysforeignkeys fk ON  oj.xtype = 'F' AND  oj.id = fk.constid INNER JOIN dbo.syscolumns cl ON  fk.fkeyid = cl.id INNER JOIN dbo.syscolumns RCol ON fk.rkeyid = RCol.id AND fk.fkey = cl.colid AND fk.rkey = RCol.colid";

    /// <summary>
    /// Pairs child and parent key columns by position, so composite keys match column by column;
    /// the text ends with "c.table_name =" awaiting a quoted table name. The dba_ views require
    /// dictionary access rights.
    /// </summary>
    public const string GETTABLEFKORACLE = "select c.constraint_name as FKName,"
        + "c.table_name      as TableName,c.column_name     as ColumnName,a.constraint_name as ref_constraint, "
        + "a.table_name as ParentTableName,a.column_name as RColumnName"
        + " from  dba_cons_columns a ,dba_constraints b,dba_cons_columns c where a.constraint_name = b.r_constraint_name and "
        + "  b.constraint_name = c.constraint_name and "
        + "  a.owner = b.r_owner and   c.owner = b.owner and "
        + "  a.position = c.position and  c.table_name =  ";

    /// <summary>
    /// Same as GETTABLEFKORACLE, but filters on the constraint owner instead, returning the foreign
    /// keys of every table in one schema.
    /// </summary>
    public const string GETALLTABLEFKORACLE = "select c.constraint_name as FKName,"
        + "c.table_name      as TableName,c.column_name     as ColumnName,a.constraint_name as ref_constraint, "
        + "a.table_name as ParentTableName,a.column_name as RColumnName"
        + " from  dba_cons_columns a ,dba_constraints b,dba_cons_columns c where a.constraint_name = b.r_constraint_name and "
        + "  b.constraint_name = c.constraint_name and "
        + "  a.owner = b.r_owner and   c.owner = b.owner and "
        + "  a.position = c.position and  b.owner =  ";

    /// <summary>
    /// Lists every object in sysobjects, not only tables; the tableType column lets callers filter.
    /// minor_id = 0 selects the object-level description, and Script falls back to the object name.
    /// </summary>
    public const string TABLEINFORATION = "SELECT Script = CASE WHEN ep.[Value] IS NULL THEN oj.Name ELSE ep.[Value] " 
        + " END, oj.Name AS TableName, oj.id AS id, oj.crdate AS createDate, "
        + "oj.type AS tableType FROM sys.sysobjects oj  LEFT JOIN sys.extended_properties ep ON "
        + "ep.major_id = oj.id AND ep.minor_id = 0 ORDER BY oj.id";

    public const string TABLEINFORATION2000 = "SELECT Script = CASE WHEN ep.[Value] IS NULL THEN oj.Name ELSE ep.[Value] "
        + " END, oj.Name AS TableName, oj.id AS id, oj.crdate AS createDate,oj.type AS tableType "
        + "FROM dbo.sysobjects oj LEFT JOIN dbo.sysproperties ep ON ep.id = oj.id AND "
        + "ep.smallid = 0 ORDER BY oj.id";

    /// <summary>
    /// This is the name of a system stored procedure rather than a query; it must be executed with
    /// the table name as its argument.
    /// </summary>
    public const string GETTABLEPK = "sp_pkeys";

    /// <summary>
    /// Ends with "Table_name=" for an appended quoted name; the index name is returned as PKName.
    /// </summary>
    public const string GETTABLEPKORACLE = "select index_name as PKName,Table_name,column_name "
        + "from  dba_ind_columns where Table_name=";

    private SQLConst()
    {
    }
}
