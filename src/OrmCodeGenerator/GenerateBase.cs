/*
 * Holds the connection and code-generation settings shared by the generator subclasses. It turns
 * those settings into a provider-specific connection string, checks that the database can be
 * opened, and makes sure the output folder exists. ReturnConnectionString branches on serverType,
 * then on loginType for SQL Server, then on driverType, and returns an empty string for any
 * combination it has no branch for. TestConnection overwrites driverType before it builds the
 * string, so the driver a caller chose is replaced during a test. Failures are not thrown; their
 * message is left in M_ErrorMessage for derived classes to read.
 */
using System;
using System.Collections;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Data.ProviderBase;
using System.Data.Common;
using System.Data.OracleClient;
using System.Windows.Forms;
using System.IO;


namespace OrmCodeGenerator
{
    /// <summary>
    /// Every property is a plain pass-through with no validation, so empty or null values go
    /// straight into the connection strings built below.
    /// </summary>
    public abstract class GenerateBase
    {
        # region string UID,PWD,DataBaseName  define
        /// <summary>
        /// Backs ServerName, which becomes Server, Data Source or Host depending on the provider;
        /// Access strings use AccessFilePath instead.
        /// </summary>
        private string M_ServerName = string.Empty;    
                public string ServerName
                {
                    get { return M_ServerName; }
                    set { M_ServerName = value; }
                }
                /// <summary>
                /// Selects the top-level branch in both TestConnection and ReturnConnectionString;
                /// the enum's default value is whatever member is declared first, since nothing
                /// here assigns one.
                /// </summary>
                private ServerType M_ServerType;
                public ServerType serverType
                {
                    get { return M_ServerType; }
                    set { M_ServerType = value; }
                }

                private string M_UID=string.Empty;
                public string UID
                {
                    get { return M_UID; }
                    set { M_UID = value; }
                }


                /// <summary>
                /// Inserted unquoted into every SQL Server authentication, MySQL, Oracle and Access
                /// string; Windows-authentication strings leave it out.
                /// </summary>
                private string M_Pwd=string.Empty;
                public string PWD
                {
                    get {return M_Pwd;}
                    set {M_Pwd=value;}

                }
                /// <summary>
                /// Read only by the SQL Server and MySQL branches; the Oracle and Access strings
                /// never include a database name.
                /// </summary>
                private string M_DataBaseName =string.Empty;
                public string DataBaseName
                {
                    get {return M_DataBaseName;}
                    set {M_DataBaseName = value;}
                }
                /// <summary>
                /// Used only when serverType is Access20002003, as Dbq for ODBC or Data Source for
                /// OLE DB.
                /// </summary>
                private string M_AccessFilePath = string.Empty;
                public string AccessFilePath
                {
                    get { return M_AccessFilePath; }
                    set { M_AccessFilePath = value; }
                   
                }
                /// <summary>
                /// Consulted only for the two SQL Server types; with WindowsAuthentication the
                /// password is dropped, but UID is still appended as User Id.
                /// </summary>
                private LoginType M_LoginType;
                public LoginType loginType
                {
                    get { return M_LoginType; }
                    set { M_LoginType = value; }
                }

                private string M_AssemblyName = string.Empty;
                public string AssemblyName
                {
                    get { return M_AssemblyName; }
                    set { M_AssemblyName = value; }
                }

                private string M_NameSpace = string.Empty;
                public string NameSpace
                {
                    get { return M_NameSpace; }
                    set { M_NameSpace = value; }
                }

                private string M_ClassNamePrefixion = string.Empty;
                public string ClassNamePrefixion
                {
                    get { return M_ClassNamePrefixion; }
                    set { M_ClassNamePrefixion = value; }
                }

                private string M_MemberPrefixion = string.Empty;
                public string MemberVariablePrefixion
                {
                    get { return M_MemberPrefixion; }
                    set { M_MemberPrefixion = value; }
                }
                private CodeType M_CodeType;
                public CodeType codeType
                {
                    get { return M_CodeType; }
                    set { M_CodeType = value; }
                }

                private string M_OutPutFolder = string.Empty;
                public string OutPutFolderPath
                {
                    get { return M_OutPutFolder; }
                    set { M_OutPutFolder = value; }
                }

                /// <summary>
                /// Chooses the connection-string syntax; TestConnection assigns it before building
                /// its string, so after a test it holds the test's driver.
                /// </summary>
                private DriverType M_DriverType;
                public DriverType driverType
                {
                    get { return M_DriverType; }
                    set { M_DriverType = value; }
                
                }

                private string M_ConnectionString = string.Empty;
                protected string ConnectionString
                {
                    get { return M_ConnectionString; }
                    set { M_ConnectionString = value; }
                }
                /// <summary>
                /// Set by each failing TestConnection branch and never cleared on success, so a
                /// message from an earlier failure remains after a later successful test.
                /// </summary>
                protected string M_ErrorMessage = string.Empty;

                protected abstract string ErrorString();

                /// <summary>
                /// Starts as an empty untyped list; the setter accepts any list, including null.
                /// </summary>
                private ArrayList M_TablesAl = new ArrayList();
                public ArrayList TablesAL
                {
                    get { return M_TablesAl; }
                    set { M_TablesAl = value; }
                }

