// The Oracle connection test, catalog reading and generation, run as their caller runs them,
// through the Oracle stand-in (stubs/System.Data.OracleClient) on PostgreSQL database
// orm_oracle_test, whose tables tests/oracle-schema.sql makes anew before the tests.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Npgsql;
using OrmCodeGenerator;
using Xunit;

/// <summary>
/// Class fixture that rebuilds the tables of orm_oracle_test from tests/oracle-schema.sql once,
/// before the first test of OracleTests runs.
/// </summary>
public class OracleSchema
{
    public OracleSchema()
    {
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        // Walks up from the folder of the test binaries, one parent at a time, until it reaches a
        // directory holding tests/oracle-schema.sql.
        while (!File.Exists(Path.Combine(dir, "tests", "oracle-schema.sql")))
            dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
        // Host and port come from STANDIN_PG_HOST and STANDIN_PG_PORT when those are set,
        // otherwise localhost and 5432. With pooling off, disposing the connection closes it
        // instead of keeping it in a pool.
        var login = new NpgsqlConnectionStringBuilder
        {
            Host = Environment.GetEnvironmentVariable("STANDIN_PG_HOST") ?? "localhost",
            Port = int.Parse(Environment.GetEnvironmentVariable("STANDIN_PG_PORT") ?? "5432"),
            Database = "orm_oracle_test", Username = "orm", Password = "orm", Pooling = false,
        };
        using (var conn = new NpgsqlConnection(login.ConnectionString))
        {
            conn.Open();
            // The whole script is passed as one command text; Npgsql accepts several
            // semicolon-separated statements in a single command.
            using (var cmd = new NpgsqlCommand(File.ReadAllText(Path.Combine(dir, "tests", "oracle-schema.sql")), conn))
                cmd.ExecuteNonQuery();
        }
    }
}

/// <summary>
/// Every test reads the same four tables: DEPT; EMP, which refers to DEPT; EMP_SKILL, with a
/// two-column key; and SKILL_NOTE, whose two-column foreign key points at EMP_SKILL.
/// </summary>
public class OracleTests : IClassFixture<OracleSchema>
{
    /// <summary>
    /// Generated files break lines with Environment.NewLine, so every multi-line expectation is
    /// joined with it.
    /// </summary>
    static readonly string NL = Environment.NewLine;
    // EMP_SKILL's key and SKILL_NOTE's, as both mapping writers write them
    static readonly string CompositeId = "<composite-id>" + NL + "<key-property name=\"EMP_ID\" column=\"EMP_ID\" type=\"Decimal\" />" + NL
        + "<key-property name=\"SKILL_CODE\" column=\"SKILL_CODE\" type=\"String\" />" + NL + "</composite-id>";
    /// <summary>
    /// SKILL_NOTE's string key, which gets an assigned generator whether or not relation mapping is
    /// on.
    /// </summary>
    static readonly string StringId = "<id name=\"NOTE_ID\" column=\"NOTE_ID\" type=\"String\" length=\"12\">" + NL + "   <generator class=\"assigned\" />";

    /// <summary>
    /// ServerName holds the database name because the Oracle connection string uses it as Data
    /// Source. The pwd parameter lets one test pass a wrong password, and each call picks a new
    /// output folder.
    /// </summary>
    static GenerateNHibernate Generator(string pwd = "orm")
    {
        return new GenerateNHibernate
        {
            serverType = ServerType.Oracle, ServerName = "orm_oracle_test", UID = "orm", PWD = pwd, codeType = CodeType.CSharp,
            NameSpace = "Shop", AssemblyName = "Shop.Model",
            OutPutFolderPath = Path.Combine(Path.GetTempPath(), "ormgen-" + Guid.NewGuid().ToString("N")),
        };
    }

    // What the caller does before reading the catalog: test the connection, then point DBOper and DataMarket at it.
    static GenerateNHibernate Connected()
    {
        GenerateNHibernate g = Generator();
        // Passing getErrorMessage as the assert message makes a failed connection show the
        // database's error text.
        Assert.True(g.TestConnection(), g.getErrorMessage);
        // DBOper and DataMarket hold static state, so every later catalog read in the process uses
        // this connection until another test replaces it.
        DBOper.ConnectString = g.ReturnConnectionString();
        DataMarket.SetDbType("oracle");
        return g;
    }

