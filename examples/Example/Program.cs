/*
 * Plays the caller that the library expects (a window of the larger program): fills a
 * GenerateNHibernate from the command line, tests the connection, points DBOper and DataMarket at
 * the database, lists its tables and writes the classes, the mappings and hibernate.cfg.config.
 *
 * Example <MSSQL2000|MSSQL2005|Oracle|Access20002003> <server, or the Access file> <database>
 *         <user> <password> <output folder> [--relation] [--vb] [--lazy] [--dynamic-update]
 *         [--app-code] [--namespace N] [--assembly A] [--class-prefix P] [--member-prefix M]
 */
using System;
using System.Collections.Generic;
using System.Data;
using OrmCodeGenerator;

class Program
{
    static int Main(string[] args)
    {
        try
        {
            // The list copy serves only flag lookups; positional arguments 0 to 5 are read
            // straight from args, so fewer than six arguments throws, and the catch below turns
            // that into exit code 1.
            List<string> options = new List<string>(args);
            GenerateNHibernate generator = new GenerateNHibernate();
            // Parsing ignores case, so "oracle" matches ServerType.Oracle; an unknown name throws
            // and ends with exit code 1.
            generator.serverType = (ServerType)Enum.Parse(typeof(ServerType), args[0], true);
            // The second argument fills both ServerName and AccessFilePath, so it serves as the
            // server name or the Access file path depending on the server type.
            generator.ServerName = generator.AccessFilePath = args[1];
            generator.DataBaseName = args[2];
            generator.UID = args[3];
            generator.PWD = args[4];
            generator.OutPutFolderPath = args[5];
            // The login type is always SQL Server authentication; no option changes it.
            generator.loginType = LoginType.SQLServerAuthentication;
            generator.codeType = options.Contains("--vb") ? CodeType.VBDotNET : CodeType.CSharp;
            generator.RalationMapping = options.Contains("--relation");
            generator.LazyInitializing = options.Contains("--lazy");
            generator.DynamicUpdate = options.Contains("--dynamic-update");
            generator.AppCode = options.Contains("--app-code");
            // A missing option gives an empty string; for example, with no --namespace the
            // generated classes get no namespace wrapper.
            generator.NameSpace = Option(options, "--namespace");
            generator.AssemblyName = Option(options, "--assembly");
            generator.ClassNamePrefixion = Option(options, "--class-prefix");
            generator.MemberVariablePrefixion = Option(options, "--member-prefix");
            // Each progress report prints its number before its text, for example "[15] Persistent
            // classes generating".
            generator.SetUpdateUIEvent = delegate(string info, int key) { Console.WriteLine("[" + key + "] " + info); };

            // When the connection test fails, its error message goes to standard error and the
            // program exits with 1 before any generation step runs.
            if (!generator.TestConnection())
            {
                Console.Error.WriteLine(generator.getErrorMessage);
                return 1;
            }
            // The connection string must be set before the DataMarket queries below run.
            DBOper.ConnectString = generator.ReturnConnectionString();
            // Each branch fills TablesAL from a different source: the Tname column for Oracle, the
            // TABLE_NAME column for Access, and TableDT.TableName for the remaining server types.
            switch (generator.serverType)
            {
                case ServerType.Oracle:
                    DataMarket.SetDbType("oracle");
                    foreach (DataRow row in DataMarket.GetOracleTable().Rows)
                        generator.TablesAL.Add(row["Tname"].ToString());
                    break;
                case ServerType.Access20002003:
                    DataMarket.SetDbType("access");
                    foreach (DataRow row in DataMarket.GetAccessAllTable().Rows)
                        generator.TablesAL.Add(row["TABLE_NAME"].ToString());
                    break;
                default:
                    DataMarket.SetDbType(generator.serverType.ToString());
                    TableList<TableDT> tables = new TableList<TableDT>();
                    foreach (DataRowView row in DataMarket.GetUserTable().DefaultView)
                        tables.Add(new TableDT(row));
                    foreach (TableDT table in tables)
                        generator.TablesAL.Add(table.TableName);
                    break;
            }
            // The folder step runs before the writers, which open files under OutPutFolderPath and
            // its App_Code or HBMXML subfolders.
            generator.GenerateFileFolder();
            generator.GenerateNHibernateConfigFile();
            generator.GenerateInstenceCode();
            return 0;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex.Message);
            return 1;
        }
    }

    static string Option(List<string> options, string name)
    {
        // Only the first occurrence of the flag counts, and its value is the next argument;
        // "--namespace Shop" gives "Shop", while a flag that is the last argument gives an empty
        // string.
        int i = options.IndexOf(name);
        return i >= 0 && i + 1 < options.Count ? options[i + 1] : string.Empty;
    }
}