                /// <summary>
                /// Static, so these fields are shared by every instance of every derived class;
                /// each TestConnection branch assigns a new connection before using it.
                /// </summary>
                private static OleDbConnection m_oledbconn;
                private static SqlConnection m_sqlconn;
                private static OracleConnection m_oracleconn;
        
        #endregion
        //==================================================public =============================
                public virtual bool TestConnection()
                {
                    // Each case forces driverType before calling ReturnConnectionString: Access
                    // uses OLEDB, while both SQL Server types and Oracle use SQLNativeClient. For
                    // example, Oracle with ServerName "orcl", UID "u" and PWD "p" yields "Data
                    // Source=orcl;uid=u;pwd=p;".
                    switch(serverType)
                    {
                        case ServerType.Access20002003:
                            driverType = DriverType.OLEDB;
                            try
                            {
                                // Opening and then closing only proves the server is reachable; an
                                // exception from the constructor (a malformed string) or from Open
                                // is caught and turned into false.
                                m_oledbconn = new OleDbConnection(ConnectionString = ReturnConnectionString());
                                m_oledbconn.Open();
                                m_oledbconn.Close();
                                return true;

                            }
                            catch (Exception ex)
                            { 
                                M_ErrorMessage = ex.Message; 
                                return false;
                            }
                            finally
                            {
                                // The finally block runs after the return as well, so the
                                // connection is disposed whether Open succeeded or not; if the
                                // constructor threw, the field still holds the previous
                                // connection, and that one is disposed.
                                if (m_oledbconn != null)
                                    m_oledbconn.Dispose();
                            }
                        case ServerType.MSSQL2000:
                            driverType = DriverType.SQLNativeClient;
                            try
                            {
                                m_sqlconn = new SqlConnection(ConnectionString = ReturnConnectionString());
                                m_sqlconn.Open();
                                m_sqlconn.Close();
                                return true;
                            }
                            catch (Exception ex)
                            {
                                M_ErrorMessage = ex.Message;
                                return false;
                            
                            }
                            finally 
                            { 
                                if (m_sqlconn != null)
                                    m_sqlconn.Dispose();
                            }
                        case ServerType.MSSQL2005:
                            driverType = DriverType.SQLNativeClient;
                             try
                             {
                                 m_sqlconn = new SqlConnection(ConnectionString = ReturnConnectionString());
                                 m_sqlconn.Open();
                                 m_sqlconn.Close();
                                 return true;
                             }
                             catch (Exception ex)
                             {
                                 M_ErrorMessage = ex.Message;
                                 return false;
                             }
                        // Oracle is tested through System.Data.OracleClient, and SQLNativeClient
                        // selects the short Data Source/uid/pwd form in ReturnConnectionString.
                        case ServerType.Oracle:
                            driverType = DriverType.SQLNativeClient;
                             try
                             {
                                 m_oracleconn = new OracleConnection(ConnectionString = ReturnConnectionString());
                                 m_oracleconn.Open();
                                 m_oracleconn.Close();
                                 return true;
                             }
                             catch (Exception ex)
                             {
                                 M_ErrorMessage = ex.Message;
                                 return false;
                             }
                        // Any other server type, including MYSql, throws here instead of returning
                        // false, so callers must handle an exception as well as a false result.
                        default: throw new Exception("Error:   Can't setting Data source !");
                    }
                }