    static GenerateNHibernate Generated(GenerateNHibernate g)
    {
        // Queues every table the catalog lists, so each of the four gets a class and a mapping.
        foreach (DataRow row in DataMarket.GetOracleTable().Rows)
            g.TablesAL.Add(row["Tname"].ToString());
        // Folders come first, because the mappings are written into the HBMXML folder this call
        // creates.
        g.GenerateFileFolder();
        g.GenerateInstenceCode();
        return g;
    }

    static string Read(GenerateNHibernate g, string file)
    {
        return File.ReadAllText(Path.Combine(g.OutPutFolderPath, file));
    }

    static IEnumerable<string> Rows(DataTable table, params string[] columns)
    {
        // Flattens each row to its chosen columns joined by spaces, in the table's row order;
        // EMP's first column, for example, becomes "EMP EMP_ID NUMBER 22 N".
        return table.Rows.Cast<DataRow>().Select(r => string.Join(" ", columns.Select(c => r[c].ToString())));
    }

    static IEnumerable<string> Sorted(IEnumerable<string> rows)
    {
        // Ordinal sorting gives a fixed order wherever the catalog's own order is not checked;
        // "EMP" sorts before "EMP_SKILL" because it is a prefix of it.
        return rows.OrderBy(s => s, StringComparer.Ordinal);
    }

    [Fact]
    public void TestConnection_OpensWithTheRightPasswordAndReportsAWrongOne()
    {
        Assert.True(Generator().TestConnection());
        GenerateNHibernate wrong = Generator("wrong");
        Assert.False(wrong.TestConnection());
        // A refused login is reported through getErrorMessage with the database's own text rather
        // than thrown.
        Assert.Contains("password authentication failed for user \"orm\"", wrong.getErrorMessage);
    }

    [Fact]
    public void DataMarket_ListsTheUsersTablesAndTheirColumnsAsOracleNamesThem()
    {
        Connected();
        // The names are sorted, because only the set of tables is checked.
        Assert.Equal(new[] { "DEPT", "EMP", "EMP_SKILL", "SKILL_NOTE" }, Sorted(Rows(DataMarket.GetOracleTable(), "Tname")));
        // Columns are not sorted here, so they come in table column order, with Oracle type names
        // and lengths: NUMBER 22, DATE 7, CLOB and BLOB 4000, INTERVAL 16. Nullability is reported
        // as Y or N.
        Assert.Equal(new[] { "EMP EMP_ID NUMBER 22 N", "EMP DEPT_ID NUMBER 22 N", "EMP FULL_NAME VARCHAR2 40 N", "EMP GRADE CHAR 2 Y",
                "EMP NOTES CLOB 4000 Y", "EMP PHOTO BLOB 4000 Y", "EMP RATING FLOAT 22 Y", "EMP HIRED DATE 7 Y", "EMP ACTIVE NUMBER 22 Y", "EMP SHIFT INTERVAL 16 Y" },
            Rows(DataMarket.GetColumnsForOrcaleTable("EMP"), "TableName", "ColumnName", "ColumnType", "length", "isnullable"));
        // A null table name yields an empty table rather than an exception.
        Assert.Empty(DataMarket.GetColumnsForOrcaleTable(null).Rows);
        // GetColumnsInfo numbers columns from 1 and gives the same type names and sizes.
        Assert.Equal(new[] { "1 ID NUMBER 22", "2 NAME VARCHAR2 50", "3 BUDGET NUMBER 22", "4 OPENED DATE 7" },
            Rows(DataMarket.GetColumnsInfo("DEPT"), "ColumnOrdinal", "ColumnName", "dataType", "ColumnSize"));
    }

