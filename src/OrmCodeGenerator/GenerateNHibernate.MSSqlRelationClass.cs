/*
 * Generates one C# persistent-class source file for each table name in TablesAL, using column and
 * foreign-key metadata read from DataMarket. For each table it opens a UTF-8 writer and emits, in
 * order: using directives, an optional namespace, a header comment, a parameterless and a full
 * constructor, member fields, then properties, before closing the file. A foreign-key column
 * becomes a field and property typed as the parent table's class. Each table that names this one
 * as its parent adds an IList field and property. The same SQL-to-C# type mapping is written out
 * three times (constructor parameters, fields, properties), so a change to one switch must be
 * repeated in the other two. Progress goes to updateUi, which is passed 15 at the start, 0 for
 * each step and 60 at the end.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace OrmCodeGenerator
{
    public partial class GenerateNHibernate : GenerateBase
    {
        /// <summary>
        /// Reads the settings TablesAL, AppCode, OutPutFolderPath, ClassNamePrefixion, NameSpace,
        /// MemberVariablePrefixion and LazyInitializing as they stand when it runs, and writes
        /// files as a side effect. It returns nothing. The names it writes into the generated code
        /// (class, field, parameter and property names) come straight from table and column names
        /// plus the two prefixes, with no cleaning, so those names must already be valid C#
        /// identifiers.
        /// </summary>
        private void CSharp_MSqlRelation2000_2005()
        {
            updateUi("Persistent classes generating begin", 15);

            // Each pass handles one table and produces exactly one file. Tables are processed one
            // after another, and nothing carries over between passes except the shared settings.
            for (int TableID = 0; TableID < TablesAL.Count; TableID++)
            {
                // Entries in TablesAL are turned into strings. That string is used both as the
                // table name for metadata queries and as the base of the generated class and file
                // name.
                string strTableName = TablesAL[TableID].ToString();
                DataTable dt = null;

                // The returned rows must carry ColumnName and ColumnType fields. Every later
                // section iterates these rows in the same order, so constructor parameters, fields
                // and properties all follow the table's column order.
                dt = DataMarket.GetColumnsForTable(strTableName);
                updateUi("Generating " + strTableName + " Persistent classes begin", 0);

                //创建文件
                StreamWriter sw;
                // The target file name is OutPutFolderPath, optionally followed by App_Code, then
                // ClassNamePrefixion plus the table name plus ".cs". For example, with prefix "M"
                // and table "Orders", the file is MOrders.cs. Passing false for append makes the
                // writer overwrite an existing file. A missing target folder makes the
                // StreamWriter constructor throw.
                if (AppCode)
                {
                    sw = new StreamWriter(
              OutPutFolderPath + "\\App_Code\\" + ClassNamePrefixion + strTableName + ".cs", false,
              System.Text.Encoding.GetEncoding("utf-8"));
                }
                else
                {
                    sw = new StreamWriter(
                      OutPutFolderPath + "\\" + ClassNamePrefixion + strTableName + ".cs", false,
                      System.Text.Encoding.GetEncoding("utf-8"));
                }


                //引入名字空间
                sw.WriteLine("using System;");
                sw.WriteLine("using System.Collections;");
                sw.WriteLine("");
                // The namespace block is opened only for a non-empty NameSpace. The closing brace
                // near the end of the loop uses the same test, so the braces stay balanced.
                if (NameSpace != "")
                {
                    sw.WriteLine("namespace " + NameSpace);
                    sw.WriteLine("{");
                }
                //声明类名
                sw.WriteLine("   /// <summary>");
                sw.WriteLine("   ///功能描述    :    ");
                sw.WriteLine("   ///开发者      :    ");
                // The header is stamped with the current time. Running the generator again changes
                // these lines even when the schema is unchanged.
                sw.WriteLine("   ///建立时间    :    " + DateTime.Now.ToString());
                sw.WriteLine("   ///修订描述    :    ");
                sw.WriteLine("   ///进度描述    :    ");
                sw.WriteLine("   ///版本号      :    1.0");
                sw.WriteLine("   ///最后修改时间:    " + DateTime.Now.ToString());

                sw.WriteLine("   ///");
                sw.WriteLine("   ///Function Description :    ");
                sw.WriteLine("   ///Developer                :    ");
                sw.WriteLine("   ///Builded Date:    " + DateTime.Now.ToString());
                sw.WriteLine("   ///Revision Description :    ");
                sw.WriteLine("   ///Progress Description :    ");
                sw.WriteLine("   ///Version Number        :    1.0");
                sw.WriteLine("   ///Last Modify Date     :    " + DateTime.Now.ToString());

                sw.WriteLine("   /// </summary>");

                // The generated class name is the same prefix-plus-table string used for the file
                // name. The constructors below must repeat it exactly to be valid constructors.
                sw.WriteLine("   public class " + ClassNamePrefixion + strTableName);
                sw.WriteLine("   {");

                updateUi("Generating Structure function begin", 0);

                #region 构造函数
                sw.WriteLine("      #region 构造函数");
                // The parameterless constructor is always emitted, so the generated class can be
                // created with no arguments, as NHibernate does when it materialises entities.
                sw.WriteLine("      public " + ClassNamePrefixion + strTableName + "()");
                sw.WriteLine("      {}");
                sw.WriteLine("");

                // Holds this table's foreign keys, one row per referencing column. Each row has
                // ColumnName and ParentTableName. The constructor, field and property sections all
                // look columns up here, so they agree on which columns become parent objects.
                DataTable fktable = DataMarket.GetTableFK(strTableName);
                bool flag = false;

                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                sb.Append("      public " + ClassNamePrefixion + strTableName + "(");
                // j is the 1-based position of the current column among all columns, counting
                // foreign-key columns too, because it is incremented before the foreign-key check.
                // A comma is appended while j < dt.Rows.Count. With three columns, j = 1 and 2 get
                // a comma and j = 3 does not, giving "(int A,string B,DateTime C)".
                int j = 0;
                foreach (DataRow r in dt.Rows)
                {
                    j++;
                    // A foreign-key column is held as its parent's object, as in the members below.
                    flag = false;
                    // Matching is case-insensitive through ToLower. The first foreign-key row
                    // whose column matches is used, and the break stops further checks.
                    foreach (DataRow dr in fktable.Rows)
                    {
                        if (r["ColumnName"].ToString().ToLower() == dr["ColumnName"].ToString().ToLower())
                        {
                            flag = true;
                            // For a foreign-key column, both the parameter type and the parameter
                            // name come from the parent table. For example, column CustomerID
                            // referencing Customers with prefix "M" yields "MCustomers Customers".
                            // The column's own name and SQL type are dropped. The same comma rule
                            // as the scalar cases applies.
                            sb.Append(ClassNamePrefixion + dr["ParentTableName"].ToString() + " " + dr["ParentTableName"].ToString() + (j < dt.Rows.Count ? "," : ""));
                            break;
                        }
                    }
                    // Skipping the switch here keeps a foreign-key column from also being emitted
                    // as a scalar parameter.
                    if (flag)
                        continue;
                    // SQL Server type names are compared in lower case. Each case writes the C#
                    // type and the column name, and adds a trailing comma unless this is the last
                    // column.
                    switch (r["ColumnType"].ToString().ToLower())
                    {
                        #region Number类

                        case "int":
                            if (j < dt.Rows.Count)
                                sb.Append("int " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("int " + r["ColumnName"].ToString());
                            break;
                        case "bigint":
                            if (j < dt.Rows.Count)
                                sb.Append("long " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("long " + r["ColumnName"].ToString());
                            break;
                        // tinyint and smallint both fall through to int, so the generated property
                        // is wider than the column but can still hold every value.
                        case "tinyint":
                        case "smallint":
                            if (j < dt.Rows.Count)
                                sb.Append("int " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("int " + r["ColumnName"].ToString());
                            break;
                        // smallmoney, money, numeric and decimal all map to decimal, which keeps
                        // exact monetary and fixed-point values.
                        case "smallmoney":
                            if (j < dt.Rows.Count)
                                sb.Append("decimal " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("decimal " + r["ColumnName"].ToString());
                            break;
                        case "money":
                            if (j < dt.Rows.Count)
                                sb.Append("decimal " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("decimal " + r["ColumnName"].ToString());
                            break;
                        case "numeric":
                            if (j < dt.Rows.Count)
                                sb.Append("decimal " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("decimal " + r["ColumnName"].ToString());
                            break;
                        case "decimal":
                            if (j < dt.Rows.Count)
                                sb.Append("decimal " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("decimal " + r["ColumnName"].ToString());
                            break;
                        // float maps to double and real maps to Single, matching their 8-byte and
                        // 4-byte sizes.
                        case "float":
                            if (j < dt.Rows.Count)
                                sb.Append("double " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("double " + r["ColumnName"].ToString());
                            break;
                        case "real":
                            if (j < dt.Rows.Count)
                                sb.Append("Single " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("Single " + r["ColumnName"].ToString());
                            break;


                        #endregion

                        #region Date,Time类

                        case "smalldatetime":
                            if (j < dt.Rows.Count)
                                sb.Append("DateTime " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("DateTime " + r["ColumnName"].ToString());
                            break;
                        case "datetime":
                            if (j < dt.Rows.Count)
                                sb.Append("DateTime " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("DateTime " + r["ColumnName"].ToString());
                            break;
                        // timestamp is a row-version value, not a date, so it is carried as byte[]
                        // rather than DateTime.
                        case "timestamp":
                            if (j < dt.Rows.Count)
                                sb.Append("byte[] " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("byte[] " + r["ColumnName"].ToString());
                            break;

                        #endregion

                        #region string类

                        // All character and text types, both Unicode and non-Unicode, map to
                        // string. Length limits are not carried into the generated code.
                        case "char":
                            if (j < dt.Rows.Count)
                                sb.Append("string " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("string " + r["ColumnName"].ToString());
                            break;
                        case "text":
                            if (j < dt.Rows.Count)
                                sb.Append("string " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("string " + r["ColumnName"].ToString());
                            break;
                        case "varchar":
                            if (j < dt.Rows.Count)
                                sb.Append("string " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("string " + r["ColumnName"].ToString());
                            break;
                        case "nchar":
                            if (j < dt.Rows.Count)
                                sb.Append("string " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("string " + r["ColumnName"].ToString());
                            break;
                        case "ntext":
                            if (j < dt.Rows.Count)
                                sb.Append("string " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("string " + r["ColumnName"].ToString());
                            break;
                        case "nvarchar":
                            if (j < dt.Rows.Count)
                                sb.Append("string " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("string " + r["ColumnName"].ToString());
                            break;

                        #endregion

                        #region 二进制类

                        case "binary":
                            if (j < dt.Rows.Count)
                                sb.Append("byte[] " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("byte[] " + r["ColumnName"].ToString());
                            break;
                        case "varbinary":
                            if (j < dt.Rows.Count)
                                sb.Append("byte[] " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("byte[] " + r["ColumnName"].ToString());
                            break;
                        case "image":
                            if (j < dt.Rows.Count)
                                sb.Append("byte[] " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("byte[] " + r["ColumnName"].ToString());
                            break;

                        #endregion

                        #region 其他类型


                        case "bit":
                            if (j < dt.Rows.Count)
                                sb.Append("bool " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("bool " + r["ColumnName"].ToString());
                            break;

                        case "variant":
                            if (j < dt.Rows.Count)
                                sb.Append("object " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("object " + r["ColumnName"].ToString());
                            break;


                        case "uniqueidentifier":
                            if (j < dt.Rows.Count)
                                sb.Append("Guid " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("Guid " + r["ColumnName"].ToString());
                            break;
                        // Any type not listed above, for example xml or time, becomes object. The
                        // file still compiles, but those values lose their static typing.
                        default:
                            if (j < dt.Rows.Count)
                                sb.Append("object " + r["ColumnName"].ToString() + ",");
                            else
                                sb.Append("object " + r["ColumnName"].ToString());
                            break;
                        #endregion
                    }
                }

                // Closes the parameter list. The whole signature is then written as a single line.
                sb.Append(")");
                sw.WriteLine(sb.ToString());
                sb = null;

                sw.WriteLine("      {");
                //Structure中的方法体
                foreach (DataRow r in dt.Rows)
                {
                    // member is the column name, or the parent table name when the column is a
                    // foreign key. This matches the parameter name chosen above. For example,
                    // CustomerID referencing Customers gives "this._Customers=Customers;" when
                    // MemberVariablePrefixion is "_".
                    string member = r["ColumnName"].ToString();
                    foreach (DataRow dr in fktable.Rows)
                    {
                        if (member.ToLower() == dr["ColumnName"].ToString().ToLower())
                        {
                            member = dr["ParentTableName"].ToString();
                            break;
                        }
                    }
                    // The field name built here must match the field declarations in the members
                    // region, which use the same prefix and the same foreign-key substitution.
                    sw.WriteLine("         this." + MemberVariablePrefixion + member
                      + "=" + member + ";");
                }
                sw.WriteLine("      }");
                sw.WriteLine("      #endregion");
                sw.WriteLine("");

                #endregion

                updateUi("Generating Structure function finished", 0);

                updateUi("Generating class member begin", 0);

                #region 成员
                sw.WriteLine("      #region 成员");

                // Called with no argument, GetTableFK returns foreign-key rows across the schema,
                // with TableName and ParentTableName. Each row whose parent is the current table
                // adds a collection field named after the child table. For example, if Orders
                // references Customers, the Customers class gets "protected IList _Orders;".
                foreach (DataRow dr in DataMarket.GetTableFK().Rows)
                {
                    if (strTableName.ToLower() == dr["ParentTableName"].ToString().ToLower())
                    {
                        sw.WriteLine("      protected IList " + MemberVariablePrefixion + dr["TableName"].ToString() + ";");
                    }
                }

                // Declares one field per column, in column order. Foreign-key columns become
                // protected fields of the parent class type. All other columns become private
                // fields of the mapped scalar type.
                foreach (DataRow row in dt.Rows)
                {
                    flag = false;

                    foreach (DataRow dr in fktable.Rows)
                    {
                        if (row["ColumnName"].ToString().ToLower() == dr["ColumnName"].ToString().ToLower())
                        {
                            flag = true;
                            sw.WriteLine("      protected " + ClassNamePrefixion + dr["ParentTableName"].ToString() + " "
                              + MemberVariablePrefixion + dr["ParentTableName"].ToString() + ";");
                            break;
                        }
                    }
                    if (!flag)
                    {
                        // Uses the same type mapping as the constructor switch. A column must map
                        // to the same C# type in both places, or the constructor assignment will
                        // not compile.
                        switch (row["ColumnType"].ToString().ToLower())
                        {
                            #region Number类

                            case "int":
                                sw.WriteLine("      private int " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "bigint":
                                sw.WriteLine("      private long " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "tinyint":
                            case "smallint":
                                sw.WriteLine("      private int " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "smallmoney":
                                sw.WriteLine("      private decimal " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "money":
                                sw.WriteLine("      private decimal " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "numeric":
                                sw.WriteLine("      private decimal " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "decimal":
                                sw.WriteLine("      private decimal " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "float":
                                sw.WriteLine("      private double " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "real":
                                sw.WriteLine("      private Single " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;

                            #endregion

                            #region Date,Time类

                            case "smalldatetime":
                                sw.WriteLine("      private DateTime " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "datetime":
                                sw.WriteLine("      private DateTime " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "timestamp":
                                sw.WriteLine("      private byte[] " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;

                            #endregion

                            #region string类

                            case "char":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "text":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "varchar":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "nchar":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "ntext":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "nvarchar":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;

                            #endregion

                            #region 二进制类

                            case "binary":
                                sw.WriteLine("      private byte[] " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "varbinary":
                                sw.WriteLine("      private byte[] " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "image":
                                sw.WriteLine("      private byte[] " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;

                            #endregion

                            #region 其他类型


                            case "bit":
                                sw.WriteLine("      private bool " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "variant":
                                sw.WriteLine("      private object " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            case "uniqueidentifier":
                                sw.WriteLine("      private Guid " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                            default:
                                sw.WriteLine("      private object " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";");
                                break;
                                #endregion
                        }
                    }
                }
                sw.WriteLine("      #endregion");
                sw.WriteLine("");
                sw.WriteLine("");
                #endregion

                updateUi("Generating class member finished", 0);

                #region 属性
                sw.WriteLine("      #region 属性");
                updateUi("Generating class attribute begin", 0);

                // With LazyInitializing set, every generated property is marked virtual, because
                // NHibernate lazy-loading proxies can only intercept virtual members. The tag
                // carries its own spaces, so the extra blanks it leaves in the output are
                // harmless.
                string virtualTag = string.Empty;
                if (LazyInitializing)
                {
                    virtualTag = " virtual ";
                }
                else
                { virtualTag = " "; }

                // Writes the properties in column order. A foreign-key column gets a property
                // named after its parent table. Every other column gets a property with the
                // column's name, backed by the field declared above.
                foreach (DataRow row in dt.Rows)
                {
                    flag = false;
                    foreach (DataRow dr in fktable.Rows)
                    {
                        if (row["ColumnName"].ToString().ToLower() == dr["ColumnName"].ToString().ToLower())
                        {
                            flag = true;
                            // The property type is the prefixed parent class, and the property
                            // name is the bare parent table name. Each accessor reads or writes
                            // the prefixed field declared in the members region.
                            sw.WriteLine("      public " + virtualTag + ClassNamePrefixion + dr["ParentTableName"].ToString() + " "
                              + dr["ParentTableName"].ToString());
                            sw.WriteLine("      {");
                            sw.WriteLine("         get {  return " + MemberVariablePrefixion + dr["ParentTableName"].ToString() + "; }");
                            sw.WriteLine("         set {  " + MemberVariablePrefixion + dr["ParentTableName"].ToString() + " = value; }");
                            sw.WriteLine("      }");
                            sw.WriteLine("");
                            break;
                        }
                    }
                    if (!flag)
                    {
                        // This switch writes only the property declaration line. The accessor body
                        // is added once after the switch, so each case stays a single WriteLine.
                        switch (row["ColumnType"].ToString().ToLower())
                        {
                            #region Number类

                            case "int":
                                sw.WriteLine("      public " + virtualTag + "int " + row["ColumnName"].ToString());
                                break;
                            case "bigint":
                                sw.WriteLine("      public " + virtualTag + "long " + row["ColumnName"].ToString());
                                break;
                            case "tinyint":
                            case "smallint":
                                sw.WriteLine("      public " + virtualTag + "int " + row["ColumnName"].ToString());
                                break;
                            case "smallmoney":
                                sw.WriteLine("      public " + virtualTag + "decimal " + row["ColumnName"].ToString());
                                break;
                            case "money":
                                sw.WriteLine("      public " + virtualTag + "decimal " + row["ColumnName"].ToString());
                                break;
                            case "numeric":
                                sw.WriteLine("      public " + virtualTag + "decimal " + row["ColumnName"].ToString());
                                break;
                            case "decimal":
                                sw.WriteLine("      public " + virtualTag + "decimal " + row["ColumnName"].ToString());
                                break;
                            case "float":
                                sw.WriteLine("      public " + virtualTag + "double " + row["ColumnName"].ToString());
                                break;
                            case "real":
                                // The leading space before Single only doubles a blank in the
                                // output and does not change the generated declaration.
                                sw.WriteLine("      public " + virtualTag + " Single " + row["ColumnName"].ToString());
                                break;

                            #endregion

                            #region Date,Time类

                            case "smalldatetime":
                                sw.WriteLine("      public " + virtualTag + "DateTime " + row["ColumnName"].ToString());
                                break;
                            case "datetime":
                                sw.WriteLine("      public " + virtualTag + "DateTime " + row["ColumnName"].ToString());
                                break;
                            case "timestamp":
                                sw.WriteLine("      public " + virtualTag + "byte[] " + row["ColumnName"].ToString());
                                break;
                            #endregion

                            #region string类
                            case "char":
                                sw.WriteLine("      public " + virtualTag + "string " + row["ColumnName"].ToString());
                                break;
                            case "text":
                                sw.WriteLine("      public " + virtualTag + "string " + row["ColumnName"].ToString());
                                break;
                            case "varchar":
                                sw.WriteLine("      public " + virtualTag + "string " + row["ColumnName"].ToString());
                                break;
                            case "nchar":
                                sw.WriteLine("      public " + virtualTag + "string " + row["ColumnName"].ToString());
                                break;
                            case "ntext":
                                sw.WriteLine("      public " + virtualTag + "string " + row["ColumnName"].ToString());
                                break;
                            case "nvarchar":
                                sw.WriteLine("      public " + virtualTag + "string " + row["ColumnName"].ToString());
                                break;

                            #endregion

                            #region 二进制类

                            case "binary":
                                sw.WriteLine("      public " + virtualTag + "byte[] " + row["ColumnName"].ToString());
                                break;
                            case "varbinary":
                                sw.WriteLine("      public " + virtualTag + "byte[] " + row["ColumnName"].ToString());
                                break;
                            case "image":
                                sw.WriteLine("      public " + virtualTag + "byte[] " + row["ColumnName"].ToString());
                                break;
                            #endregion
                            #region 其他类型
                            case "bit":
                                sw.WriteLine("      public " + virtualTag + "bool " + row["ColumnName"].ToString());
                                break;
                            case "variant":
                                sw.WriteLine("      public " + virtualTag + "object " + row["ColumnName"].ToString());
                                break;
                            case "uniqueidentifier":
                                sw.WriteLine("      public " + virtualTag + " Guid " + row["ColumnName"].ToString());
                                break;
                            default:
                                sw.WriteLine("      public " + virtualTag + "object " + row["ColumnName"].ToString());
                                break;
                                #endregion
                        }
                        // The same get/set body follows every scalar property, whatever case the
                        // switch took. It reads and writes the field named prefix plus column
                        // name.
                        sw.WriteLine("      {");
                        sw.WriteLine("         get {  return " + MemberVariablePrefixion + row["ColumnName"].ToString() + "; }");
                        sw.WriteLine("         set {  " + MemberVariablePrefixion + row["ColumnName"].ToString() + " = value; }");
                        sw.WriteLine("      }");
                        sw.WriteLine("");
                    }
                }
                // Uses the same parent-table filter as the field loop in the members region, so
                // every IList property has its backing field. The collections are written after
                // all column properties.
                foreach (DataRow dr in DataMarket.GetTableFK().Rows)
                {
                    if (strTableName.ToLower() == dr["ParentTableName"].ToString().ToLower())
                    {
                        // Collection properties are not given virtualTag, unlike the column and
                        // parent properties above.
                        sw.WriteLine("      public IList " + dr["TableName"].ToString());
                        sw.WriteLine("      {");
                        sw.WriteLine("         get {  return " + MemberVariablePrefixion + dr["TableName"].ToString() + "; }");
                        sw.WriteLine("         set {  " + MemberVariablePrefixion + dr["TableName"].ToString() + " = value; }");
                        sw.WriteLine("      }");
                        sw.WriteLine("");
                    }
                }
                sw.WriteLine("      #endregion");
                sw.WriteLine("");

                #endregion
                // Closes the class. The namespace brace follows only when one was opened at the
                // top.
                sw.WriteLine("   }");
                if (NameSpace != "")
                    sw.WriteLine("}");

                updateUi("Generating class attribute finished", 0);
                updateUi("Generating " + strTableName + " Persistent classes finished", 0);
                // The generated file is complete on disk only after the writer is flushed and
                // closed here. Until then, output may still sit in the writer's buffer.
                sw.Flush();
                sw.Close();
                sw.Dispose();
            }
            // Reported once after every table has been written. The 60 passed here pairs with the
            // 15 sent at the start.
            updateUi("Persistent classes generating finished", 60);
        }
    }
}
