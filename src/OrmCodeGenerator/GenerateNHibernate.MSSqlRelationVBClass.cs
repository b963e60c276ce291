/*
 * Writes one VB.NET persistent class file for each table in TablesAL, in step with the NHibernate
 * mappings. For each table it reads the columns and foreign keys from DataMarket, then emits a
 * header comment block, a parameterless constructor, a constructor taking every column, member
 * fields, properties, and IList properties for child tables. A foreign-key column is replaced
 * throughout by a reference to its parent class, named after the parent table. Tables whose
 * foreign keys point here become IList collections named after the child table. The part also
 * holds the option fields and the progress-delegate type.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;
using System.IO;

namespace OrmCodeGenerator
{   
    /// <summary>
    /// NHibernate Persistent class generation.
    /// </summary>
    public partial class GenerateNHibernate:GenerateBase
    {

        #region Custom options

        /// <summary>
        /// is lazy initializing
        /// </summary>
        private bool M_LazyInitialing = false;

        /// <summary>
        /// Is ralation mapping
        /// </summary>
        private bool M_RalationMapping = false;

        /// <summary>
        /// Is dynamic update
        /// </summary>
        private bool M_DynamicUpdate = false;

        /// <summary>
        ///  Toggle the attribute has been generated in App_Code folder which default is the Code folder.
        /// </summary>
        private bool M_AppCode = false;
       #endregion


        /// <summary>
        /// Create Persistent class for MSSql System with relation mapping
        /// </summary>
        private void VB_MSqlRelation2000_2005()
        {
            // The class pass starts at 15 and ends at 60, just below the 62 at which the mapping
            // writer starts.
            this.updateUi("Persistent classes generating begin", 15);
            // Each table gets its own file and writer; nothing is carried from one iteration to
            // the next except the settings read from members.
            for (int j = 0; j < TablesAL.Count; j++) //取出所有要的datatable
            {

                // The table name supplies both the file name and, after the prefix, the VB class
                // name.
                string TableName = TablesAL[j].ToString();

                DataTable dtClass = null;
                // The same column rows, in the same order, drive the constructor parameters, the
                // field assignments, the fields and the properties, so all four sections list the
                // columns alike.
                dtClass = DataMarket.GetColumnsForTable(TableName);


                // The per-table and per-section messages pass 0 as the second value, unlike the 15
                // and 60 that bracket the run.
                this.updateUi("Generating " + TableName + " Persistent classes begin", 0);
                StreamWriter t_sw;
                if (AppCode)
                {
                    // false overwrites any earlier file of the same name instead of appending.
                    // Class files go straight into App_Code or the output folder, with no HBMXML
                    // subfolder, and that folder must already exist.
                    t_sw = new StreamWriter(OutPutFolderPath + "\\App_Code\\" + ClassNamePrefixion + TableName + ".vb", false, Encoding.GetEncoding("utf-8"));
                }
                else
                {
                    // Example: output folder out, prefix T and table Orders give out\TOrders.vb.
                    t_sw = new StreamWriter(OutPutFolderPath + "\\" + ClassNamePrefixion + TableName + ".vb", false, Encoding.GetEncoding("utf-8"));
                }

                #region 头
                ////Import 声明
                t_sw.WriteLine("Imports System");
                // System.Collections supplies IList, the type of the child-collection fields and
                // properties.
                t_sw.WriteLine("Imports System.Collections");
                t_sw.WriteLine("");
                // The Namespace block is opened only for a non-empty NameSpace and closed at the
                // end under the same test. The class's full name is therefore NameSpace plus
                // prefix plus table, the name the mapping's class attribute uses.
                if (NameSpace != "")
                {
                    t_sw.WriteLine("Namespace " + NameSpace);
                    t_sw.WriteLine("");
                }


                ///类注释
                t_sw.WriteLine("   '功能描述    :    ");
                t_sw.WriteLine("   '开发者      :    ");
                // DateTime.Now is formatted with the current culture, so every regeneration
                // changes these header lines even when the schema is unchanged.
                t_sw.WriteLine("   '建立时间    :    " + DateTime.Now.ToString());
                t_sw.WriteLine("   '修订描述    :    ");
                t_sw.WriteLine("   '进度描述    :    ");
                t_sw.WriteLine("   '版本号      :    1.0");
                t_sw.WriteLine("   '最后修改时间:    " + DateTime.Now.ToString());
                t_sw.WriteLine("   '");

                // The English block repeats the same fields, again stamped with the current time.
                t_sw.WriteLine("   'Function Description :    ");
                t_sw.WriteLine("   'Developer                :    ");
                t_sw.WriteLine("   'Builded Date:    " + DateTime.Now.ToString());
                t_sw.WriteLine("   'Revision Description :    ");
                t_sw.WriteLine("   'Progress Description :    ");
                t_sw.WriteLine("   'Version Number        :    1.0");
                t_sw.WriteLine("   'Last Modify Date     :    " + DateTime.Now.ToString());
                //记录集类名
                t_sw.WriteLine("   public class " + ClassNamePrefixion + TableName);
                // The class name ClassNamePrefixion + TableName must stay identical to the name in
                // the mapping's class, many-to-one and one-to-many attributes.
                t_sw.WriteLine("   ");
                #endregion

                #region 构造函数
                this.updateUi("Generating Structure function begin", 0);
                // Region labels are written into the VB file and have no effect on the code
                // generated inside them.
                t_sw.WriteLine("      #Region \"构造函数\"");
                //无参数构造函数
                t_sw.WriteLine("      public sub New() ");
                // A parameterless constructor lets NHibernate create instances when it loads rows.
                t_sw.WriteLine("      ");
                t_sw.WriteLine("      End Sub");
                t_sw.WriteLine("");

                //建立有参数的构造函数拼接字符串
                StringBuilder sbColValues = new StringBuilder();
                // The full constructor signature is built in one StringBuilder and written as a
                // single line once every column has been appended.
                sbColValues.Append("      public sub New(");

                //Find ParentTable
                DataTable dtTableFK = DataMarket.GetTableFK(TableName);
                // isFK is reused by the constructor, field and property loops, and each loop
                // resets it for every column.
                Boolean isFK = false;

                // columnIndex is compared with Rows.Count - 1 to decide whether a comma follows,
                // so only the last schema column ends without one.
                int columnIndex = 0;
                DataRow drClass;
                // Example: with prefix T and the columns Id int, Name nvarchar and CustomerId (a
                // foreign key to Customer), the line reads public sub New(ByVal Id As
                // Integer,ByVal Name As String,ByVal Customer As TCustomer).
                for (columnIndex = 0; columnIndex < dtClass.Rows.Count; columnIndex++)
                {
                    drClass = dtClass.Rows[columnIndex];
                    // A foreign-key column is held as its parent's object, as in the members below.
                    isFK = false;
                    foreach (DataRow drFK in dtTableFK.Rows)
                    {
                        // Column names are compared lower-cased. The first matching foreign-key
                        // row decides the parameter, and break stops the scan there.
                        if (drClass["ColumnName"].ToString().ToLower() == drFK["ColumnName"].ToString().ToLower())
                        {
                            isFK = true;
                            // The parameter is named after the parent table and typed as its
                            // class, so with prefix T, CustomerId referencing Customer becomes
                            // ByVal Customer As TCustomer.
                            sbColValues.Append("ByVal " + drFK["ParentTableName"].ToString() + " As " + ClassNamePrefixion + drFK["ParentTableName"].ToString() + (columnIndex < dtClass.Rows.Count - 1 ? "," : ""));
                            break;
                        }
                    }
                    // A foreign-key column skips the type switch, so it yields exactly one
                    // parameter.
                    if (isFK)
                        continue;
                    // Lower-cased SQL Server type names map to VB types: int, smallint and tinyint
                    // to Integer; bigint to Long; money and decimal types to Decimal; float to
                    // Double; real to Single; date types to Date; character types to String;
                    // binary types and timestamp to Byte(); bit to Boolean; uniqueidentifier to
                    // Guid.
                    switch (drClass["ColumnType"].ToString().ToLower())
                    {
                        case ("int"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Integer,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Integer");
                            }
                            break;
                        case ("bigint"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Long,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Long");
                            }
                            break;
                        // tinyint and smallint share one branch and widen to Integer, the same as
                        // the Int32 the mapping gives them.
                        case ("tinyint"):
                        case ("smallint"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Integer,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Integer");
                            }
                            break;
                        case ("smallmoney"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Decimal,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Decimal");
                            }
                            break;
                        case ("money"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Decimal,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Decimal");
                            }
                            break;
                        case ("numeric"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Decimal,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Decimal");
                            }
                            break;
                        case ("decimal"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Decimal,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Decimal");
                            }
                            break;
                        case ("float"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Double,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Double");
                            }
                            break;
                        case ("real"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Single,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Single");
                            }
                            break;
                        case ("smalldatetime"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Date,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Date");
                            }
                            break;
                        case ("datetime"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Date,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Date");
                            }
                            break;
                        // timestamp is held as a byte array here, as it is in the mapping's Byte[]
                        // type.
                        case ("timestamp"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Byte(),");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Byte()");
                            }
                            break;
                        case ("char"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As String,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As String");
                            }
                            break;
                        case ("text"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As String,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As String");
                            }
                            break;
                        case ("varchar"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As String,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As String");
                            }
                            break;
                        case ("nchar"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As String,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As String");
                            }
                            break;
                        case ("ntext"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As String,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As String");
                            }
                            break;
                        case ("nvarchar"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As String,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As String");
                            }
                            break;
                        case ("binary"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Byte(),");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Byte()");
                            }
                            break;
                        case ("varbinary"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Byte(),");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Byte()");
                            }
                            break;
                        case ("image"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Byte(),");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Byte()");
                            }
                            break;
                        case ("bit"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Boolean,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Boolean");
                            }
                            break;
                        // Only the exact name "variant" matches here. A column reported as
                        // sql_variant reaches default, which gives the same Object type.
                        case ("variant"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Object,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Object");
                            }
                            break;
                        case ("uniqueidentifier"):
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Guid,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Guid");
                            }
                            break;
                        // Any other type name becomes Object, so every non-key column still yields
                        // a parameter with its comma.
                        default:
                            if (columnIndex < dtClass.Rows.Count - 1)
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Object,");
                            }
                            else
                            {
                                sbColValues.Append("ByVal " + drClass["ColumnName"].ToString() + " As Object");
                            }
                            break;
                    }
                }
                // The closing parenthesis ends the signature after the last column.
                sbColValues.Append(")");
                t_sw.WriteLine(sbColValues.ToString());
                // The builder is dropped after its one use, and a new one is made for the next
                // table.
                sbColValues = null;
                // The constructor body follows the signature and assigns every parameter to its
                // field.
                t_sw.WriteLine("");

                //set all default value
                foreach (DataRow drColumn in dtClass.Rows)
                {
                    // Each assignment uses the same name as its parameter: the column name, or the
                    // parent table name for a foreign-key column.
                    string member = drColumn["ColumnName"].ToString();
                    foreach (DataRow drFK in dtTableFK.Rows)
                    {
                        // The first matching foreign-key row swaps the column name for its parent
                        // table name, just as the signature loop did.
                        if (member.ToLower() == drFK["ColumnName"].ToString().ToLower())
                        {
                            member = drFK["ParentTableName"].ToString();
                            break;
                        }
                    }
                    // With member prefix m_, CustomerId referencing Customer gives
                    // Me.m_Customer=Customer, and Name gives Me.m_Name=Name.
                    t_sw.WriteLine("         Me." + MemberVariablePrefixion + member + "=" + member);
                }
                t_sw.WriteLine("      End Sub");
                t_sw.WriteLine("      #End Region");
                t_sw.WriteLine("");
                this.updateUi("Generating Structure function finished", 0);
                #endregion

                #region 成员
                // Fields are declared after the constructors; VB allows a member to be used before
                // its declaration.
                this.updateUi("Generating class member begin", 0);
                //生成成员
                t_sw.WriteLine("      #Region \"成员\"");
                //关联表
                foreach (DataRow drFK in DataMarket.GetTableFK().Rows)
                {
                    // Each row of the argument-less GetTableFK() whose ParentTableName is this
                    // table marks a child table. That child table gets a protected IList field
                    // named after it, e.g. m_OrderLines for child table OrderLines. Neither
                    // constructor sets this field.
                    if (TableName.ToLower() == drFK["ParentTableName"].ToString().ToLower())
                    {
                        // The field name here must equal the one the matching IList property
                        // returns and assigns further down.
                        t_sw.WriteLine("      protected " + MemberVariablePrefixion + drFK["TableName"].ToString() + " As IList");
                    }
                }

                //本表
                foreach (DataRow drColumn in dtClass.Rows)
                {
                    // Foreign-key columns become protected fields that hold the parent object; all
                    // other columns become private fields of their mapped VB type.
                    isFK = false;
                    foreach (DataRow drFK in dtTableFK.Rows)
                    {
                        if (drColumn["ColumnName"].ToString().ToLower() == drFK["ColumnName"].ToString().ToLower())
                        {
                            isFK = true;
                            // With prefix T and member prefix m_, CustomerId referencing Customer
                            // gives protected m_Customer As TCustomer.
                            t_sw.WriteLine("      protected " + MemberVariablePrefixion + drFK["ParentTableName"].ToString() + " As " + ClassNamePrefixion + drFK["ParentTableName"].ToString());
                            break;
                        }
                    }

                    if (isFK == false)
                    {
                        // This is the same type table as the constructor, written here as Byte ()
                        // for the binary types.
                        switch (drColumn["ColumnType"].ToString().ToLower())
                        {
                            case ("int"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Integer");
                                break;
                            case ("bigint"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Long");
                                break;
                            case ("tinyint"):
                            case ("smallint"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Integer");
                                break;
                            case ("smallmoney"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Decimal");
                                break;
                            case ("money"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Decimal");
                                break;
                            case ("numeric"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Decimal");
                                break;
                            case ("decimal"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Decimal");
                                break;
                            case ("float"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Double");
                                break;
                            case ("real"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Single");
                                break;
                            case ("smalldatetime"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Date");
                                break;
                            case ("datetime"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Date");
                                break;
                            case ("timestamp"):
                                // The field type text must match the property type set further
                                // down, since the property getter returns this field.
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Byte ()");
                                break;
                            case ("char"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As String");
                                break;
                            case ("text"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As String");
                                break;
                            case ("varchar"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As String");
                                break;
                            case ("nchar"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As String");
                                break;
                            case ("ntext"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As String");
                                break;
                            case ("nvarchar"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As String");
                                break;
                            case ("binary"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Byte ()");
                                break;
                            case ("varbinary"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Byte ()");
                                break;
                            case ("image"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Byte ()");
                                break;
                            case ("bit"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Boolean");
                                break;
                            case ("variant"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Object");
                                break;
                            case ("uniqueidentifier"):
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Guid");
                                break;
                            default:
                                t_sw.WriteLine("      private " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " As Object");
                                break;
                        }
                    }
                }


                t_sw.WriteLine("      #End Region");
                t_sw.WriteLine("");
                t_sw.WriteLine("");
                this.updateUi("Generating class member finished", 0);
                #endregion

                #region 属性
                t_sw.WriteLine("      #Region \"属性\"");
                this.updateUi("Generating class attribute begin", 0);

                // With LazyInitializing on, properties are declared Overridable so that
                // NHibernate's lazy proxies, which subclass the entity, can intercept them. The
                // mapping writes default-lazy="true" under the same flag.
                string strOverridable = string.Empty;
                if (LazyInitializing)
                {
                    strOverridable = " Overridable ";
                }
                else
                {
                    // When lazy loading is off, a single space keeps the words around the modifier
                    // apart.
                    strOverridable = " ";
                }

                // Properties follow schema column order, one per column.
                foreach (DataRow drColumn in dtClass.Rows)
                {
                    isFK = false;
                    foreach (DataRow drFK in dtTableFK.Rows)
                    {
                        if (drColumn["ColumnName"].ToString().ToLower() == drFK["ColumnName"].ToString().ToLower())
                        {
                            isFK = true;
                            // The foreign-key property name is the parent table name, which the
                            // mapping's many-to-one also uses. Its getter and setter use the field
                            // that the constructor assigns.
                            t_sw.WriteLine("      public " + strOverridable + " Property " + drFK["ParentTableName"].ToString() + "() As " + ClassNamePrefixion + drFK["ParentTableName"].ToString());
                            t_sw.WriteLine("         Get");
                            t_sw.WriteLine("                return " + MemberVariablePrefixion + drFK["ParentTableName"].ToString());
                            t_sw.WriteLine("         End Get");
                            t_sw.WriteLine("         Set(ByVal value As " + ClassNamePrefixion + drFK["ParentTableName"].ToString() + ")");
                            t_sw.WriteLine("                " + MemberVariablePrefixion + drFK["ParentTableName"].ToString() + " = value ");
                            t_sw.WriteLine("         End Set");
                            t_sw.WriteLine("      End Property");
                            t_sw.WriteLine("");
                            break;
                        }
                    }

                    // Only columns that are not foreign keys reach the type switch, so no column
                    // gets two properties.
                    if (isFK == false)
                    {
                        //存放类型
                        string cst_type = string.Empty;

                        // The switch writes the property header and keeps the VB type in cst_type,
                        // because the shared Set block below needs it for its parameter; both must
                        // name the same type.
                        switch (drColumn["ColumnType"].ToString().ToLower())
                        {
                            case ("int"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Integer");
                                cst_type = "Integer";
                                break;
                            case ("bigint"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Long");
                                cst_type = "Long";
                                break;
                            case ("tinyint"):
                            case ("smallint"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Integer");
                                cst_type = "Integer";
                                break;
                            case ("smallmoney"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Decimal");
                                cst_type = "Decimal";
                                break;
                            case ("money"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Decimal");
                                cst_type = "Decimal";
                                break;
                            case ("numeric"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Decimal");
                                cst_type = "Decimal";
                                break;
                            case ("decimal"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Decimal");
                                cst_type = "Decimal";
                                break;
                            case ("float"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Double");
                                cst_type = "Double";
                                break;
                            case ("real"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Single");
                                cst_type = "Single";
                                break;
                            case ("smalldatetime"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Date");
                                cst_type = "Date";
                                break;
                            case ("datetime"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Date");
                                cst_type = "Date";
                                break;
                            case ("timestamp"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Byte ()");
                                // The text in cst_type is pasted as written, so the setter
                                // parameter reads Byte () exactly like the header.
                                cst_type = "Byte ()";
                                break;
                            case ("char"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As String");
                                cst_type = "String";
                                break;
                            case ("text"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As String");
                                cst_type = "String";
                                break;
                            case ("varchar"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As String");
                                cst_type = "String";
                                break;
                            case ("nchar"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As String");
                                cst_type = "String";
                                break;
                            case ("ntext"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As String");
                                cst_type = "String";
                                break;
                            case ("nvarchar"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As String");
                                cst_type = "String";
                                break;
                            case ("binary"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Byte ()");
                                cst_type = "Byte ()";
                                break;
                            case ("varbinary"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Byte ()");
                                cst_type = "Byte ()";
                                break;
                            case ("image"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Byte ()");
                                cst_type = "Byte ()";
                                break;
                            case ("bit"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Boolean");
                                cst_type = "Boolean";
                                break;
                            case ("variant"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Object");
                                cst_type = "Object";
                                break;
                            case ("uniqueidentifier"):
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Guid");
                                cst_type = "Guid";
                                break;
                            default:
                                t_sw.WriteLine("      public " + strOverridable + " Property " + drColumn["ColumnName"].ToString() + "() As Object");
                                cst_type = "Object";
                                break;
                        }
                        // The getter and setter read and write the prefixed field declared in the
                        // members region.
                        t_sw.WriteLine("        Get");
                        t_sw.WriteLine("            return " + MemberVariablePrefixion + drColumn["ColumnName"].ToString());
                        t_sw.WriteLine("        End Get");
                        t_sw.WriteLine("        Set(ByVal value As " + cst_type + ")");
                        t_sw.WriteLine("            " + MemberVariablePrefixion + drColumn["ColumnName"].ToString() + " = value ");
                        t_sw.WriteLine("        End Set");
                        t_sw.WriteLine("      End Property");
                        t_sw.WriteLine("");

                    }
                }

                //生成关联映射
                foreach (DataRow drFK in DataMarket.GetTableFK().Rows)
                {
                    // Child tables, found as in the members region, get public IList properties
                    // named after the child table, which is the name the mapping's bag uses.
                    if (TableName.ToLower() == drFK["ParentTableName"].ToString().ToLower())
                    {
                        // The property reads and writes the IList field of the same name declared
                        // in the members region.
                        t_sw.WriteLine("      public Property " + drFK["TableName"].ToString() + "() As IList");
                        t_sw.WriteLine("         Get");
                        t_sw.WriteLine("                return " + MemberVariablePrefixion + drFK["TableName"].ToString());
                        t_sw.WriteLine("         End Get");
                        t_sw.WriteLine("         Set(ByVal value As IList)");
                        t_sw.WriteLine("                " + MemberVariablePrefixion + drFK["TableName"].ToString() + " = value ");
                        t_sw.WriteLine("         End Set");
                        t_sw.WriteLine("      End Property");
                        t_sw.WriteLine("");
                    }
                }

                // The closing order mirrors the opening: region, then class, then the namespace
                // only when one was opened.
                t_sw.WriteLine("      #End Region");
                t_sw.WriteLine("");
                //end class file
                t_sw.WriteLine("   End Class");
                ///end NameSpace
                if (NameSpace != "") t_sw.WriteLine("End Namespace");
                #endregion
                this.updateUi("Generating class attribute finished", 0);
                // The per-table message is sent before the writer is flushed and closed.
                this.updateUi("Generating " + TableName + " Persistent classes finished", 0);

                // The writer is released for each table, so every class file is complete before
                // the next is opened.
                t_sw.Flush();
                t_sw.Close();
                t_sw.Dispose();
            }
            // 60 marks the end of the class pass.
            this.updateUi("Persistent classes generating finished", 60);
        }



        /// <summary>
        /// This is the shape of a progress callback: a message and an integer, the same two
        /// arguments passed to updateUi throughout these generators.
        /// </summary>
        public delegate void UpDateUI(string inf, int key);
        /// <summary>
        /// Holds a callback of that shape; it starts as null.
        /// </summary>
        private UpDateUI M_updateUi = null;
    }
}
