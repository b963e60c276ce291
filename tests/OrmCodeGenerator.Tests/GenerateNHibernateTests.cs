/*
 * Checks how GenerateNHibernate builds connection strings, lays out its output folders, writes the
 * NHibernate config file, reports failures and reports progress. Each test builds a fresh
 * generator through Generator, which fixes the server, database, user and password values, so the
 * expected strings below can spell those values out literally. Every test that writes the config
 * calls GenerateFileFolder first, because that call makes the folders the config file is written
 * into. Output goes to unique paths under the system temp directory, so no two tests share a
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using OrmCodeGenerator;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GenerateNHibernateTests
{
    /// <summary>
    /// Returns a fresh path under the temp directory that does not exist yet; the "N" Guid format
    /// gives 32 hex digits, which keeps runs from colliding.
    /// </summary>
    static string NewFolder()
    {
        return Path.Combine(Path.GetTempPath(), "ormgen-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>
    /// The values set here are the ones spelled out in the expected strings: db1 as server, shop as
    /// database, u and p as credentials, and /data/a.mdb as the Access file.
    /// </summary>
    static GenerateNHibernate Generator(ServerType server, LoginType login, DriverType driver)
    {
        return new GenerateNHibernate { serverType = server, loginType = login, driverType = driver, ServerName = "db1", DataBaseName = "shop", UID = "u", PWD = "p", AccessFilePath = "/data/a.mdb", AssemblyName = "Shop.Model" };
    }

    /// <summary>
    /// Each row fixes the server, login and driver, and the exact string ReturnConnectionString
    /// must return. An empty string is expected for Access with the native client and for Windows
    /// login over ODBC on both SQL Server versions. With Windows login the SQL Server forms replace
    /// the password with Integrated Security but keep User Id, and the two versions spell that
    /// setting differently. The MySQL rows are set to Windows login yet still carry Uid and Pwd.
    /// </summary>
    [Theory]
    [InlineData(ServerType.Access20002003, LoginType.SQLServerAuthentication, DriverType.ODBC, "Driver={Microsoft Access Driver (*.mdb)};Dbq=/data/a.mdb;Uid=u;Pwd=p;")]
    [InlineData(ServerType.Access20002003, LoginType.SQLServerAuthentication, DriverType.OLEDB, "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=/data/a.mdb;User Id=u;Password=p;")]
    [InlineData(ServerType.Access20002003, LoginType.SQLServerAuthentication, DriverType.SQLNativeClient, "")]
    [InlineData(ServerType.MSSQL2000, LoginType.SQLServerAuthentication, DriverType.ODBC, "Driver={SQL Server};Server=db1;Database=shop;Uid=u;Pwd=p;")]
    [InlineData(ServerType.MSSQL2000, LoginType.SQLServerAuthentication, DriverType.OLEDB, "Provider=sqloledb;Data Source=db1;Initial Catalog=shop;User Id=u;Password=p;")]
    [InlineData(ServerType.MSSQL2000, LoginType.SQLServerAuthentication, DriverType.SQLNativeClient, "server=db1;database=shop;uid=u;pwd=p;")]
    [InlineData(ServerType.MSSQL2000, LoginType.WindowsAuthentication, DriverType.OLEDB, "Provider=sqloledb;Data Source=db1;Initial Catalog=shop;Integrated Security=SSPI;Persist Security Info=False;User Id=u;")]
    [InlineData(ServerType.MSSQL2000, LoginType.WindowsAuthentication, DriverType.SQLNativeClient, "server=db1;database=shop;Integrated Security=SSPI;User Id=u;")]
    [InlineData(ServerType.MSSQL2000, LoginType.WindowsAuthentication, DriverType.ODBC, "")]
    [InlineData(ServerType.MSSQL2005, LoginType.SQLServerAuthentication, DriverType.SQLNativeClient, "server=db1;database=shop;uid=u;pwd=p;")]
    [InlineData(ServerType.MSSQL2005, LoginType.WindowsAuthentication, DriverType.SQLNativeClient, "server=db1;database=shop;integrated security = sspi;User Id=u;")]
    [InlineData(ServerType.MSSQL2005, LoginType.WindowsAuthentication, DriverType.ODBC, "")]
    [InlineData(ServerType.MYSql, LoginType.WindowsAuthentication, DriverType.ODBC, "Driver={mySQL};Server=db1;Option=16834;Database=shop;Uid=u;Pwd=p;")]
    [InlineData(ServerType.MYSql, LoginType.WindowsAuthentication, DriverType.OLEDB, "Provider=msdaora;Data Source=db1;Initial Catalog=shop;User Id=u;Password=p;")]
    [InlineData(ServerType.MYSql, LoginType.WindowsAuthentication, DriverType.SQLNativeClient, "Host=db1;database=shop;User Id=u;PassWord=p;")]
    [InlineData(ServerType.Oracle, LoginType.SQLServerAuthentication, DriverType.ODBC, "Driver={Microsoft ODBC for Oracle};Server=db1;Option=16834;Uid=u;Pwd=p;")]
    [InlineData(ServerType.Oracle, LoginType.SQLServerAuthentication, DriverType.OLEDB, "Provider=MSDAORA.1;Data Source=db1;User Id=u;Password=p;")]
    [InlineData(ServerType.Oracle, LoginType.SQLServerAuthentication, DriverType.SQLNativeClient, "Data Source=db1;uid=u;pwd=p;")]
    public void ReturnConnectionString_BuildsEachServerLoginAndDriverForm(ServerType server, LoginType login, DriverType driver, string expected)
    {
        Assert.Equal(expected, Generator(server, login, driver).ReturnConnectionString());
    }

    [Fact]
    public void GenerateFileFolder_CreatesTheFoldersWithAndWithoutAppCode()
    {
        // First pass: AppCode is left unset, so HBMXML and IDAL go straight under the output path
        // and no App_Code folder appears.
        GenerateNHibernate g = Generator(ServerType.MSSQL2000, LoginType.SQLServerAuthentication, DriverType.SQLNativeClient);
        // The parent folder returned by NewFolder does not exist yet, so this also checks that
        // GenerateFileFolder creates the missing parents.
        g.OutPutFolderPath = Path.Combine(NewFolder(), "out");
        Assert.True(g.GenerateFileFolder());
        Assert.True(Directory.Exists(Path.Combine(g.OutPutFolderPath, "HBMXML")));
        Assert.True(Directory.Exists(Path.Combine(g.OutPutFolderPath, "IDAL")));
        Assert.False(Directory.Exists(Path.Combine(g.OutPutFolderPath, "App_Code")));

        // Second pass on the same generator: with AppCode set, the layout moves under App_Code, a
        // bin folder is added, and no HBMXML folder is made at the top level.
        g.AppCode = true;
        g.OutPutFolderPath = NewFolder();
        Assert.True(g.GenerateFileFolder());
        // Passing the folder name as the assert message makes a failure say which folder is
        // missing.
        foreach (string folder in new[] { "bin", "App_Code", "App_Code/HBMXML", "App_Code/IDAL" })
            Assert.True(Directory.Exists(Path.Combine(g.OutPutFolderPath, folder)), folder);
        Assert.False(Directory.Exists(Path.Combine(g.OutPutFolderPath, "HBMXML")));
    }

    [Fact]
    public void GenerateFileFolder_ThrowsWithoutAnOutputFolder()
    {
        // A bare generator has no OutPutFolderPath set.
        GenerateNHibernate g = new GenerateNHibernate();
        // Assert.Throws matches the exact type, so this requires a plain Exception and would fail
        // on any subclass.
        Exception ex = Assert.Throws<Exception>(() => g.GenerateFileFolder());
        Assert.Equal("Error:  Can't find out put folder !", ex.Message);
    }

    /// <summary>
    /// Each row gives the connection-string property and dialect expected in the written config for
    /// one server type. The password p&amp;&lt;q and the file path a&amp;b, both set in the test,
    /// come out XML-escaped. The Access row uses the Jet provider with the file path and no
    /// credentials. The Oracle row puts User Id before Data Source, unlike its
    /// ReturnConnectionString form.
    /// </summary>
    [Theory]
    [InlineData(ServerType.Access20002003, "<property name=\"connection.connection_string\">Provider=Microsoft.Jet.OLEDB.4.0;Data Source=/data/a&amp;b.mdb</property>", "NHibernate.Dialect.SybaseDialect")]
    [InlineData(ServerType.MSSQL2000, "<property name=\"connection.connection_string\">Server=db1;initial catalog=shop;User Id=u;Password=p&amp;&lt;q;</property>", "NHibernate.Dialect.MsSql2000Dialect")]
    [InlineData(ServerType.MSSQL2005, "<property name=\"connection.connection_string\">Server=db1;initial catalog=shop;User Id=u;Password=p&amp;&lt;q;</property>", "NHibernate.Dialect.MsSql2005Dialect")]
    [InlineData(ServerType.Oracle, "<property name=\"connection.connection_string\">User Id=u;Data Source=db1;Password=p&amp;&lt;q;</property>", "NHibernate.Dialect.OracleDialect")]
    [InlineData(ServerType.MYSql, "<property name=\"connection.connection_string\">Server=db1;initial catalog=shop;uid=u;pwd=p&amp;&lt;q;</property>", "NHibernate.Dialect.MySQLDialect")]
    public void GenerateNHibernateConfigFile_WritesEachServerType(ServerType server, string connection, string dialect)
    {
        // The driver here is SQLNativeClient, yet the config rows above differ from that driver's
        // ReturnConnectionString forms. For MSSQL, for example, the config has Server=db1;initial
        // catalog=shop where ReturnConnectionString gives server=db1;database=shop.
        GenerateNHibernate g = Generator(server, LoginType.SQLServerAuthentication, DriverType.SQLNativeClient);
        g.PWD = "p&<q";
        g.AccessFilePath = "/data/a&b.mdb";
        g.OutPutFolderPath = NewFolder();
        g.GenerateFileFolder();
        g.GenerateNHibernateConfigFile();
        // AppCode is unset, so the config is written at the top of the output folder rather than
        // under bin.
        string config = File.ReadAllText(Path.Combine(g.OutPutFolderPath, "hibernate.cfg.config"));
        Assert.Contains(connection, config);
        Assert.Contains("<property name=\"dialect\">" + dialect + "</property>", config);
        Assert.Contains("<mapping assembly=\"Shop.Model\" />", config);
        // The file must end with the closing tag followed by exactly one newline.
        Assert.EndsWith("</hibernate-configuration>" + Environment.NewLine, config);
        // LoadXml throws on malformed XML, so reaching this point proves the escaped values left a
        // document that parses.
        new System.Xml.XmlDocument().LoadXml(config);
    }

    /// <summary>
    /// Windows login on both SQL Server versions: each expected string equals the SQLNativeClient
    /// form from the first theory's rows, even though this generator is set to OLEDB.
    /// </summary>
    [Theory]
    [InlineData(ServerType.MSSQL2000, "server=db1;database=shop;Integrated Security=SSPI;User Id=u;")]
    [InlineData(ServerType.MSSQL2005, "server=db1;database=shop;integrated security = sspi;User Id=u;")]
    public void GenerateNHibernateConfigFile_WindowsAuthenticationCarriesTheTestedConnectionString(ServerType server, string expected)
    {
        GenerateNHibernate g = Generator(server, LoginType.WindowsAuthentication, DriverType.OLEDB);
        g.ServerName = "db1";
        g.OutPutFolderPath = NewFolder();
        g.AppCode = true;
        // TestConnection runs before anything is written; it is expected to return false and leave
        // a non-empty error message, yet the config must still carry the Windows-login string.
        Assert.False(g.TestConnection());
        Assert.NotEqual("", g.getErrorMessage);
        g.GenerateFileFolder();
        g.GenerateNHibernateConfigFile();
        // AppCode is set, so the config is read from the bin folder that GenerateFileFolder adds.
        Assert.Contains("<property name=\"connection.connection_string\">" + expected + "</property>", File.ReadAllText(Path.Combine(g.OutPutFolderPath, "bin", "hibernate.cfg.config")));
    }

    [Fact]
    public void TestConnection_ThrowsForAServerTypeItCannotTest()
    {
        // For MySQL, TestConnection throws with the message below instead of returning false.
        GenerateNHibernate g = Generator(ServerType.MYSql, LoginType.SQLServerAuthentication, DriverType.SQLNativeClient);
        Exception ex = Assert.Throws<Exception>(() => g.TestConnection());
        Assert.Equal("Error:   Can't setting Data source !", ex.Message);
    }

    [Fact]
    public void Progress_ReachesTheDelegateInOrder()
    {
        List<string> messages = new List<string>();
        GenerateNHibernate g = Generator(ServerType.MSSQL2005, LoginType.SQLServerAuthentication, DriverType.SQLNativeClient);
        // The delegate receives a message and a number; recording them as "key info" keeps both
        // values in the order they arrive.
        g.SetUpdateUIEvent = delegate(string info, int key) { messages.Add(key + " " + info); };
        g.OutPutFolderPath = NewFolder();
        g.GenerateFileFolder();
        g.GenerateNHibernateConfigFile();
        // The numbers rise 2, 5, 8, 12 across the two calls, two reports per call, so both the
        // order of the calls and the order within each call are checked.
        Assert.Equal(new[] { "2 Generating files folder begin", "5 Generating files folder end", "8 NHibernate config file writing", "12 NHibernate config file writing finished" }, messages);
    }
}