    [Fact]
    public void DataMarket_ReadsPrimaryKeysAndForeignKeysPairedColumnByColumn()
    {
        Connected();
        // A two-column primary key comes back as two rows that share one constraint name, one row
        // per column.
        Assert.Equal(new[] { "PK_EMP_SKILL EMP_SKILL EMP_ID", "PK_EMP_SKILL EMP_SKILL SKILL_CODE" },
            Rows(DataMarket.GetTablePKOracle("EMP_SKILL"), "PKName", "Table_name", "Column_Name"));
        // Each child column of the composite foreign key is paired with its own parent column, and
        // ref_constraint names the parent key being referenced.
        Assert.Equal(new[] { "FK_NOTE_SKILL SKILL_NOTE EMP_ID PK_EMP_SKILL EMP_SKILL EMP_ID", "FK_NOTE_SKILL SKILL_NOTE SKILL_CODE PK_EMP_SKILL EMP_SKILL SKILL_CODE" },
            Sorted(Rows(DataMarket.GetTableFKOracle("SKILL_NOTE"), "FKName", "TableName", "ColumnName", "ref_constraint", "ParentTableName", "RColumnName")));
        // The owner is passed in upper case as ORM; the four rows are the column pairs of three
        // foreign keys.
        Assert.Equal(new[] { "EMP DEPT_ID DEPT ID", "EMP_SKILL EMP_ID EMP EMP_ID", "SKILL_NOTE EMP_ID EMP_SKILL EMP_ID", "SKILL_NOTE SKILL_CODE EMP_SKILL SKILL_CODE" },
            Sorted(Rows(DataMarket.GetAllTableFKOracle("ORM"), "TableName", "ColumnName", "ParentTableName", "RColumnName")));
    }

    [Fact]
    public void GenerateInstenceCode_WritesAClassAndAMappingPerOracleTable()
    {
        GenerateNHibernate g = Generated(Connected());
        // Eight files means a class and a mapping for each of the four tables and nothing else,
        // since no config file is written in this path.
        Assert.Equal(8, Directory.GetFiles(g.OutPutFolderPath, "*", SearchOption.AllDirectories).Length);
        string emp = Read(g, "EMP.cs");
        // The constructor shows the type mapping: NUMBER to decimal, VARCHAR2, CHAR and CLOB to
        // string, BLOB to byte[], FLOAT to double, DATE to DateTime, and INTERVAL to object.
        Assert.Contains("public EMP(decimal EMP_ID,decimal DEPT_ID,string FULL_NAME,string GRADE,string NOTES,byte[] PHOTO,double RATING,DateTime HIRED,decimal ACTIVE,object SHIFT)", emp);
        Assert.Contains("      private DateTime HIRED;", emp);
        Assert.Contains("      private string NOTES;", emp);
        // The double space after public is where virtual goes when LazyInitializing is set, as
        // SqlServerTests asserts.
        Assert.Contains("      public  string GRADE" + NL, emp);
        Assert.Contains("      public  object SHIFT" + NL + "      {", emp);
        string empXml = Read(g, "HBMXML/EMP.hbm.xml");
        // With NameSpace set to Shop the class name is qualified, and the single NUMBER key
        // becomes an id with unsaved-value 0.
        Assert.Contains("<class name=\"Shop.EMP, Shop.Model\" table=\"EMP\" >" + NL + "<id name=\"EMP_ID\" column=\"EMP_ID\" type=\"Decimal\"  length=\"22\" unsaved-value=\"0\">", empXml);
        // Each non-key column becomes a property. VARCHAR2 and CHAR keep their length, while the
        // other types carry none.
        foreach (string p in new[] { "DEPT_ID\" type=\"Decimal\"", "FULL_NAME\" type=\"String\" length=\"40\"", "GRADE\" type=\"String\" length=\"2\"", "NOTES\" type=\"String\"",
                "PHOTO\" type=\"Byte[]\"", "RATING\" type=\"Double\"", "HIRED\" type=\"DateTime\"", "ACTIVE\" type=\"Decimal\"" })
            Assert.Contains("column=\"" + p + " />", empXml);
        string skillXml = Read(g, "HBMXML/EMP_SKILL.hbm.xml");
        // EMP_SKILL's composite-id follows the class tag directly, and only SINCE comes after it
        // before the class closes.
        Assert.Contains("\" >" + NL + CompositeId, skillXml);
        Assert.Contains(CompositeId + NL + "<property name=\"SINCE\" column=\"SINCE\" type=\"DateTime\" />" + NL + "</class>", skillXml);
        Assert.Contains(StringId, Read(g, "HBMXML/SKILL_NOTE.hbm.xml"));
    }

