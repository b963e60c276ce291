/*
 * Holds one row of the table-list query as a typed object. The DataRowView constructor copies the
 * tableName, id, tableType, script and createDate fields, which match the aliases of
 * TABLEINFORATION because DataTable column lookup ignores case by default.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;


public class TableDT
{
    private string _tableName;
    private int _id; 
    private string _tableType;
    private string _script;
    private string _createDate;


    public TableDT(){}

    /// <summary>
    /// Convert.ToString turns DBNull into "", but Convert.ToInt32 throws on a DBNull id, and a
    /// missing column makes the indexer throw. createDate is kept as text in the current culture's
    /// format.
    /// </summary>
    public TableDT(DataRowView dv)
    {
        _tableName = Convert.ToString(dv["tableName"]);
        _id = Convert.ToInt32(dv["id"]);
        _tableType = Convert.ToString(dv["tableType"]);
        _script = Convert.ToString(dv["script"]);
        _createDate = Convert.ToString(dv["createDate"]);
    }


    public string TableName
    {
        get { return _tableName; }
        set { _tableName = value; }
    }


    public int Id
    {
        get { return _id; }
        set { _id = value; }
    }

    public string TableType
    {
        get { return _tableType; }
        set { _tableType = value; }
    }


    public string Script
    {
        get { return _script; }
        set { _script = value; }
    }


    public string CreateDate
    {
        get { return _createDate; }
        set { _createDate = value; }
    } 
    

}
