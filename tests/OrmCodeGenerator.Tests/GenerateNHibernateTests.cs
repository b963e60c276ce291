using System;
using System.IO;
using OrmCodeGenerator;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GenerateNHibernateTests
{
    [Fact]
    public void ReturnConnectionString_SqlServerNativeClient()
    {
        GenerateNHibernate g = new GenerateNHibernate { serverType = ServerType.MSSQL2000, loginType = LoginType.SQLServerAuthentication, driverType = DriverType.SQLNativeClient, ServerName = "db1", DataBaseName = "shop", UID = "sa", PWD = "x" };
        Assert.Equal("server=db1;database=shop;uid=sa;pwd=x;", g.ReturnConnectionString());
    }
}
