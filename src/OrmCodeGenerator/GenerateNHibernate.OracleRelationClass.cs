/*
 * Writes one C# persistent class per table in TablesAL, in a .cs file named ClassNamePrefixion
 * plus the table name. For each table it reads the columns and foreign-key rows from DataMarket.
 * It then writes a header comment, a parameterless constructor, a constructor taking every column,
 * a field region and a property region. A column that matches a foreign-key row becomes a
 * reference typed as the parent table's class, not a scalar. Each row from GetAllTableFKOracle
 * whose ParentTableName is this table adds an IList field and property named after the child
 * table.
 */
namespace OrmCodeGenerator
{
    using System;
    using System.Data;
    using System.IO;
    using System.Text;


    public partial class GenerateNHibernate : GenerateBase
    {

        #region CSharp OracleRelation
        /// <summary>
        /// Takes no arguments. It works from TablesAL, OutPutFolderPath, AppCode, NameSpace,
        /// ClassNamePrefixion, MemberVariablePrefixion, LazyInitializing and UID, which must hold
        /// their values before the call.
        /// </summary>
        private void CSharp_OracleRelation()
        {

            // Progress starts at 15. The per-table messages pass 0 as their value, and the method
            // ends by reporting 60.
            updateUi("Persistent classes generating begin", 15);
            // Each table is written through its own writer and finished before the next table
            // starts. dt comes from the same DataMarket call the mapping generator uses, so the
            // class and the mapping list the same columns.
            for (int i = 0; i < TablesAL.Count; i++)
            {
                string tableName = TablesAL[i].ToString();
                DataTable dt = null;
                dt = DataMarket.GetColumnsForOrcaleTable(tableName);

                updateUi("Generating " + tableName + " Persistent classes begin", 0);
                StreamWriter sw = null;
                // AppCode puts the class file in App_Code, otherwise directly in OutPutFolderPath.
                // The false argument makes the writer overwrite an existing file instead of
                // appending to it.
                if (AppCode)
                {
                    sw = new StreamWriter(OutPutFolderPath + "\\App_Code\\" + ClassNamePrefixion + tableName + ".cs", false, Encoding.GetEncoding("utf-8"));
                }
                else
                {
                    sw = new StreamWriter(OutPutFolderPath + "\\" + ClassNamePrefixion + tableName + ".cs", false, Encoding.GetEncoding("utf-8"));
                }

                sw.WriteLine("using System;");
                sw.WriteLine("using System.Collections;");
                sw.WriteLine("");
                // The namespace block is opened only when NameSpace is not empty, and it is closed
                // under the same test at the end. The two tests must change together, or the
                // braces in the generated file will not match.
                if (NameSpace != "")
                {
                    sw.WriteLine("namespace " + NameSpace);
                    sw.WriteLine("{");
                }

                // The generated header repeats the same fields in Chinese and in English. The
                // creation and last-modified lines both use DateTime.Now formatted with the
                // current culture, so every regeneration changes them.
                sw.WriteLine("   /// <summary>");
                sw.WriteLine("   ///功能描述    :    ");
                sw.WriteLine("   ///开发者      :    ");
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
                // The class name is ClassNamePrefixion plus the table name, which the mapping
                // file's class attribute refers to. Column and table names are copied as they are
                // into identifiers throughout, so they have to be valid C# identifiers.
                sw.WriteLine("   public class " + ClassNamePrefixion + tableName);
                sw.WriteLine("   {");
                updateUi("Generating Structure function begin", 0);

                #region 构造函数
                // Region labels in the generated code are Chinese text. They only group code and
                // have no effect on compilation.
                sw.WriteLine("      #region 构造函数");
                // A parameterless constructor is always written because NHibernate creates
                // instances with it before filling in their properties.
                sw.WriteLine("      public " + ClassNamePrefixion + tableName + "()");
                sw.WriteLine("      {}");
                sw.WriteLine("");

                //生成与表字段相同(大小写不敏感)的外键集合
                DataTable fkTable = DataMarket.GetTableFKOracle(tableName);
                // flag marks the current column as a foreign-key column. It is reset for each
                // column in this pass and in the three later passes over dt.
                bool flag = false;
                StringBuilder sb = new StringBuilder();
                // The all-columns constructor signature is built in a StringBuilder, with one
                // parameter per column in dt's row order.
                sb.Append("      public " + ClassNamePrefixion + tableName + "(");
                // indexi counts the columns seen so far. When it reaches dt.Rows.Count, the column
                // is the last one and its parameter is appended without a trailing comma. For
                // columns ID NUMBER, NAME VARCHAR2 and DEPTNO referring to DEPT, with an empty
                // prefix, the result is (decimal ID,string NAME,DEPT DEPT).
                int indexi = 0;
                foreach (DataRow row in dt.Rows)
                {
                    indexi++;
                    flag = false;
                    foreach (DataRow fkRow in fkTable.Rows)
                    {
                        // A column counts as a foreign key when its name equals a fkTable
                        // ColumnName, ignoring case. The first match wins and ends the inner scan.
                        if (row["ColumnName"].ToString().ToLower() == fkRow["ColumnName"].ToString().ToLower())
                        {
                            flag = true;
                            // A foreign-key parameter takes the parent class as its type and the
                            // parent table name, not the column name, as its parameter name. The
                            // last-column test adds no comma here either.
                            if (indexi >= dt.Rows.Count) { sb.Append(ClassNamePrefixion + fkRow["ParentTableName"] + " " + fkRow["ParentTableName"]); break; } sb.Append(ClassNamePrefixion + fkRow["ParentTableName"] + " " + fkRow["ParentTableName"] + ","); break;
                        }
                    }
                    if (flag)
                        continue;
                    // Scalar parameters are chosen by the lowercased database type. The default
                    // branch types any unlisted name as object, so every column gets a parameter
                    // and the comma count stays correct.
                    switch (row["ColumnType"].ToString().ToLower())
                    {
                        // int, tinyint, integer and smallint all become int, and only bigint
                        // becomes long. Each case ends with break either way, so exactly one
                        // parameter is appended per column.
                        case "int":
                        case "tinyint":
                            if (indexi >= dt.Rows.Count) { sb.Append("int " + row["ColumnName"].ToString()); break; } sb.Append("int " + row["ColumnName"].ToString() + ","); break;

                        case "integer":
                            if (indexi >= dt.Rows.Count) { sb.Append("int " + row["ColumnName"].ToString()); break; } sb.Append("int " + row["ColumnName"].ToString() + ","); break;
                        case "bigint":
                            if (indexi >= dt.Rows.Count) { sb.Append("long " + row["ColumnName"].ToString()); break; } sb.Append("long " + row["ColumnName"].ToString() + ","); break;
                        case "smallint":
                            if (indexi >= dt.Rows.Count) { sb.Append("int " + row["ColumnName"].ToString()); break; } sb.Append("int " + row["ColumnName"].ToString() + ","); break;
                        case "smallmoney":
                            if (indexi >= dt.Rows.Count) { sb.Append("decimal " + row["ColumnName"].ToString()); break; } sb.Append("decimal " + row["ColumnName"].ToString() + ","); break;
                        case "money":
                            if (indexi >= dt.Rows.Count) { sb.Append("decimal " + row["ColumnName"].ToString()); break; } sb.Append("decimal " + row["ColumnName"].ToString() + ","); break;
                        case "numeric":
                            if (indexi >= dt.Rows.Count) { sb.Append("decimal " + row["ColumnName"].ToString()); break; } sb.Append("decimal " + row["ColumnName"].ToString() + ","); break;
                        // number, numeric, decimal, money and smallmoney become decimal, matching
                        // the Decimal type the mapping file gives them.
                        case "number":
                            if (indexi >= dt.Rows.Count) { sb.Append("decimal " + row["ColumnName"].ToString()); break; } sb.Append("decimal " + row["ColumnName"].ToString() + ","); break;
                        case "decimal":
                            if (indexi >= dt.Rows.Count) { sb.Append("decimal " + row["ColumnName"].ToString()); break; } sb.Append("decimal " + row["ColumnName"].ToString() + ","); break;
                        case "float":
                            if (indexi >= dt.Rows.Count) { sb.Append("double " + row["ColumnName"].ToString()); break; } sb.Append("double " + row["ColumnName"].ToString() + ","); break;
                        case "real":
                            if (indexi >= dt.Rows.Count) { sb.Append("Single " + row["ColumnName"].ToString()); break; } sb.Append("Single " + row["ColumnName"].ToString() + ","); break;
                        // smalldatetime, datetime, date and timestamp all become DateTime, as in
                        // the mapping file.
                        case "smalldatetime":
                            if (indexi >= dt.Rows.Count) { sb.Append("DateTime " + row["ColumnName"].ToString()); break; } sb.Append("DateTime " + row["ColumnName"].ToString() + ","); break;
                        case "datetime":
                            if (indexi >= dt.Rows.Count) { sb.Append("DateTime " + row["ColumnName"].ToString()); break; } sb.Append("DateTime " + row["ColumnName"].ToString() + ","); break;
                        case "date":
                            if (indexi >= dt.Rows.Count) { sb.Append("DateTime " + row["ColumnName"].ToString()); break; } sb.Append("DateTime " + row["ColumnName"].ToString() + ","); break;
                        case "timestamp":
                            if (indexi >= dt.Rows.Count) { sb.Append("DateTime " + row["ColumnName"].ToString()); break; } sb.Append("DateTime " + row["ColumnName"].ToString() + ","); break;
                        case "char":
                            if (indexi >= dt.Rows.Count) { sb.Append("string " + row["ColumnName"].ToString()); break; } sb.Append("string " + row["ColumnName"].ToString() + ","); break;
                        case "text":
                            if (indexi >= dt.Rows.Count) { sb.Append("string " + row["ColumnName"].ToString()); break; } sb.Append("string " + row["ColumnName"].ToString() + ","); break;
                        case "varchar":
                            if (indexi >= dt.Rows.Count) { sb.Append("string " + row["ColumnName"].ToString()); break; } sb.Append("string " + row["ColumnName"].ToString() + ","); break;
                        // Text types, including long, rowid, clob and nclob, become string,
                        // matching the String type in the mapping file.
                        case "varchar2":
                            if (indexi >= dt.Rows.Count) { sb.Append("string " + row["ColumnName"].ToString()); break; } sb.Append("string " + row["ColumnName"].ToString() + ","); break;
                        case "nchar":
                            if (indexi >= dt.Rows.Count) { sb.Append("string " + row["ColumnName"].ToString()); break; } sb.Append("string " + row["ColumnName"].ToString() + ","); break;
                        case "ntext":
                            if (indexi >= dt.Rows.Count) { sb.Append("string " + row["ColumnName"].ToString()); break; } sb.Append("string " + row["ColumnName"].ToString() + ","); break;
                        case "rowid":
                            if (indexi >= dt.Rows.Count) { sb.Append("string " + row["ColumnName"].ToString()); break; } sb.Append("string " + row["ColumnName"].ToString() + ","); break;
                        case "nvarchar":
                            if (indexi >= dt.Rows.Count) { sb.Append("string " + row["ColumnName"].ToString()); break; } sb.Append("string " + row["ColumnName"].ToString() + ","); break;
                        case "nvarchar2":
                            if (indexi >= dt.Rows.Count) { sb.Append("string " + row["ColumnName"].ToString()); break; } sb.Append("string " + row["ColumnName"].ToString() + ","); break;
                        // binary, blob, raw, bfile, urowid, varbinary and image become byte[],
                        // matching Byte[] in the mapping file.
                        case "binary":
                            if (indexi >= dt.Rows.Count) { sb.Append("byte[] " + row["ColumnName"].ToString()); break; } sb.Append("byte[] " + row["ColumnName"].ToString() + ","); break;
                        case "long":
                            if (indexi >= dt.Rows.Count) { sb.Append("string " + row["ColumnName"].ToString()); break; } sb.Append("string " + row["ColumnName"].ToString() + ","); break;
                        case "blob":
                        case "raw":
                            if (indexi >= dt.Rows.Count) { sb.Append("byte[] " + row["ColumnName"].ToString()); break; } sb.Append("byte[] " + row["ColumnName"].ToString() + ","); break;
                        case "clob":
                            if (indexi >= dt.Rows.Count) { sb.Append("string " + row["ColumnName"].ToString()); break; } sb.Append("string " + row["ColumnName"].ToString() + ","); break;
                        case "nclob":
                            if (indexi >= dt.Rows.Count) { sb.Append("string " + row["ColumnName"].ToString()); break; } sb.Append("string " + row["ColumnName"].ToString() + ","); break;
                        case "bfile":
                            if (indexi >= dt.Rows.Count) { sb.Append("byte[] " + row["ColumnName"].ToString()); break; } sb.Append("byte[] " + row["ColumnName"].ToString() + ","); break;
                        case "urowid":
                            if (indexi >= dt.Rows.Count) { sb.Append("byte[] " + row["ColumnName"].ToString()); break; } sb.Append("byte[] " + row["ColumnName"].ToString() + ","); break;
                        case "varbinary":
                            if (indexi >= dt.Rows.Count) { sb.Append("byte[] " + row["ColumnName"].ToString()); break; } sb.Append("byte[] " + row["ColumnName"].ToString() + ","); break;
                        case "image":
                            if (indexi >= dt.Rows.Count) { sb.Append("byte[] " + row["ColumnName"].ToString()); break; } sb.Append("byte[] " + row["ColumnName"].ToString() + ","); break;
                        case "bit":
                            if (indexi >= dt.Rows.Count) { sb.Append("bool " + row["ColumnName"].ToString()); break; } sb.Append("bool " + row["ColumnName"].ToString() + ","); break;
                        // variant becomes object here. sql_variant has no case in this switch, so
                        // it reaches the default branch and also becomes object.
                        case "variant":
                            if (indexi >= dt.Rows.Count) { sb.Append("object " + row["ColumnName"].ToString()); break; } sb.Append("object " + row["ColumnName"].ToString() + ","); break;
                        case "uniqueidentifier":
                            if (indexi >= dt.Rows.Count) { sb.Append("Guid " + row["ColumnName"].ToString()); break; } sb.Append("Guid " + row["ColumnName"].ToString() + ","); break;
                        default:
                            if (indexi >= dt.Rows.Count) { sb.Append("object " + row["ColumnName"].ToString()); break; } sb.Append("object " + row["ColumnName"].ToString() + ","); break;
                    }
                }
                // The parameter list is closed and written as a single line. sb is not used after
                // this point.
                sb.Append(")");
                sw.WriteLine(sb.ToString());
                sb = null;
                sw.WriteLine("      {");
                // The constructor body repeats the same foreign-key test as the signature. Each
                // assignment therefore targets the field declared later and reads the parameter of
                // the same name. For DEPTNO referring to DEPT with MemberVariablePrefixion _, this
                // writes this._DEPT=DEPT;.
                foreach (DataRow row in dt.Rows)
                {
                    flag = false;
                    foreach (DataRow fkRow in fkTable.Rows)
                    {
                        if (row["ColumnName"].ToString().ToLower() == fkRow["ColumnName"].ToString().ToLower())
                        {
                            flag = true;
                            sw.WriteLine("         this." + MemberVariablePrefixion + fkRow["ParentTableName"] + "=" + fkRow["ParentTableName"] + ";"); break;
                        }
                    }
                    // Scalar columns assign the parameter named after the column to the field of
                    // the prefixed column name, whatever their type.
                    if (!flag)
                        sw.WriteLine("         this." + MemberVariablePrefixion + row["ColumnName"].ToString() + "=" + row["ColumnName"].ToString() + ";");
                }
                sw.WriteLine("      }");
                sw.WriteLine("      #endregion");
                sw.WriteLine("");
                #endregion

                updateUi("Generating Structure function finished", 0);

                updateUi("Generating class member begin", 0);
                // The member region starts with collection fields and then lists one field per
                // column, in dt order.
                sw.WriteLine("      #region 成员");

                //生成集合属性
                foreach (DataRow item in DataMarket.GetAllTableFKOracle(UID.ToUpper()).Rows)
                {
                    // Each row whose ParentTableName equals this table, ignoring case, adds a
                    // protected IList field named MemberVariablePrefixion plus the child
                    // TableName. The same query and filter are repeated in the property region, so
                    // every such field gets a matching property.
                    if (tableName.ToLower() == item["ParentTableName"].ToString().ToLower())
                    {
                        sw.WriteLine("      protected IList " + MemberVariablePrefixion + item["TableName"].ToString() + ";");
                    }
                }

                // Foreign-key columns become protected fields typed as the parent class and named
                // MemberVariablePrefixion plus the parent table name. Every other column becomes a
                // private field of its mapped scalar type.
                foreach (DataRow row in dt.Rows)
                {
                    flag = false;
                    foreach (DataRow fkRow in fkTable.Rows)
                    {
                        if (row["ColumnName"].ToString().ToLower() == fkRow["ColumnName"].ToString().ToLower())
                        {
                            flag = true;
                            sw.WriteLine("      protected " + ClassNamePrefixion + fkRow["ParentTableName"] + " " + MemberVariablePrefixion + fkRow["ParentTableName"] + ";"); break;
                        }
                    }
                    if (!flag)
                    {
                        // This type table must stay in line with the one used for the constructor
                        // signature, because the constructor assigns each parameter to the field
                        // of the same name.
                        switch (row["ColumnType"].ToString().ToLower())
                        {
                            case "int":
                            case "tinyint":
                                sw.WriteLine("      private int " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "integer":
                                sw.WriteLine("      private int " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "bigint":
                                sw.WriteLine("      private long " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "smallint":
                                sw.WriteLine("      private int " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "smallmoney":
                                sw.WriteLine("      private decimal " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "money":
                                sw.WriteLine("      private decimal " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "numeric":
                                sw.WriteLine("      private decimal " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "number":
                                sw.WriteLine("      private decimal " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "decimal":
                                sw.WriteLine("      private decimal " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "float":
                                sw.WriteLine("      private double " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "real":
                                sw.WriteLine("      private Single " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "smalldatetime":
                                sw.WriteLine("      private DateTime " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "datetime":
                                sw.WriteLine("      private DateTime " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "date":
                                sw.WriteLine("      private DateTime " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "timestamp":
                                sw.WriteLine("      private DateTime " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "char":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "text":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "varchar2":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "nvarchar2":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "varchar":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "nchar":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "ntext":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "nvarchar":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "binary":
                                sw.WriteLine("      private byte[] " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "varbinary":
                                sw.WriteLine("      private byte[] " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "image":
                                sw.WriteLine("      private byte[] " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "long":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "rowid":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "blob":
                            case "raw":
                                sw.WriteLine("      private byte[] " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "clob":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "nclob":
                                sw.WriteLine("      private string " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "bfile":
                                sw.WriteLine("      private byte[] " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "urowid":
                                sw.WriteLine("      private byte[] " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "bit":
                                sw.WriteLine("      private bool " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "variant":
                                sw.WriteLine("      private object " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            case "uniqueidentifier":
                                sw.WriteLine("      private Guid " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                            // Unlisted types fall back to object, so every column that is not a
                            // foreign key still gets a field.
                            default:
                                sw.WriteLine("      private object " + MemberVariablePrefixion + row["ColumnName"].ToString() + ";"); break;
                        }
                    }
                }
                sw.WriteLine("      #endregion");
                sw.WriteLine("");
                sw.WriteLine("");
                updateUi("Generating class member finished", 0);
                #region 生成属性
                sw.WriteLine("      #region 属性");
                updateUi("Generating class attribute begin", 0);
                // When LazyInitializing is set, virtual is inserted into each column property
                // declaration. NHibernate lazy proxies override properties, and the mapping
                // generator sets default-lazy from the same flag.
                string isLazyProperty = string.Empty;
                if (LazyInitializing)
                {
                    isLazyProperty = " virtual ";
                }
                else
                {
                    isLazyProperty = " ";
                }
                // Properties follow the same column order and the same foreign-key test as the
                // fields. A foreign-key property is named after the parent table and reads and
                // writes the reference field.
                foreach (DataRow row in dt.Rows)
                {
                    flag = false;
                    foreach (DataRow fkRow in fkTable.Rows)
                    {
                        if (row["ColumnName"].ToString().ToLower() == fkRow["ColumnName"].ToString().ToLower())
                        {
                            flag = true;
                            sw.WriteLine("      public " + isLazyProperty + ClassNamePrefixion + fkRow["ParentTableName"] + " " + fkRow["ParentTableName"]);
                            sw.WriteLine("      {");
                            sw.WriteLine("         get {  return " + MemberVariablePrefixion + fkRow["ParentTableName"].ToString() + "; }");
                            sw.WriteLine("         set {  " + MemberVariablePrefixion + fkRow["ParentTableName"].ToString() + " = value; }");
                            sw.WriteLine("      }");
                            sw.WriteLine("");
                            break;
                        }
                    }
                    if (!flag)
                    {
                        // Each case writes only the property header. The shared block below adds
                        // the getter and setter for every column that is not a foreign key, so a
                        // new case needs only its header line.
                        switch (row["ColumnType"].ToString().ToLower())
                        {
                            case "int":
                            case "tinyint":
                                sw.WriteLine("      public " + isLazyProperty + "int " + row["ColumnName"].ToString()); break;
                            case "integer":
                                sw.WriteLine("      public " + isLazyProperty + "int " + row["ColumnName"].ToString()); break;
                            case "bigint":
                                sw.WriteLine("      public " + isLazyProperty + "long " + row["ColumnName"].ToString()); break;
                            case "smallint":
                                sw.WriteLine("      public " + isLazyProperty + "int " + row["ColumnName"].ToString()); break;
                            case "smallmoney":
                                sw.WriteLine("      public " + isLazyProperty + "decimal " + row["ColumnName"].ToString()); break;
                            case "money":
                                sw.WriteLine("      public " + isLazyProperty + "decimal " + row["ColumnName"].ToString()); break;
                            case "numeric":
                                sw.WriteLine("      public " + isLazyProperty + "decimal " + row["ColumnName"].ToString()); break;
                            case "number":
                                sw.WriteLine("      public " + isLazyProperty + "decimal " + row["ColumnName"].ToString()); break;
                            case "decimal":
                                sw.WriteLine("      public " + isLazyProperty + "decimal " + row["ColumnName"].ToString()); break;
                            case "float":
                                sw.WriteLine("      public " + isLazyProperty + "double " + row["ColumnName"].ToString()); break;
                            case "real":
                                sw.WriteLine("      public " + isLazyProperty + " Single " + row["ColumnName"].ToString()); break;
                            case "smalldatetime":
                                sw.WriteLine("      public " + isLazyProperty + "DateTime " + row["ColumnName"].ToString()); break;
                            case "datetime":
                                sw.WriteLine("      public " + isLazyProperty + "DateTime " + row["ColumnName"].ToString()); break;
                            case "date":
                                sw.WriteLine("      public " + isLazyProperty + "DateTime " + row["ColumnName"].ToString()); break;
                            case "timestamp":
                                sw.WriteLine("      public " + isLazyProperty + "DateTime " + row["ColumnName"].ToString()); break;
                            case "char":
                                sw.WriteLine("      public " + isLazyProperty + "string " + row["ColumnName"].ToString()); break;
                            case "text":
                                sw.WriteLine("      public " + isLazyProperty + "string " + row["ColumnName"].ToString()); break;
                            case "varchar":
                                sw.WriteLine("      public " + isLazyProperty + "string " + row["ColumnName"].ToString()); break;
                            case "nchar":
                                sw.WriteLine("      public " + isLazyProperty + "string " + row["ColumnName"].ToString()); break;
                            case "ntext":
                                sw.WriteLine("      public " + isLazyProperty + "string " + row["ColumnName"].ToString()); break;
                            case "varchar2":
                                sw.WriteLine("      public " + isLazyProperty + "string " + row["ColumnName"].ToString()); break;
                            case "nvarchar2":
                                sw.WriteLine("      public " + isLazyProperty + "string " + row["ColumnName"].ToString()); break;
                            case "rowid":
                            case "nvarchar":
                                sw.WriteLine("      public " + isLazyProperty + "string " + row["ColumnName"].ToString()); break;
                            case "binary":
                                sw.WriteLine("      public " + isLazyProperty + "byte[] " + row["ColumnName"].ToString()); break;
                            case "varbinary":
                                sw.WriteLine("      public " + isLazyProperty + "byte[] " + row["ColumnName"].ToString()); break;
                            case "image":
                                sw.WriteLine("      public " + isLazyProperty + "byte[] " + row["ColumnName"].ToString()); break;
                            case "long":
                                sw.WriteLine("      public " + isLazyProperty + "string " + row["ColumnName"].ToString()); break;
                            case "blob":
                            case "raw":
                                sw.WriteLine("      public " + isLazyProperty + "byte[] " + row["ColumnName"].ToString()); break;
                            case "clob":
                                sw.WriteLine("      public " + isLazyProperty + "string " + row["ColumnName"].ToString()); break;
                            case "nclob":
                                sw.WriteLine("      public " + isLazyProperty + "string " + row["ColumnName"].ToString()); break;
                            case "bfile":
                                sw.WriteLine("      public " + isLazyProperty + "byte[] " + row["ColumnName"].ToString()); break;
                            case "urowid":
                                sw.WriteLine("      public " + isLazyProperty + "byte[] " + row["ColumnName"].ToString()); break;
                            case "bit":
                                sw.WriteLine("      public " + isLazyProperty + "bool " + row["ColumnName"].ToString()); break;
                            case "variant":
                                sw.WriteLine("      public " + isLazyProperty + "object " + row["ColumnName"].ToString()); break;
                            case "uniqueidentifier":
                                sw.WriteLine("      public " + isLazyProperty + " Guid " + row["ColumnName"].ToString()); break;
                            // Unlisted types are typed object here as well, which matches the
                            // object field declared for them.
                            default:
                                sw.WriteLine("      public " + isLazyProperty + "object " + row["ColumnName"].ToString()); break;
                        }
                        // The getter and setter read and write the field directly, with no
                        // conversion or checks.
                        sw.WriteLine("      {");
                        sw.WriteLine("         get {  return " + MemberVariablePrefixion + row["ColumnName"].ToString() + "; }");
                        sw.WriteLine("         set {  " + MemberVariablePrefixion + row["ColumnName"].ToString() + " = value; }");
                        sw.WriteLine("      }");
                        sw.WriteLine("");
                    }
                }
                // Collection properties come last, one for each row that passed the same
                // ParentTableName filter as the collection fields. Each reads and writes its IList
                // field.
                foreach (DataRow item in DataMarket.GetAllTableFKOracle(UID.ToUpper()).Rows)
                {
                    if (tableName.ToLower() == item["ParentTableName"].ToString().ToLower())
                    {
                        sw.WriteLine("      public IList " + item["TableName"].ToString());
                        sw.WriteLine("      {");
                        sw.WriteLine("         get {  return " + MemberVariablePrefixion + item["TableName"].ToString() + "; }");
                        sw.WriteLine("         set {  " + MemberVariablePrefixion + item["TableName"].ToString() + " = value; }");
                        sw.WriteLine("      }");
                        sw.WriteLine("");
                    }
                }
                sw.WriteLine("      #endregion");
                #endregion
                sw.WriteLine("");
                sw.WriteLine("   }");
                // Closes the namespace opened at the top under the same condition. The class brace
                // is written just before this.
                if (NameSpace != "")
                    sw.WriteLine("}");
                updateUi("Generating class attribute finished", 0); 

                updateUi("Generating " + tableName + " Persistent classes finished", 0);
                // The writer is flushed and released for each table, so the file is complete on
                // disk before the next table's writer opens.
                sw.Flush();
                sw.Close();
                sw.Dispose();
            }
            // Reported once, after every table's class file has been written.
            updateUi("Persistent classes generating finished", 60);
        }
        #endregion
    }
}
