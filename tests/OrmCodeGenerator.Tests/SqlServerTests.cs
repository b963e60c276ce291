/*
 * The SQL Server connection test, catalog reading and generation, driven through the library as
 * its caller drives them, against the SQL Server stand-in (stubs/SqlServerStandIn) serving the
 * PostgreSQL database orm_mssql_test, whose schema tests/mssql-schema.sql (re)creates.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Npgsql;
using OrmCodeGenerator;
using SqlServerStandIn;
using Xunit;

/// <summary>
/// Class fixture: it loads the schema into orm_mssql_test through Npgsql, then starts the server
/// that SqlServerTests connects to as SQL Server. xUnit calls Dispose after the class's last test,
/// which stops that server.
/// </summary>
public class SqlServerFixture : IDisposable
{
    /// <summary>
    /// Generator reads its Port back to build ServerName, so no test assumes a fixed port.
    /// </summary>
    public readonly StandInServer Server;
    /// <summary>
    /// Direct connection to the backing PostgreSQL database; Execute uses it to change the schema
    /// without going through the generator.
    /// </summary>
    public readonly string PgConnectionString;

    public SqlServerFixture()
    {
        string host = Environment.GetEnvironmentVariable("STANDIN_PG_HOST") ?? "localhost";
        int port = int.Parse(Environment.GetEnvironmentVariable("STANDIN_PG_PORT") ?? "5432");
        // Host and port default to localhost and 5432 unless STANDIN_PG_HOST and STANDIN_PG_PORT
        // are set.
        PgConnectionString = new NpgsqlConnectionStringBuilder { Host = host, Port = port, Database = "orm_mssql_test", Username = "orm", Password = "orm" }.ConnectionString;
        // Walks up the parent folders, trimming a trailing '/', until it finds one that holds
        // mssql-schema.sql.
        string dir = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "mssql-schema.sql"))) dir = Path.GetDirectoryName(dir.TrimEnd('/'));
        // The schema is in place before the server starts, so the first connection already sees
        // all seven user objects.
        Execute(File.ReadAllText(Path.Combine(dir, "mssql-schema.sql")));
        // The server is given the PostgreSQL host and port read above.
        Server = StandInServer.Start(0, host, port);
    }

    /// <summary>
    /// Opens a separate connection for each call and runs the SQL directly; tests use it to add and
    /// drop tables in the middle of a test.
    /// </summary>
    public void Execute(string sql)
    {
        using (NpgsqlConnection c = new NpgsqlConnection(PgConnectionString))
        {
            c.Open();
            using (NpgsqlCommand cmd = new NpgsqlCommand(sql, c)) cmd.ExecuteNonQuery();
        }
    }

    public void Dispose()
    {
        Server.Stop();
    }
}

public class SqlServerTests : IClassFixture<SqlServerFixture>
{
    /// <summary>
    /// The seven objects the generator must write files for, including the view customer_orders.
    /// </summary>
    static readonly string[] Tables = { "customer", "product", "orders", "order_line", "note", "tag", "customer_orders" };
    /// <summary>
    /// The single fixture instance that xUnit passes to every test of this class.
    /// </summary>
    readonly SqlServerFixture db;

    public SqlServerTests(SqlServerFixture db)
    {
        this.db = db;
    }

    GenerateNHibernate Generator(ServerType server, string password)
    {
        // ServerName uses the host,port form with the fixture's port. AssemblyName Shop is what
        // the mappings write after the class name, as in "customer, Shop".
        return new GenerateNHibernate { serverType = server, loginType = LoginType.SQLServerAuthentication, ServerName = "localhost," + db.Server.Port, DataBaseName = "orm_mssql_test", UID = "orm", PWD = password, AssemblyName = "Shop" };
    }

    // What the caller does before reading the catalog: test the connection, then point DBOper and DataMarket at it.
    GenerateNHibernate Connect(ServerType server)
    {
        GenerateNHibernate g = Generator(server, "orm");
        Assert.True(g.TestConnection(), g.getErrorMessage);
        // DBOper and DataMarket are static, so these settings stay in force for every later call
        // in the process until the next Connect.
        DBOper.ConnectString = g.ReturnConnectionString();
        // The enum's name, such as "MSSQL2005", is what selects DataMarket's database type.
        DataMarket.SetDbType(server.ToString());
        // GetUserTable caches its result, as SetTableDataSetNull_MakesTheNextReadSeeANewTable
        // shows, so the cache is cleared here and each test starts from the current catalog.
        DataMarket.SetTableDataSetNull();
        return g;
    }

    static TableList<TableDT> UserTables()
    {
        TableList<TableDT> tables = new TableList<TableDT>();
        // Wraps each row of the user-table list as a TableDT, in DefaultView order. The order
        // matters because tests pick tables by index: 0 is customer, 1 is product and 2 is orders.
        foreach (DataRowView row in DataMarket.GetUserTable().DefaultView) tables.Add(new TableDT(row));
        return tables;
    }

    static string[] Rows(DataTable table, params string[] columns)
    {
        // Convert.ToString turns DBNull into an empty string, so a missing value still leaves its
        // separating space, as in "customer_id int 0 1 " where no default is set.
        return table.Rows.Cast<DataRow>().Select(r => string.Join(" ", columns.Select(c => Convert.ToString(r[c])))).ToArray();
    }

    // Generates for every user table, as the caller does, into a new temporary folder.
    string Generate(ServerType server, CodeType code, bool relations, Action<GenerateNHibernate> options = null)
    {
        GenerateNHibernate g = Connect(server);
        g.codeType = code;
        g.RalationMapping = relations;
        g.OutPutFolderPath = Path.Combine(Path.GetTempPath(), "ormgen-" + Guid.NewGuid().ToString("N"));
        // Options run after the defaults above, so they can override any of them. The Access test
        // swaps serverType here, after Connect has already connected as SQL Server.
        if (options != null) options(g);
        // Tables are queued after the options run, read from the catalog the way the caller reads
        // it.
        foreach (TableDT table in UserTables()) g.TablesAL.Add(table.TableName);
        // Folders come before code because, with AppCode set, the files land under App_Code, which
        // only GenerateFileFolder creates.
        g.GenerateFileFolder();
        g.GenerateInstenceCode();
        return g.OutPutFolderPath;
    }

    [Theory]
    [InlineData(ServerType.MSSQL2000)]
    [InlineData(ServerType.MSSQL2005)]
    public void TestConnection_AcceptsTheLoginAndReportsTheRefusalOfAWrongPassword(ServerType server)
    {
        Assert.True(Generator(server, "orm").TestConnection());
        GenerateNHibernate g = Generator(server, "wrong");
        // A wrong password makes TestConnection return false and passes the backing database's
        // refusal text through getErrorMessage.
        Assert.False(g.TestConnection());
        Assert.Contains("password authentication failed for user \"orm\"", g.getErrorMessage);
    }

    [Theory]
    [InlineData(ServerType.MSSQL2000)]
    [InlineData(ServerType.MSSQL2005)]
    public void DataMarket_ReadsTheUserTablesAndTheirColumnsWithSqlServerTypes(ServerType server)
    {
        Connect(server);
        TableList<TableDT> tables = UserTables();
        // Tables report type U and the view reports V; TableType is trimmed before it is compared.
        Assert.Equal(new[] { "customer U", "product U", "orders U", "order_line U", "note U", "tag U", "customer_orders V" }, tables.Select(t => t.TableName + " " + t.TableType.Trim()));
        // The createDate column of the user-table list is typed DateTime, not string.
        Assert.Equal(typeof(DateTime), DataMarket.GetUserTable().Columns["createDate"].DataType);
        // tables[1] is product, looked up by Id. Its char column keeps length 8, text reports 16,
        // varbinary reports -1, and decimal gives length 9 with 2 decimal digits.
        Assert.Equal(new[] { "product_id int 4 0", "code char 8 0", "title text 16 0", "price decimal 9 2", "weight float 8 0", "rating real 4 0", "stock bigint 8 0", "photo varbinary -1 0", "guid uniqueidentifier 16 0" },
            Rows(DataMarket.GetColumnsForTable(tables[1].Id), "ColumnName", "ColumnType", "length", "decimaldigits"));
        // Lookup by name also works, and "Customer" still finds customer. Only customer_id is
        // marked, and defaults come back as text such as (now()), or empty where none is set.
        Assert.Equal(new[] { "customer_id int 0 1 ", "name varchar 0 0 ", "email varchar 1 0 ", "joined datetime 1 0 (now())", "active bit 1 0 (true)", "born smalldatetime 1 0 " },
            Rows(DataMarket.GetColumnsForTable("Customer"), "ColumnName", "ColumnType", "isnullable", "IsMarking", "DefaultValue"));
        // money and smallint are reported under their SQL Server type names.
        Assert.Equal(new[] { "order_id int", "customer_id int", "total money" }, Rows(DataMarket.GetColumnsForTable(tables[2].Id), "ColumnName", "ColumnType"));
        Assert.Equal(new[] { "order_id int", "product_id int", "quantity smallint" }, Rows(DataMarket.GetColumnsForTable("order_line"), "ColumnName", "ColumnType"));
    }

    [Theory]
    [InlineData(ServerType.MSSQL2000)]
    [InlineData(ServerType.MSSQL2005)]
    public void DataMarket_ReadsForeignAndPrimaryKeys(ServerType server)
    {
        Connect(server);
        TableList<TableDT> tables = UserTables();
        string[] fk = { "TableName", "ColumnName", "ParentTableName", "RColumnName" };
        // GetTableFK by Id returns a view, hence ToTable; orders has a single link, to customer.
        Assert.Equal(new[] { "orders customer_id customer customer_id" }, Rows(DataMarket.GetTableFK(tables[2].Id).ToTable(), fk));
        // order_line has two foreign keys, sorted here because their order is not checked.
        Assert.Equal(new[] { "order_line order_id orders order_id", "order_line product_id product product_id" }, Rows(DataMarket.GetTableFK("order_line"), fk).OrderBy(r => r));
        // With no argument every foreign-key column in the database is listed: one in orders, two
        // in order_line and one in tag.
        Assert.Equal(4, DataMarket.GetTableFK().Rows.Count);
        // GetFKFromTable goes the other way and lists the keys that point at the given table.
        Assert.Equal(new[] { "orders customer_id customer customer_id" }, Rows(DataMarket.GetFKFromTable(tables[0].Id).ToTable(), fk));
        Assert.Equal(new[] { "order_line product_id product product_id" }, Rows(DataMarket.GetFKFromTable("product").ToTable(), fk));
        // KEY_SEQ numbers the two columns of order_line's composite key as 1 and 2.
        Assert.Equal(new[] { "order_id 1", "product_id 2" }, Rows(DataMarket.GetTablePK("order_line"), "Column_Name", "KEY_SEQ"));
        Assert.Equal(new[] { "customer_id" }, Rows(DataMarket.GetTablePK("customer"), "Column_Name"));
        // The view has no primary key, so the result is empty.
        Assert.Empty(DataMarket.GetTablePK("customer_orders").Rows);
    }

    [Fact]
    public void GetColumnsInfo_GivesTheSchemaTableWithKeysAndIdentity()
    {
        Connect(ServerType.MSSQL2005);
        // GetColumnsInfo gives a schema table with CLR types and with key and identity flags.
        string[] columns = { "ColumnName", "DataType", "IsKey", "IsAutoIncrement" };
        // customer_id is both key and auto-increment, and the smalldatetime column born still maps
        // to DateTime.
        Assert.Equal(new[] { "customer_id System.Int32 True True", "name System.String False False", "email System.String False False", "joined System.DateTime False False", "active System.Boolean False False", "born System.DateTime False False" },
            Rows(DataMarket.GetColumnsInfo("customer"), columns));
        // Taking product's columns in order: text becomes String, real becomes Single, bigint
        // Int64, varbinary Byte[] and uniqueidentifier Guid.
        Assert.Equal(new[] { "System.Int32", "System.String", "System.String", "System.Decimal", "System.Double", "System.Single", "System.Int64", "System.Byte[]", "System.Guid" },
            Rows(DataMarket.GetColumnsInfo("product"), "DataType"));
        // order_line's key columns are keys without auto-increment, and smallint becomes Int16.
        Assert.Equal(new[] { "order_id System.Int32 True False", "product_id System.Int32 True False", "quantity System.Int16 False False" }, Rows(DataMarket.GetColumnsInfo("order_line"), columns));
        Assert.Equal(new[] { "System.Int32", "System.Int32", "System.Decimal" }, Rows(DataMarket.GetColumnsInfo("orders"), "DataType"));
        // A table name with a space needs quoting. The table is dropped in finally so that other
        // tests still see exactly seven tables.
        db.Execute("CREATE TABLE \"price list\" (id int)");
        try
        {
            Assert.Equal(new[] { "id" }, Rows(DataMarket.GetColumnsInfo("price list"), "ColumnName"));
        }
        finally
        {
            db.Execute("DROP TABLE \"price list\"");
        }
    }

    [Fact]
    public void SetTableDataSetNull_MakesTheNextReadSeeANewTable()
    {
        Connect(ServerType.MSSQL2005);
        // The first read finds seven tables and fills the cache.
        Assert.Equal(7, UserTables().Count);
        db.Execute("CREATE TABLE added (id int PRIMARY KEY)");
        try
        {
            // Still seven, because the cached list does not see the new table.
            Assert.Equal(7, UserTables().Count);
            DataMarket.SetTableDataSetNull();
            // After the reset the new table appears, at the end of the list.
            Assert.Equal("added", UserTables().Last().TableName);
        }
        finally
        {
            db.Execute("DROP TABLE added");
            // Dropping the table and clearing the cache again keeps later tests from reading a
            // cached list that still holds added.
            DataMarket.SetTableDataSetNull();
        }
    }

    [Theory]
    [InlineData(ServerType.MSSQL2000, false)]
    [InlineData(ServerType.MSSQL2005, false)]
    [InlineData(ServerType.MSSQL2000, true)]
    [InlineData(ServerType.MSSQL2005, true)]
    public void GenerateInstenceCode_CSharpWritesAClassAndAMappingPerTable(ServerType server, bool relations)
    {
        // Every combination must write a class and a mapping for all seven objects, the view
        // included.
        string dir = Generate(server, CodeType.CSharp, relations);
        foreach (string table in Tables)
        {
            Assert.True(File.Exists(Path.Combine(dir, table + ".cs")), table);
            Assert.True(File.Exists(Path.Combine(dir, "HBMXML", table + ".hbm.xml")), table);
        }
        string customer = File.ReadAllText(Path.Combine(dir, "customer.cs"));
        // No NameSpace is set, so the class is declared at top level.
        Assert.Contains("   public class customer" + Environment.NewLine, customer);
        Assert.Contains("      public customer(int customer_id,string name,string email,DateTime joined,bool active,DateTime born)", customer);
        Assert.Contains("      private DateTime joined;", customer);
        // Without a member prefix the field and the property share the column name, so the getter
        // returns active.
        Assert.Contains("      public  bool active" + Environment.NewLine + "      {" + Environment.NewLine + "         get {  return active; }", customer);
        Assert.DoesNotContain("namespace", customer);
        Assert.Contains("      public product(int product_id,string code,string title,decimal price,double weight,Single rating,long stock,byte[] photo,Guid guid)", File.ReadAllText(Path.Combine(dir, "product.cs")));
        string note = File.ReadAllText(Path.Combine(dir, "note.cs"));
        // note's body column comes out as object and version as byte[].
        Assert.Contains("      public note(string code,int grade,byte[] version,object body)", note);
        Assert.Contains("      private object body;", note);
        Assert.Contains("      public  object body" + Environment.NewLine + "      {", note);
        string map = File.ReadAllText(Path.Combine(dir, "HBMXML", "customer.hbm.xml"));
        // default-lazy is false when LazyInitializing is not set.
        Assert.Contains("<hibernate-mapping xmlns=\"urn:nhibernate-mapping-2.2\" default-lazy=\"false\">", map);
        Assert.Contains("<class name=\"customer, Shop\" table=\"customer\" >", map);
        // The int identity key becomes an id with length 4 and unsaved-value 0.
        Assert.Contains("<id name=\"customer_id\" column=\"customer_id\" type=\"Int32\"  length=\"4\" unsaved-value=\"0\">", map);
        Assert.Contains("<property name=\"name\" column=\"name\" type=\"String\" length=\"50\" />", map);
        Assert.Contains("<property name=\"joined\" column=\"joined\" type=\"DateTime\" />", map);
        Assert.Contains("<property name=\"born\" column=\"born\" type=\"DateTime\" />", map);
        Assert.DoesNotContain("dynamic-update", map);
        string product = File.ReadAllText(Path.Combine(dir, "HBMXML", "product.hbm.xml"));
        // Length is written for char, bigint and a non-key guid (30), but not for decimal, float,
        // real or varbinary.
        foreach (string property in new[] { "code\" type=\"String\" length=\"8\"", "price\" type=\"Decimal\"", "weight\" type=\"Double\"", "rating\" type=\"Single\"", "stock\" type=\"Int64\" length=\"8\"", "photo\" type=\"Byte[]\"", "guid\" type=\"Guid\" length=\"30\"" })
            Assert.Contains("column=\"" + property + " />", product);
        string orderLine = File.ReadAllText(Path.Combine(dir, "HBMXML", "order_line.hbm.xml"));
        // order_line's two-column key becomes a composite-id with one key-property per column, and
        // no id element is written.
        Assert.Contains("<composite-id>" + Environment.NewLine + "<key-property name=\"order_id\" column=\"order_id\" type=\"Int32\" length=\"4\" />" + Environment.NewLine
            + "<key-property name=\"product_id\" column=\"product_id\" type=\"Int32\" length=\"4\" />" + Environment.NewLine + "</composite-id>", orderLine);
        Assert.DoesNotContain("<id", orderLine);
        // A string key gets an assigned generator, while a uniqueidentifier key gets a guid
        // generator and length 16.
        Assert.Contains("<id name=\"code\" column=\"code\" type=\"String\"  length=\"8\">" + Environment.NewLine + "   <generator class=\"assigned\" />", File.ReadAllText(Path.Combine(dir, "HBMXML", "note.hbm.xml")));
        Assert.Contains("<id name=\"tag_id\" column=\"tag_id\" type=\"Guid\"  length=\"16\">" + Environment.NewLine + "   <generator class=\"guid\" />", File.ReadAllText(Path.Combine(dir, "HBMXML", "tag.hbm.xml")));
        string orders = File.ReadAllText(Path.Combine(dir, "HBMXML", "orders.hbm.xml"));
        string ordersClass = File.ReadAllText(Path.Combine(dir, "orders.cs"));
        if (relations)
        {
            // With relations on, orders' customer_id becomes a many-to-one named after the parent
            // table, with the column written at length 30.
            Assert.Contains("<many-to-one name=\"customer\" class=\"customer, Shop\">", orders);
            Assert.Contains("\">" + Environment.NewLine + "<column name=\"customer_id\" length=\"30\" /> ", orders);
            // orders, as the parent of order_line, gets an inverse lazy bag keyed by order_id, and
            // customer gets a bag named orders.
            Assert.Contains("<bag name=\"order_line\" inverse=\"true\" lazy=\"true\" cascade=\"all-delete-orphan\">" + Environment.NewLine + "<key column=\"order_id\" />", orders);
            Assert.DoesNotContain("<property name=\"customer_id\"", orders);
            Assert.Contains("<bag name=\"orders\"", map);
            // The class holds the parent object in a protected field and takes it in the
            // constructor in place of customer_id.
            Assert.Contains("      protected customer customer;", ordersClass);
            Assert.Contains("      public orders(int order_id,customer customer,decimal total)", ordersClass);
            Assert.Contains("         this.customer=customer;", ordersClass);
            // tag's note_code column links to note, so the association takes its name from the
            // parent table rather than the column.
            Assert.Contains("<many-to-one name=\"note\" class=\"note, Shop\">" + Environment.NewLine + "<column name=\"note_code\" length=\"30\" /> ", File.ReadAllText(Path.Combine(dir, "HBMXML", "tag.hbm.xml")));
            // order_id is also part of order_line's composite-id, so its many-to-one is written
            // with insert and update off.
            Assert.Contains("<many-to-one name=\"orders\" class=\"orders, Shop\" insert=\"false\" update=\"false\">", orderLine);
            Assert.Contains("      protected IList order_line;", ordersClass);
            Assert.Contains("      public IList order_line", ordersClass);
        }
        else
        {
            // Without relations the foreign key stays a plain Int32 property and a private int
            // field, and no bag or many-to-one is written.
            Assert.Contains("<property name=\"customer_id\" column=\"customer_id\" type=\"Int32\" length=\"4\" />", orders);
            Assert.DoesNotContain("many-to-one", orders);
            Assert.DoesNotContain("<bag", map);
            Assert.Contains("      private int customer_id;", ordersClass);
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GenerateInstenceCode_CSharpAppliesTheOptions(bool relations)
    {
        // Every option is set at once. AppCode moves the files under App_Code, LazyInitializing
        // makes properties virtual and default-lazy true, and DynamicUpdate adds dynamic-update.
        // Tb prefixes class and file names, _ prefixes fields, and the namespace qualifies the
        // mapping class names.
        string dir = Generate(ServerType.MSSQL2005, CodeType.CSharp, relations, g =>
        {
            g.AppCode = true;
            g.LazyInitializing = true;
            g.DynamicUpdate = true;
            g.ClassNamePrefixion = "Tb";
            g.MemberVariablePrefixion = "_";
            g.NameSpace = "Shop.Model";
        });
        string cs = File.ReadAllText(Path.Combine(dir, "App_Code", "Tborders.cs"));
        // The file opens with the two using lines, a blank line, and then the namespace block.
        Assert.StartsWith("using System;" + Environment.NewLine + "using System.Collections;" + Environment.NewLine + Environment.NewLine + "namespace Shop.Model" + Environment.NewLine + "{", cs);
        Assert.Contains("   public class Tborders", cs);
        Assert.Contains("      public Tborders()", cs);
        Assert.Contains("         this._total=total;", cs);
        // The property keeps the column name; only the field carries the _ prefix.
        Assert.Contains("      public  virtual decimal total" + Environment.NewLine + "      {" + Environment.NewLine + "         get {  return _total; }" + Environment.NewLine + "         set {  _total = value; }", cs);
        // The file ends by closing the class and then the namespace, each followed by a newline.
        Assert.EndsWith("   }" + Environment.NewLine + "}" + Environment.NewLine, cs);
        string map = File.ReadAllText(Path.Combine(dir, "App_Code", "HBMXML", "Tborders.hbm.xml"));
        Assert.Contains("default-lazy=\"true\"", map);
        Assert.Contains("<class name=\"Shop.Model.Tborders, Shop\" table=\"orders\" dynamic-update=\"true\">", map);
        // Nothing is written at the top of the output folder when AppCode is set.
        Assert.False(File.Exists(Path.Combine(dir, "Tborders.cs")));
        if (relations)
        {
            Assert.Contains("      protected Tbcustomer _customer;", cs);
            // The constructor parameter keeps the plain name customer while its type takes the
            // class prefix.
            Assert.Contains("(int order_id,Tbcustomer customer,decimal total)", cs);
            Assert.Contains("         this._customer=customer;", cs);
            Assert.Contains("      public  virtual Tbcustomer customer", cs);
            Assert.Contains("<many-to-one name=\"customer\" class=\"Shop.Model.Tbcustomer, Shop\">", map);
            // The bag's one-to-many target is qualified and prefixed in the same way as the class
            // names.
            Assert.Contains("<one-to-many class=\"Shop.Model.Tborder_line, Shop\" /> ", map);
        }
        else
            Assert.Contains("      private int _customer_id;", cs);
    }

    [Fact]
    public void GenerateInstenceCode_VBDotNetWritesAClassWithRelationsAndAMappingPerTable()
    {
        // VB output with relations off; the asserts below still expect the customer many-to-one,
        // its field and property, and the order_line collection.
        string dir = Generate(ServerType.MSSQL2005, CodeType.VBDotNET, false, g => g.NameSpace = "Shop");
        foreach (string table in Tables)
        {
            Assert.True(File.Exists(Path.Combine(dir, table + ".vb")), table);
            Assert.True(File.Exists(Path.Combine(dir, "HBMXML", table + ".hbm.xml")), table);
        }
        // VB type names appear here: Integer, Long, Single, Byte() and Guid.
        Assert.Contains("public sub New(ByVal product_id As Integer,ByVal code As String,ByVal title As String,ByVal price As Decimal,ByVal weight As Double,ByVal rating As Single,ByVal stock As Long,ByVal photo As Byte(),ByVal guid As Guid)",
            File.ReadAllText(Path.Combine(dir, "product.vb")));
        string vb = File.ReadAllText(Path.Combine(dir, "orders.vb"));
        Assert.Contains("Namespace Shop", vb);
        Assert.Contains("   public class orders", vb);
        // Collection and parent fields are protected and plain column fields private, all written
        // in the "name As type" form.
        Assert.Contains("      protected order_line As IList", vb);
        Assert.Contains("      private order_id As Integer", vb);
        Assert.Contains("      protected customer As customer", vb);
        Assert.Contains("      public   Property customer() As customer", vb);
        Assert.Contains("      public   Property total() As Decimal", vb);
        Assert.Contains("public sub New(ByVal order_id As Integer,ByVal customer As customer,ByVal total As Decimal)", vb);
        // VB assigns through Me, with no closing semicolon.
        Assert.Contains("         Me.customer=customer", vb);
        string note = File.ReadAllText(Path.Combine(dir, "note.vb"));
        Assert.Contains("public sub New(ByVal code As String,ByVal grade As Integer,ByVal version As Byte(),ByVal body As Object)", note);
        // The field declaration writes "Byte ()" with a space, unlike the "Byte()" used for the
        // parameter.
        Assert.Contains("      private version As Byte ()", note);
        Assert.Contains("      public   Property body() As Object" + Environment.NewLine + "        Get", note);
        Assert.Contains("      public Property order_line() As IList", vb);
        // No braces appear anywhere in the VB output.
        Assert.DoesNotContain("{", vb);
        // The file closes the region first, then the class, then the namespace.
        Assert.EndsWith("      #End Region" + Environment.NewLine + Environment.NewLine + "   End Class" + Environment.NewLine + "End Namespace" + Environment.NewLine, vb);
        string map = File.ReadAllText(Path.Combine(dir, "HBMXML", "orders.hbm.xml"));
        // The mapping qualifies class names with NameSpace, giving Shop.customer.
        Assert.Contains("<many-to-one name=\"customer\" class=\"Shop.customer, Shop\">", map);
        Assert.Contains("<bag name=\"order_line\"", map);
    }

    // Mono has no OleDb, so the Access writers read each table's schema through DataMarket's SQL
    // Server branch, whose GetSchemaTable gives the same columns as OleDb's.
    [Fact]
    public void GenerateInstenceCode_AccessWritesAClassAndAMappingPerTable()
    {
        // Connect runs as MSSQL2005; switching serverType afterwards means only the writers take
        // the Access path.
        string dir = Generate(ServerType.MSSQL2005, CodeType.CSharp, false, g => g.serverType = ServerType.Access20002003);
        string orderLine = File.ReadAllText(Path.Combine(dir, "order_line.cs"));
        // The Access path names the smallint column Int16 in both the class and the mapping.
        Assert.Contains("      private Int16 quantity;", orderLine);
        Assert.Contains("      public  Int16 quantity", orderLine);
        Assert.Contains("<property name=\"quantity\" column=\"quantity\" type=\"Int16\" />", File.ReadAllText(Path.Combine(dir, "HBMXML", "order_line.hbm.xml")));
        // Access ids carry no length attribute, and the identity column customer_id gets an
        // identity generator.
        Assert.Contains("<class name=\"customer, Shop\" table=\"customer\" >" + Environment.NewLine + "<id name=\"customer_id\" column=\"customer_id\" type=\"Int32\" unsaved-value=\"0\">" + Environment.NewLine
            + "   <generator class=\"identity\" />", File.ReadAllText(Path.Combine(dir, "HBMXML", "customer.hbm.xml")));
        // The guid key keeps its guid generator, also without a length.
        Assert.Contains("<id name=\"tag_id\" column=\"tag_id\" type=\"Guid\">" + Environment.NewLine + "   <generator class=\"guid\" />", File.ReadAllText(Path.Combine(dir, "HBMXML", "tag.hbm.xml")));
    }

    [Theory]
    [InlineData(ServerType.MSSQL2000)]
    [InlineData(ServerType.MSSQL2005)]
    public void DataMarket_GivesTheDescriptionsAsScript(ServerType server)
    {
        Connect(server);
        // Script holds the description where one is set and the name otherwise: customer shows its
        // table description, while product shows its plain name.
        Assert.Equal(new[] { "People who buy", "product" }, UserTables().Take(2).Select(t => t.Script));
        // Columns follow the same rule: only name has a description, "Full name".
        Assert.Equal(new[] { "customer_id", "Full name", "email", "joined", "active", "born" }, Rows(DataMarket.GetColumnsForTable("customer"), "Script"));
    }
}