    [Fact]
    public void GenerateInstenceCode_WithRalationMapping_WritesManyToOneAndBags()
    {
        GenerateNHibernate g = Connected();
        // Relation mapping with prefixes: C goes on class and file names and m_ on fields, while
        // table and property names stay as they are. An empty NameSpace leaves the mapping class
        // names unqualified.
        g.RalationMapping = true;
        g.ClassNamePrefixion = "C";
        g.MemberVariablePrefixion = "m_";
        g.NameSpace = "";
        Generated(g);
        string dept = Read(g, "CDEPT.cs"), emp = Read(g, "CEMP.cs");
        // DEPT, which EMP refers to, gains a protected IList named after the child table.
        Assert.Contains("      protected IList m_EMP;", dept);
        Assert.Contains("      public IList EMP" + NL + "      {" + NL + "         get {  return m_EMP; }", dept);
        // In EMP the DEPT_ID column becomes a CDEPT parameter and field named after the parent
        // table, and its scalar field and property mapping disappear.
        Assert.Contains("      public CEMP(decimal EMP_ID,CDEPT DEPT,string FULL_NAME,string GRADE,string NOTES,byte[] PHOTO,double RATING,DateTime HIRED,decimal ACTIVE,object SHIFT)"
            + NL + "      {" + NL + "         this.m_EMP_ID=EMP_ID;" + NL + "         this.m_DEPT=DEPT;", emp);
        Assert.Contains("      protected CDEPT m_DEPT;", emp);
        Assert.Contains("      public  CDEPT DEPT" + NL, emp);
        Assert.DoesNotContain("private decimal m_DEPT_ID;", emp);
        Assert.Contains("      private decimal m_EMP_ID;", emp);
        Assert.Contains("      public  object SHIFT" + NL + "      {", emp);
        string empXml = Read(g, "HBMXML/CEMP.hbm.xml");
        Assert.Contains("<class name=\"CEMP, Shop.Model\" table=\"EMP\" >" + NL + "<id name=\"EMP_ID\" column=\"EMP_ID\" type=\"Decimal\"  length=\"22\" unsaved-value=\"0\">", empXml);
        Assert.DoesNotContain("<property name=\"DEPT_ID\"", empXml);
        foreach (string p in new[] { "NOTES\" type=\"String\"", "PHOTO\" type=\"Byte[]\"", "RATING\" type=\"Double\"" })
            Assert.Contains("column=\"" + p + " />", empXml);
        // The many-to-one keeps DEPT_ID as its column, written with length 30.
        Assert.Contains("<many-to-one name=\"DEPT\" class=\"CDEPT, Shop.Model\">" + NL + "<column name=\"DEPT_ID\" length=\"30\" /> ", empXml);
        // EMP, as the parent of EMP_SKILL, gets an inverse lazy bag keyed by EMP_ID.
        Assert.Contains("<bag name=\"EMP_SKILL\" inverse=\"true\" lazy=\"true\" cascade=\"all-delete-orphan\">" + NL + "<key column=\"EMP_ID\" />" + NL
            + "<one-to-many class=\"CEMP_SKILL, Shop.Model\" /> ", empXml);
        Assert.Contains("<bag name=\"EMP\" inverse=\"true\" lazy=\"true\" cascade=\"all-delete-orphan\">" + NL + "<key column=\"DEPT_ID\" />", Read(g, "HBMXML/CDEPT.hbm.xml"));
        string skillXml = Read(g, "HBMXML/CEMP_SKILL.hbm.xml");
        Assert.Contains("\" >" + NL + CompositeId, skillXml);
        // EMP_ID is also a key-property of EMP_SKILL, so the many-to-one to CEMP is written with
        // insert and update off, which leaves that column to the composite-id.
        Assert.Contains("<many-to-one name=\"EMP\" class=\"CEMP, Shop.Model\" insert=\"false\" update=\"false\">", skillXml);
        // SKILL_NOTE's string key is written the same way as it is without relation mapping.
        Assert.Contains(StringId, Read(g, "HBMXML/CSKILL_NOTE.hbm.xml"));
    }
}
