/*
 * Writes one C# class file for each table name in TablesAL, reading that table's columns from
 * DataMarket.GetColumnsForTable and turning each SQL Server column type name into a C# type name.
 * For each table a UTF-8 StreamWriter receives the using lines, an optional namespace wrapper, a
 * header doc comment, a parameterless constructor, a constructor with one parameter per column,
 * one private field per column and one get/set property per column, and then the file is closed. A
 * single column DataTable drives the constructor, field and property passes, so all three list
 * columns in the same row order. Progress goes to updateUi, with 15 before the table loop, 60
 * after it and 0 for the messages in between.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace OrmCodeGenerator
{
    public partial class GenerateNHibernate : GenerateBase
    {
        /// <summary>
        /// Takes no arguments and depends on TablesAL, AppCode, OutPutFolderPath,
        /// ClassNamePrefixion, NameSpace, MemberVariablePrefixion, LazyInitializing and DataMarket
        /// being set before it runs; with an empty TablesAL it writes no files and only posts the
        /// start and end progress messages.
        /// </summary>
        private void CSharp_MSql2000_2005()
        {
            updateUi("Persistent classes generating", 15);
            // Each table is handled from open to close before the next one starts, so only one
            // output file is open at a time.
            for (int i = 0; i < TablesAL.Count; i++)
            {
                // The class name and the file name are both ClassNamePrefixion plus the table
                // name; for example, prefix "Tb" and table "Orders" give class TbOrders in
                // TbOrders.cs.
                string tableName = TablesAL[i].ToString();
                StreamWriter swExcM;
                // AppCode puts the file in an App_Code subfolder of OutPutFolderPath. StreamWriter
                // does not create folders, so the chosen folder must already exist or the
                // constructor throws.
                if (AppCode)
                {
                    // The false argument makes the writer overwrite an existing file of the same
                    // name rather than append to it, so each run regenerates the class from
                    // scratch.
                    swExcM = new StreamWriter(OutPutFolderPath + "\\App_Code\\" + ClassNamePrefixion + tableName + ".cs", false, Encoding.GetEncoding("utf-8"));
                }
                else
                {
                    swExcM = new StreamWriter(OutPutFolderPath + "\\" + ClassNamePrefixion + tableName + ".cs", false, Encoding.GetEncoding("utf-8"));
                }

                //文件头
                swExcM.WriteLine("using System;");
                swExcM.WriteLine("using System.Collections;");
                swExcM.WriteLine("");

                //命名空间定义
                if (NameSpace != "")
                {
                    // The opening brace is written only when NameSpace is non-empty, and the
                    // closing brace at the end of the file uses the same test, so the braces stay
                    // balanced either way.
                    swExcM.WriteLine("namespace " + NameSpace);
                    swExcM.WriteLine("{");
                }

                //类定义开始
                swExcM.WriteLine("   /// <summary>");
                swExcM.WriteLine("   ///功能描述    :    ");
                swExcM.WriteLine("   ///开发者      :    ");
                // The creation-time and last-modified lines in both language blocks are stamped
                // with the local clock in the current culture's format at generation time, so they
                // change on every run.
                swExcM.WriteLine("   ///建立时间    :    " + DateTime.Now.ToString());
                swExcM.WriteLine("   ///修订描述    :    ");
                swExcM.WriteLine("   ///进度描述    :    ");
                swExcM.WriteLine("   ///版本号      :    1.0");
                swExcM.WriteLine("   ///最后修改时间:    " + DateTime.Now.ToString());
                swExcM.WriteLine("   ///");
                swExcM.WriteLine("   ///Function Description :    ");
                swExcM.WriteLine("   ///Developer                :    ");
                swExcM.WriteLine("   ///Builded Date:    " + DateTime.Now.ToString());
                swExcM.WriteLine("   ///Revision Description :    ");
                swExcM.WriteLine("   ///Progress Description :    ");
                swExcM.WriteLine("   ///Version Number        :    1.0");
                swExcM.WriteLine("   ///Last Modify Date     :    " + DateTime.Now.ToString());
                swExcM.WriteLine("   /// </summary>");
                // The generated class has no base type and no modifiers beyond public, and its
                // name must match the constructor names written below.
                swExcM.WriteLine("   public class " + ClassNamePrefixion + tableName + "");
                swExcM.WriteLine("   {");

                // The 0 passed here and on the later status messages is used for every message
                // inside the loop, unlike the 15 and 60 posted around it.
                updateUi("Generating Structure function begin", 0);

                swExcM.WriteLine("      #region 构造函数");
                // NHibernate creates entities through a parameterless constructor, so this empty
                // one is always written, before the full-argument one.
                swExcM.WriteLine("      public " + ClassNamePrefixion + tableName + "()");
                swExcM.WriteLine("      {}");
                swExcM.WriteLine("");

                // The full constructor's signature is assembled in a StringBuilder because whether
                // a comma follows each parameter depends on its position, which is known only
                // while walking the rows.
                StringBuilder sbParas = new StringBuilder();
                // Each row of the returned table must expose ColumnName and ColumnType; the row
                // order here becomes the order of constructor parameters, fields and properties in
                // the generated class.
                System.Data.DataTable dt = DataMarket.GetColumnsForTable(tableName);
                sbParas.Append("      public " + ClassNamePrefixion + tableName + "(");
                // Counts the rows visited so far. The case arms compare it with dt.Rows.Count to
                // leave the comma off the last row; for example, columns Id int, Name nvarchar and
                // Active bit give "(int Id,string Name,bool Active)".
                Int32 columnIndex = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    columnIndex++;
                    // The type name is lowercased first, so "NVarChar" and "nvarchar" hit the same
                    // arm. bigint gives long and the other integer types int, money and numeric
                    // types give decimal, float gives double, real gives Single, date types give
                    // DateTime, character types give string, binary types and timestamp give
                    // byte[], bit gives bool, variant and any other type give object and
                    // uniqueidentifier gives Guid.
                    switch (dr["ColumnType"].ToString().ToLower())
                    {
                        case "int": if (columnIndex < dt.Rows.Count) { sbParas.Append("int " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("int " + dr["ColumnName"].ToString() + ""); } break;
                        case "bigint": if (columnIndex < dt.Rows.Count) { sbParas.Append("long " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("long " + dr["ColumnName"].ToString() + ""); } break;
                        case "tinyint":
                        case "smallint": if (columnIndex < dt.Rows.Count) { sbParas.Append("int " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("int " + dr["ColumnName"].ToString() + ""); } break;
                        case "smallmoney": if (columnIndex < dt.Rows.Count) { sbParas.Append("decimal " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("decimal " + dr["ColumnName"].ToString() + ""); } break;
                        case "money": if (columnIndex < dt.Rows.Count) { sbParas.Append("decimal " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("decimal " + dr["ColumnName"].ToString() + ""); } break;
                        case "numeric": if (columnIndex < dt.Rows.Count) { sbParas.Append("decimal " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("decimal " + dr["ColumnName"].ToString() + ""); } break;
                        case "decimal": if (columnIndex < dt.Rows.Count) { sbParas.Append("decimal " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("decimal " + dr["ColumnName"].ToString() + ""); } break;
                        case "float": if (columnIndex < dt.Rows.Count) { sbParas.Append("double " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("double " + dr["ColumnName"].ToString() + ""); } break;
                        case "real": if (columnIndex < dt.Rows.Count) { sbParas.Append("Single " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("Single " + dr["ColumnName"].ToString() + ""); } break;
                        case "smalldatetime": if (columnIndex < dt.Rows.Count) { sbParas.Append("DateTime " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("DateTime " + dr["ColumnName"].ToString() + ""); } break;
                        case "datetime": if (columnIndex < dt.Rows.Count) { sbParas.Append("DateTime " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("DateTime " + dr["ColumnName"].ToString() + ""); } break;
                        case "timestamp": if (columnIndex < dt.Rows.Count) { sbParas.Append("byte[] " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("byte[] " + dr["ColumnName"].ToString() + ""); } break;
                        case "char": if (columnIndex < dt.Rows.Count) { sbParas.Append("string " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("string " + dr["ColumnName"].ToString() + ""); } break;
                        case "text": if (columnIndex < dt.Rows.Count) { sbParas.Append("string " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("string " + dr["ColumnName"].ToString() + ""); } break;
                        case "varchar": if (columnIndex < dt.Rows.Count) { sbParas.Append("string " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("string " + dr["ColumnName"].ToString() + ""); } break;
                        case "nchar": if (columnIndex < dt.Rows.Count) { sbParas.Append("string " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("string " + dr["ColumnName"].ToString() + ""); } break;
                        case "ntext": if (columnIndex < dt.Rows.Count) { sbParas.Append("string " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("string " + dr["ColumnName"].ToString() + ""); } break;
                        case "nvarchar": if (columnIndex < dt.Rows.Count) { sbParas.Append("string " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("string " + dr["ColumnName"].ToString() + ""); } break;
                        case "binary": if (columnIndex < dt.Rows.Count) { sbParas.Append("byte[] " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("byte[] " + dr["ColumnName"].ToString() + ""); } break;
                        case "varbinary": if (columnIndex < dt.Rows.Count) { sbParas.Append("byte[] " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("byte[] " + dr["ColumnName"].ToString() + ""); } break;
                        case "image": if (columnIndex < dt.Rows.Count) { sbParas.Append("byte[] " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("byte[] " + dr["ColumnName"].ToString() + ""); } break;
                        case "bit": if (columnIndex < dt.Rows.Count) { sbParas.Append("bool " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("bool " + dr["ColumnName"].ToString() + ""); } break;
                        case "variant": if (columnIndex < dt.Rows.Count) { sbParas.Append("object " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("object " + dr["ColumnName"].ToString() + ""); } break;
                        case "uniqueidentifier": if (columnIndex < dt.Rows.Count) { sbParas.Append("Guid " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("Guid " + dr["ColumnName"].ToString() + ""); } break;
                        // A type name that matches no arm gives object, as variant does, so every
                        // row has its parameter.
                        default: if (columnIndex < dt.Rows.Count) { sbParas.Append("object " + dr["ColumnName"].ToString() + ","); } else { sbParas.Append("object " + dr["ColumnName"].ToString() + ""); } break;
                    }
                }
                // The closing parenthesis is added once after the loop, so a table with no rows
                // yields an empty parameter list.
                sbParas.Append(")");
                swExcM.WriteLine(sbParas.ToString());
                sbParas = null;
                swExcM.WriteLine("      {");
                // The body assigns each parameter to its field. The parameter carries the bare
                // column name and the field carries MemberVariablePrefixion in front, so prefix
                // "_" and column Id give "this._Id=Id;".
                foreach (DataRow dr in dt.Rows)
                {
                    swExcM.WriteLine("         this." + MemberVariablePrefixion + dr["ColumnName"].ToString() + "=" + dr["ColumnName"].ToString() + ";");
                }
                swExcM.WriteLine("      }");
                swExcM.WriteLine("      #endregion");
                swExcM.WriteLine("");
                updateUi("Generating Structure function finished", 0);
                updateUi("Writing fields for Class " + tableName + "", 0);
                //构造函数定义结束
                swExcM.WriteLine("      #region 成员");
                // The field pass uses the same type mapping as the constructor pass, so each
                // field's type matches the type of the parameter assigned to it.
                foreach (DataRow dr in dt.Rows)
                {
                    switch (dr["ColumnType"].ToString().ToLower())
                    {
                        case "int": swExcM.WriteLine("      private int " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "bigint": swExcM.WriteLine("      private long " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "tinyint":
                        case "smallint": swExcM.WriteLine("      private int " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "smallmoney": swExcM.WriteLine("      private decimal " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "money": swExcM.WriteLine("      private decimal " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "numeric": swExcM.WriteLine("      private decimal " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "decimal": swExcM.WriteLine("      private decimal " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "float": swExcM.WriteLine("      private double " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "real": swExcM.WriteLine("      private Single " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "smalldatetime": swExcM.WriteLine("      private DateTime " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "datetime": swExcM.WriteLine("      private DateTime " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "timestamp": swExcM.WriteLine("      private byte[] " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "char": swExcM.WriteLine("      private string " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "text": swExcM.WriteLine("      private string " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "varchar": swExcM.WriteLine("      private string " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "nchar": swExcM.WriteLine("      private string " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "ntext": swExcM.WriteLine("      private string " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "nvarchar": swExcM.WriteLine("      private string " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "binary": swExcM.WriteLine("      private byte[] " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "varbinary": swExcM.WriteLine("      private byte[] " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "image": swExcM.WriteLine("      private byte[] " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "bit": swExcM.WriteLine("      private bool " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "variant": swExcM.WriteLine("      private object " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        case "uniqueidentifier": swExcM.WriteLine("      private Guid " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                        default: swExcM.WriteLine("      private object " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";"); break;
                    }
                }
                // The fields region is closed right after this message, and the properties region
                // opens after a blank separating line.
                updateUi("Fields applied for Class " + tableName + "", 0);
                //成员定义结束
                swExcM.WriteLine("      #endregion");
                swExcM.WriteLine("");

                swExcM.WriteLine("");
                updateUi("Writing properties for Class " + tableName + "", 0);

                //属性开始
                String _isVirtual = String.Empty;
                swExcM.WriteLine("      #region 属性");

                // With LazyInitializing set, every property is written as virtual, which
                // NHibernate's lazy-loading proxies need in order to override the members.
                // Otherwise a single space keeps the modifiers and the type name apart.
                if (LazyInitializing)
                {
                    _isVirtual = " virtual ";
                }
                else
                {
                    _isVirtual = " ";
                }

                // Each property takes the exact column name, so the table's column names must be
                // valid C# identifiers and must not clash with the class name.
                foreach (DataRow dr in dt.Rows)
                {
                    // The property pass repeats the same type mapping again, so a property's type
                    // matches the private field it wraps.
                    switch (dr["ColumnType"].ToString().ToLower())
                    {
                        case "int": swExcM.WriteLine("      public " + _isVirtual + "int " + dr["ColumnName"].ToString() + ""); break;
                        case "bigint": swExcM.WriteLine("      public " + _isVirtual + "long " + dr["ColumnName"].ToString() + ""); break;
                        case "tinyint":
                        case "smallint": swExcM.WriteLine("      public " + _isVirtual + "int " + dr["ColumnName"].ToString() + ""); break;
                        case "smallmoney": swExcM.WriteLine("      public " + _isVirtual + "decimal " + dr["ColumnName"].ToString() + ""); break;
                        case "money": swExcM.WriteLine("      public " + _isVirtual + "decimal " + dr["ColumnName"].ToString() + ""); break;
                        case "numeric": swExcM.WriteLine("      public " + _isVirtual + "decimal " + dr["ColumnName"].ToString() + ""); break;
                        case "decimal": swExcM.WriteLine("      public " + _isVirtual + "decimal " + dr["ColumnName"].ToString() + ""); break;
                        case "float": swExcM.WriteLine("      public " + _isVirtual + "double " + dr["ColumnName"].ToString() + ""); break;
                        case "real": swExcM.WriteLine("      public " + _isVirtual + " Single " + dr["ColumnName"].ToString() + ""); break;
                        case "smalldatetime": swExcM.WriteLine("      public " + _isVirtual + "DateTime " + dr["ColumnName"].ToString() + ""); break;
                        case "datetime": swExcM.WriteLine("      public " + _isVirtual + "DateTime " + dr["ColumnName"].ToString() + ""); break;
                        case "timestamp": swExcM.WriteLine("      public " + _isVirtual + "byte[] " + dr["ColumnName"].ToString() + ""); break;
                        case "char": swExcM.WriteLine("      public " + _isVirtual + "string " + dr["ColumnName"].ToString() + ""); break;
                        case "text": swExcM.WriteLine("      public " + _isVirtual + "string " + dr["ColumnName"].ToString() + ""); break;
                        case "varchar": swExcM.WriteLine("      public " + _isVirtual + "string " + dr["ColumnName"].ToString() + ""); break;
                        case "nchar": swExcM.WriteLine("      public " + _isVirtual + "string " + dr["ColumnName"].ToString() + ""); break;
                        case "ntext": swExcM.WriteLine("      public " + _isVirtual + "string " + dr["ColumnName"].ToString() + ""); break;
                        case "nvarchar": swExcM.WriteLine("      public " + _isVirtual + "string " + dr["ColumnName"].ToString() + ""); break;
                        case "binary": swExcM.WriteLine("      public " + _isVirtual + "byte[] " + dr["ColumnName"].ToString() + ""); break;
                        case "varbinary": swExcM.WriteLine("      public " + _isVirtual + "byte[] " + dr["ColumnName"].ToString() + ""); break;
                        case "image": swExcM.WriteLine("      public " + _isVirtual + "byte[] " + dr["ColumnName"].ToString() + ""); break;
                        case "bit": swExcM.WriteLine("      public " + _isVirtual + "bool " + dr["ColumnName"].ToString() + ""); break;
                        case "variant": swExcM.WriteLine("      public " + _isVirtual + "object " + dr["ColumnName"].ToString() + ""); break;
                        case "uniqueidentifier": swExcM.WriteLine("      public " + _isVirtual + " Guid " + dr["ColumnName"].ToString() + ""); break;
                        default: swExcM.WriteLine("      public " + _isVirtual + "object " + dr["ColumnName"].ToString() + ""); break;
                    }
                    // The accessor block is written after the switch for every row, whichever arm
                    // ran.
                    swExcM.WriteLine("      {");
                    // The getter and setter read and write the prefixed field directly, with no
                    // conversion or validation; for example, column Name with prefix "_" gives
                    // "get { return _Name; }".
                    swExcM.WriteLine("         get {  return " + MemberVariablePrefixion + dr["ColumnName"].ToString() + "; }");
                    swExcM.WriteLine("         set {  " + MemberVariablePrefixion + dr["ColumnName"].ToString() + " = value; }");
                    swExcM.WriteLine("      }");
                    swExcM.WriteLine("");

                }
                // The property region and the class brace come next, and then the namespace brace,
                // which is written only when NameSpace is non-empty.
                updateUi("Properties applied for Class " + tableName + "", 0);
                swExcM.WriteLine("      #endregion");
                swExcM.WriteLine("");
                //属性结束

                //类定义结束
                swExcM.WriteLine("   }");
                if (NameSpace != "") swExcM.WriteLine("}");
                // Flush pushes the buffered text to disk before Close releases the file, so the
                // class file is complete before the next table's writer opens.
                swExcM.Flush();
                swExcM.Close();
                swExcM.Dispose();
                // This per-table message is posted only after the file has been written and
                // closed.
                updateUi("Class file " + tableName + " generated", 0);
            }
            // The 60 here follows the 15 posted before the loop, and no per-table message sends a
            // non-zero value.
            updateUi("Persistent classes generated", 60);
        }
    }
}
