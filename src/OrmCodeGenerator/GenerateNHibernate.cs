/*
 * Creates the NHibernate output folders, writes the hibernate.cfg.config XML for the chosen
 * database, and sends each language and server combination to its code and mapping generators. The
 * public flags write straight into fields that these methods read. AppCode decides where folders
 * and the config file go, and RalationMapping picks between the relation and plain generators.
 * GenerateFileFolder has to run before GenerateNHibernateConfigFile, because the writer opens a
 * file inside folders that the first method creates. Progress goes out through the optional
 * UpDateUI callback, with keys rising from 2 to 12 across the steps.
 */
using System.IO;
using System.Security;
using System.Windows.Forms;
using System.Data.OracleClient;
using System.Data.OleDb;
using System.Data.SqlClient;

namespace OrmCodeGenerator
{
    public partial class GenerateNHibernate : GenerateBase
    {
        /// <summary>
        /// Write-only property that stores the progress callback used by updateUi. Leaving it null
        /// turns progress reporting off without affecting generation.
        /// </summary>
        public UpDateUI SetUpdateUIEvent
        {
            set
            {
                M_updateUi = value;
            }
        }
        /// <summary>
        /// When true, GenerateInstenceCode uses the relation-aware generators for C# with MSSQL or
        /// Oracle. It has no effect for Access or for VB.
        /// </summary>
        public bool RalationMapping
        {
            get
            {
                return M_RalationMapping;
            }
            set
            {
                this.M_RalationMapping = value;
            }
        }
        /// <summary>
        /// Reads and writes M_LazyInitialing directly, with no checks.
        /// </summary>
        public bool LazyInitializing
        {
            get
            {
                return M_LazyInitialing;
            }
            set
            {
                M_LazyInitialing = value;
            }
        }
        /// <summary>
        /// Reads and writes M_DynamicUpdate directly, with no checks.
        /// </summary>
        public bool DynamicUpdate
        {
            get
            {
                return M_DynamicUpdate;
            }
            set
            {
                M_DynamicUpdate = value;
            }
        }
        /// <summary>
        /// Returns whatever the ErrorString override gives, which in this class is M_ErrorMessage
        /// unchanged.
        /// </summary>
        public string getErrorMessage
        {
            get
            {
                return this.ErrorString();
            }
        }

        /// <summary>
        /// True gives a web-site layout: the config file goes under bin and the HBMXML and IDAL
        /// folders under App_Code. False puts all of them directly under OutPutFolderPath.
        /// </summary>
        public bool AppCode
        {
            get {
                return this.M_AppCode;
            }
            set {
                this.M_AppCode = value;
            }
        }

        protected override string ErrorString()
        {
            return this.M_ErrorMessage;
        }

        /// <summary>
        /// Forwards a message and a progress key to the callback. The null check lets generation
        /// run when no UI has subscribed.
        /// </summary>
        private void updateUi(string info, int key)
        {
            if (this.M_updateUi != null)
            {
                this.M_updateUi(info, key);
            }
        }