                /// <summary>
                /// Builds the string from the current properties by plain concatenation, with no
                /// escaping. For example, MSSQL2000 with SQLServerAuthentication and
                /// SQLNativeClient, server "db1", database "shop", UID "sa" and PWD "x" gives
                /// "server=db1;database=shop;uid=sa;pwd=x;". Unsupported combinations, such as
                /// Access with SQLNativeClient, return "".
                /// </summary>
                public string ReturnConnectionString()
                {
                    if(serverType == ServerType.Access20002003)
                    {
                        if(driverType ==DriverType.ODBC)
                        {
                            // For ODBC, Dbq points the Access driver at the .mdb file.
                            return ("Driver={Microsoft Access Driver (*.mdb)};Dbq="
                                   + AccessFilePath + ";Uid=" + UID + ";Pwd=" + PWD + ";");
                        }
                        else if(driverType == DriverType.OLEDB)
                        {
                            return ("Provider=Microsoft.Jet.OLEDB.4.0;Data Source="
                                    + AccessFilePath + ";User Id=" + UID + ";Password="
                                    + PWD + ";");
                        }
                        else
                        return "";
                    }

                    else if(serverType == ServerType.MSSQL2000)
                    {
                        // SQL Server logins have an ODBC, an OLE DB and a native-client form; any
                        // other driver falls through to the empty string.
                        if (loginType == LoginType.SQLServerAuthentication)
                        {
                            if (driverType == DriverType.ODBC)
                                return ("Driver={SQL Server};Server=" + ServerName + ";Database="
                                     + DataBaseName + ";Uid=" + UID + ";Pwd=" + PWD + ";");
                            else if (driverType == DriverType.OLEDB)
                                return ("Provider=sqloledb;Data Source=" + ServerName + ";Initial Catalog="
                                    + DataBaseName + ";User Id=" + UID + ";Password=" + PWD + ";");
                            else if (driverType == DriverType.SQLNativeClient)
                                return ("server=" + ServerName + ";database=" + DataBaseName + ";uid=" + UID + ";pwd=" + PWD + ";");
                            return "";
                        }
                        else if (loginType == LoginType.WindowsAuthentication)
                        {
                            // Windows authentication uses Integrated Security=SSPI; ODBC has no
                            // branch here, so ODBC with Windows login returns "".
                            if (driverType == DriverType.OLEDB)
                                return ("Provider=sqloledb;Data Source=" + ServerName + ";Initial Catalog="
                                    + DataBaseName + ";Integrated Security=SSPI;Persist Security Info=False;User Id=" + UID + ";");
                            else if (driverType == DriverType.SQLNativeClient)
                                return ("server=" + ServerName + ";database=" + DataBaseName + ";Integrated Security=SSPI;User Id=" + UID + ";");
                            return "";
                        }
                        return "";

                       
                    }
                    else if (serverType == ServerType.MSSQL2005)
                    {
                        // Builds the same strings as the MSSQL2000 branch; the native-client
                        // Windows form differs only in the case and spacing of the integrated
                        // security pair.
                        if (loginType == LoginType.SQLServerAuthentication)
                        {
                            if (driverType == DriverType.ODBC)
                                return ("Driver={SQL Server};Server=" + ServerName + ";Database="
                                     + DataBaseName + ";Uid=" + UID + ";Pwd=" + PWD + ";");
                            else if (driverType == DriverType.OLEDB)
                                return ("Provider=sqloledb;Data Source=" + ServerName + ";Initial Catalog="
                                    + DataBaseName + ";User Id=" + UID + ";Password=" + PWD + ";");
                            else if (driverType == DriverType.SQLNativeClient)
                                return ("server=" + ServerName + ";database=" + DataBaseName + ";uid=" + UID + ";pwd=" + PWD + ";");
                            return "";
                        }
                        else if (loginType == LoginType.WindowsAuthentication)
                        {
                            if (driverType == DriverType.OLEDB)
                                return ("Provider=sqloledb;Data Source=" + ServerName + ";Initial Catalog="
                                    + DataBaseName + ";Integrated Security=SSPI;Persist Security Info=False;User Id=" + UID + ";");
                            else if (driverType == DriverType.SQLNativeClient)
                                return ("server=" + ServerName + ";database=" + DataBaseName + ";integrated security = sspi;User Id=" + UID + ";");
                            return "";
                        }
                        return "";
                    }
                    else if (serverType == ServerType.MYSql)
                    {
                        // MySQL ignores loginType; every form carries UID and PWD.
                        if (driverType == DriverType.ODBC)
                            return ("Driver={mySQL};Server=" + ServerName + ";Option=16834;Database="
                                 + DataBaseName + ";Uid=" + UID + ";Pwd=" + PWD + ";");
                        else if (driverType == DriverType.OLEDB)
                            return ("Provider=msdaora;Data Source=" + ServerName + ";Initial Catalog="
                                + DataBaseName + ";User Id=" + UID + ";Password=" + PWD + ";");
                        else if (driverType == DriverType.SQLNativeClient)
                            return ("Host=" + ServerName + ";database=" + DataBaseName +";User Id=" + UID + ";PassWord=" + PWD + ";");
                        return "";
                    }
                    else if(serverType ==ServerType.Oracle)
                    {
                        // ServerName alone names the Oracle data source, and DataBaseName is never
                        // used.
                        if(driverType == DriverType.ODBC)
                            return ("Driver={Microsoft ODBC for Oracle};Server=" + ServerName + ";Option=16834;Uid="
                             + UID + ";Pwd=" + PWD + ";");
                        else if(driverType == DriverType.OLEDB)
                            return ("Provider=MSDAORA.1;Data Source=" + ServerName + ";User Id="
                                    + UID + ";Password=" + PWD + ";");
                        else if (driverType == DriverType.SQLNativeClient)
                            return ("Data Source=" + ServerName + ";uid=" + UID + ";pwd=" + PWD + ";");
                        return "";
                    }
                       // Reached for any serverType that none of the branches above names.
                       return ""; 
                }
                /// <summary>
                /// Returns true whenever it returns at all; a missing folder is created, together
                /// with any missing parent folders, and the empty-path case throws instead of
                /// returning false.
                /// </summary>
                public virtual bool GenerateFileFolder()
                {
                    // Both comparisons test the same thing. A null path passes this check,
                    // Directory.Exists(null) returns false, and CreateDirectory then throws
                    // ArgumentNullException.
                    if (M_OutPutFolder == string.Empty || M_OutPutFolder == "")
                        throw new Exception("Error:  Can't find out put folder !");
                    if (!Directory.Exists(M_OutPutFolder))
                        Directory.CreateDirectory(M_OutPutFolder);
                    return true;

                }


    
    }
}