        /// <summary>
        /// Lets the base class do its folder work first, ignores its result, and always returns
        /// true. For example, with OutPutFolderPath "C:\out" and AppCode set, it makes C:\out\bin,
        /// C:\out\App_Code, C:\out\App_Code\HBMXML and C:\out\App_Code\IDAL. Each Exists check
        /// skips folders already present.
        /// </summary>
        public override bool GenerateFileFolder()
        {
            base.GenerateFileFolder();
            this.updateUi("Generating files folder begin", 2);
            if (AppCode)
            {
                if (!System.IO.Directory.Exists(this.OutPutFolderPath + "\\bin"))
                {
                    System.IO.Directory.CreateDirectory(this.OutPutFolderPath + "\\bin");
                }
                if (!System.IO.Directory.Exists(this.OutPutFolderPath + "\\App_Code"))
                {
                    System.IO.Directory.CreateDirectory(this.OutPutFolderPath + "\\App_Code");
                }
                if (!System.IO.Directory.Exists(this.OutPutFolderPath + "\\App_Code\\HBMXML"))
                {
                    System.IO.Directory.CreateDirectory(this.OutPutFolderPath + "\\App_Code\\HBMXML");
                }
                if (!System.IO.Directory.Exists(this.OutPutFolderPath + "\\App_Code\\IDAL"))
                {
                    System.IO.Directory.CreateDirectory(this.OutPutFolderPath + "\\App_Code\\IDAL");
                }
                return true;
            }
            else
            {
                // No bin folder is made here, because in this layout the config file is written
                // straight into the output folder.
                if (!System.IO.Directory.Exists(this.OutPutFolderPath + "\\HBMXML"))
                {
                    System.IO.Directory.CreateDirectory(this.OutPutFolderPath + "\\HBMXML");
                }
                if (!System.IO.Directory.Exists(this.OutPutFolderPath + "\\IDAL"))
                {
                    System.IO.Directory.CreateDirectory(this.OutPutFolderPath + "\\IDAL");
                }
                this.updateUi("Generating files folder end", 5);
                return true;
            }
        }
        /// <summary>
        /// GenerateNHibernateConfigFile
        /// </summary>
        public void GenerateNHibernateConfigFile()
        {
            this.updateUi("NHibernate config file writing", 8);

            StreamWriter M_StreamWriter;
            // This path must match the layout GenerateFileFolder built. With AppCode set and no
            // bin folder, the StreamWriter constructor throws DirectoryNotFoundException. An
            // existing config file is overwritten.
            if (AppCode)
            {
                M_StreamWriter = new System.IO.StreamWriter(this.OutPutFolderPath + "\\bin\\hibernate.cfg.config");
            }
            else
            {
                M_StreamWriter = new System.IO.StreamWriter(this.OutPutFolderPath + "\\hibernate.cfg.config");
            }
            // Every branch below adds its properties inside this session-factory element. A
            // serverType that matches no branch still produces a valid file, but with an empty
            // session-factory.
            M_StreamWriter.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
            M_StreamWriter.WriteLine("<hibernate-configuration xmlns=\"urn:nhibernate-configuration-2.2\">");
            M_StreamWriter.WriteLine("<session-factory >");
            // Access writes two property sets. The first, using JetDriver, is wrapped in an XML
            // comment so NHibernate ignores it. The second, which is active, uses OleDbDriver with
            // SybaseDialect.
            if (this.serverType == ServerType.Access20002003)
            {
                M_StreamWriter.WriteLine("   <!-- 使用些配置需要引用NHibernate.JetDriver.dll ");
                M_StreamWriter.WriteLine("   <property name=\"connection.provider\">NHibernate.Connection.DriverConnectionProvider</property>");
                M_StreamWriter.WriteLine("   <property name=\"connection.driver_class\">NHibernate.JetDriver.JetDriver, NHibernate.JetDriver</property>");
                M_StreamWriter.WriteLine("   <property name=\"connection.connection_string\">Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + this.AccessFilePath + "</property>");
                M_StreamWriter.WriteLine("   <property name=\"show_sql\">true</property>");
                M_StreamWriter.WriteLine("   <property name=\"dialect\">NHibernate.JetDriver.JetDialect, NHibernate.JetDriver</property>");
                M_StreamWriter.WriteLine("   <property name=\"use_outer_join\">true</property>");
                M_StreamWriter.WriteLine("   <mapping assembly=\"" + AssemblyName + "\" />");
                M_StreamWriter.WriteLine("    -->");

                M_StreamWriter.WriteLine("   <!-- 经测试在SybaseDialect方言下对access数据库进行增册修改都正常-->");
                M_StreamWriter.WriteLine("   <property name=\"connection.provider\">NHibernate.Connection.DriverConnectionProvider</property>");
                M_StreamWriter.WriteLine("   <property name=\"connection.driver_class\">NHibernate.Driver.OleDbDriver</property>");
                // SecurityElement.Escape turns &, <, >, quotes and apostrophes into XML entities,
                // so a value with these characters cannot break the element. For example,
                // "a&b.mdb" is written as "a&amp;b.mdb".
                M_StreamWriter.WriteLine("   <property name=\"connection.connection_string\">Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + SecurityElement.Escape(this.AccessFilePath) + "</property>");
                M_StreamWriter.WriteLine("   <property name=\"show_sql\">true</property>");
                M_StreamWriter.WriteLine("   <property name=\"dialect\">NHibernate.Dialect.SybaseDialect</property>");
                M_StreamWriter.WriteLine("   <property name=\"use_outer_join\">true</property>");
                M_StreamWriter.WriteLine("   <mapping assembly=\"" + SecurityElement.Escape(AssemblyName) + "\" />");
            }
            else if (this.serverType == ServerType.MSSQL2000)
            {
                M_StreamWriter.WriteLine("   <property name=\"connection.provider\">NHibernate.Connection.DriverConnectionProvider</property>");
                M_StreamWriter.WriteLine("   <property name=\"connection.driver_class\">NHibernate.Driver.SqlClientDriver</property>");
                // With SQL Server authentication the connection string is built from server,
                // catalog, user and password. Otherwise the stored ConnectionString is written as
                // it is, after XML escaping.
                if (this.loginType == OrmCodeGenerator.LoginType.SQLServerAuthentication)
                {
                    M_StreamWriter.WriteLine("   <property name=\"connection.connection_string\">Server=" + SecurityElement.Escape(this.ServerName) + ";initial catalog=" + SecurityElement.Escape(this.DataBaseName) + ";User Id=" + SecurityElement.Escape(this.UID) + ";Password=" + SecurityElement.Escape(this.PWD) + ";</property>");
                }
                else
                    M_StreamWriter.WriteLine("   <property name=\"connection.connection_string\">" + SecurityElement.Escape(this.ConnectionString) + "</property>");
                M_StreamWriter.WriteLine("   <property name=\"show_sql\">true</property>");
                M_StreamWriter.WriteLine("   <property name=\"dialect\">NHibernate.Dialect.MsSql2000Dialect</property>");
                M_StreamWriter.WriteLine("   <property name=\"use_outer_join\">true</property>");
                M_StreamWriter.WriteLine("   <mapping assembly=\"" + SecurityElement.Escape(AssemblyName) + "\" />");

            }
            else if (this.serverType == ServerType.MSSQL2005)
            {
                M_StreamWriter.WriteLine("   <property name=\"connection.provider\">NHibernate.Connection.DriverConnectionProvider</property>");
                M_StreamWriter.WriteLine("   <property name=\"connection.driver_class\">NHibernate.Driver.SqlClientDriver</property>");
                // Same output as the MSSQL2000 branch except for the dialect line.
                if (this.loginType == OrmCodeGenerator.LoginType.SQLServerAuthentication)
                {
                    M_StreamWriter.WriteLine("   <property name=\"connection.connection_string\">Server=" + SecurityElement.Escape(this.ServerName) + ";initial catalog=" + SecurityElement.Escape(this.DataBaseName) + ";User Id=" + SecurityElement.Escape(this.UID) + ";Password=" + SecurityElement.Escape(this.PWD) + ";</property>");
                }
                else
                    M_StreamWriter.WriteLine("   <property name=\"connection.connection_string\">" + SecurityElement.Escape(this.ConnectionString) + "</property>");
                M_StreamWriter.WriteLine("   <property name=\"show_sql\">true</property>");
                M_StreamWriter.WriteLine("   <property name=\"dialect\">NHibernate.Dialect.MsSql2005Dialect</property>");
                M_StreamWriter.WriteLine("   <property name=\"use_outer_join\">true</property>");
                M_StreamWriter.WriteLine("   <mapping assembly=\"" + SecurityElement.Escape(AssemblyName) + "\" />");
            }
            else if (this.serverType == ServerType.Oracle)
            {
                // Oracle takes its Data Source from ServerName, so DataBaseName is not used in
                // this connection string.
                M_StreamWriter.WriteLine("   <property name=\"connection.provider\">NHibernate.Connection.DriverConnectionProvider</property>");
                M_StreamWriter.WriteLine("   <property name=\"connection.driver_class\">NHibernate.Driver.OracleDataClientDriver</property>");
                M_StreamWriter.WriteLine("   <property name=\"connection.connection_string\">User Id=" + SecurityElement.Escape(this.UID) + ";Data Source=" + SecurityElement.Escape(this.ServerName) + ";Password=" + SecurityElement.Escape(this.PWD) + ";</property>");
                M_StreamWriter.WriteLine("   <property name=\"show_sql\">true</property>");
                M_StreamWriter.WriteLine("   <property name=\"dialect\">NHibernate.Dialect.OracleDialect</property>");
                M_StreamWriter.WriteLine("   <property name=\"use_outer_join\">true</property>");
                M_StreamWriter.WriteLine("   <mapping assembly=\"" + SecurityElement.Escape(AssemblyName) + "\" />");
            }
            else if (this.serverType == ServerType.MYSql)
            {
                // MySQL uses the uid and pwd keys instead of the "User Id" and "Password" keys
                // used in the SQL Server branches.
                M_StreamWriter.WriteLine("   <property name=\"connection.provider\">NHibernate.Connection.DriverConnectionProvider</property>");
                M_StreamWriter.WriteLine("   <property name=\"connection.driver_class\">NHibernate.Driver.MySqlDataDriver</property>");
                M_StreamWriter.WriteLine("   <property name=\"connection.connection_string\">Server=" + SecurityElement.Escape(this.ServerName) + ";initial catalog=" + SecurityElement.Escape(this.DataBaseName) + ";uid=" + SecurityElement.Escape(this.UID) + ";pwd=" + SecurityElement.Escape(this.PWD) + ";</property>");
                M_StreamWriter.WriteLine("   <property name=\"show_sql\">true</property>");
                M_StreamWriter.WriteLine("   <property name=\"dialect\">NHibernate.Dialect.MySQLDialect</property>");
                M_StreamWriter.WriteLine("   <property name=\"use_outer_join\">true</property>");
                M_StreamWriter.WriteLine("   <mapping assembly=\"" + SecurityElement.Escape(AssemblyName) + "\" />");
            }
            // The closing tags are written whatever branch ran, so the root element is always
            // closed before the writer is flushed and closed.
            M_StreamWriter.WriteLine("</session-factory>");
            M_StreamWriter.WriteLine("</hibernate-configuration>");
            M_StreamWriter.Flush();
            M_StreamWriter.Close();
            M_StreamWriter.Dispose();

            // Key 12 marks the end of config writing, after the 8 sent at its start.
            this.updateUi("NHibernate config file writing finished", 12);
        }

        /// <summary>
        /// Each matched case writes the class code first and then the matching XML mapping. VB is
        /// supported only for MSSQL and always uses the relation variants, whatever RalationMapping
        /// says. Access ignores RalationMapping. Any other combination, such as C# with MySQL,
        /// generates nothing here, even though the config method writes a MySQL block.
        /// </summary>
        public void GenerateInstenceCode()
        {
            if (this.codeType == CodeType.CSharp)
            {
                // MSSQL2000 and MSSQL2005 share generators here. Only the config file tells them
                // apart, through the dialect.
                if (this.serverType == ServerType.MSSQL2000 || this.serverType == ServerType.MSSQL2005)
                {
                    if (RalationMapping)
                    {
                        CSharp_MSqlRelation2000_2005();
                        GenerateXMLforMSSqlRelation();
                    }
                    else
                    {
                        CSharp_MSql2000_2005();
                        XmlGenterforMSSql();
                    }
                }
                else if (this.serverType == ServerType.Access20002003)
                {
                    CSharp_AccessSql();
                    XmlGenterforAccess();
                }
                else if (this.serverType == ServerType.Oracle)
                {
                    // Oracle follows the same relation-or-plain choice as MSSQL, using its own
                    // generator pair.
                    if (RalationMapping)
                    {
                        CSharp_OracleRelation();
                        GenerateXMLforOracleRelation();
                    }
                    else
                    {
                        CSharp_Oracle();
                        XmlGenterforOracle();
                    }
                }
            }
            else if (this.codeType == CodeType.VBDotNET && (this.serverType == ServerType.MSSQL2000 || this.serverType == ServerType.MSSQL2005))
            {
                VB_MSqlRelation2000_2005();
                GenerateXMLforMSSqlRelation();
            }
        }

    }
}
