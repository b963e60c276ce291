/*
 * Writes one C# entity class file for each table in TablesAL. For each table it reads the column
 * list from DataMarket and maps each column's type name to a CLR type. Each file gets usings, an
 * optional namespace, a header doc comment, and then three sections built from the same schema
 * DataTable in the same row order: a constructor that takes every column, private backing fields,
 * and public get/set properties that are marked virtual when LazyInitializing is set. The three
 * type switches carry the same name-to-type mapping, so a column's parameter, field and property
 * share one type. Progress text goes out through updateUi at each stage, and each file is flushed
 * and closed before the next table starts.
 */
using System;
using System.Text;
using System.Data;
using System.IO;

namespace OrmCodeGenerator
{
    public partial class GenerateNHibernate : GenerateBase
    {
        /// <summary>
        /// Generates the persistent class files for every entry in TablesAL. It takes no arguments
        /// and depends on instance state that must be set before the call: TablesAL,
        /// OutPutFolderPath, AppCode, ClassNamePrefixion, MemberVariablePrefixion, NameSpace and
        /// LazyInitializing. Tables are handled one at a time, each with its own writer. If a table
        /// throws partway through, the files for earlier tables are already complete on disk and
        /// later tables are not reached.
        /// </summary>
        private void CSharp_Oracle()
        {
            // Start-of-stage message. The numeric second argument is passed to updateUi unchanged;
            // the per-step messages inside the loop pass 0.
            updateUi("Persistent classes generating", 15);
            // One iteration per table. An empty TablesAL writes no files and goes straight to the
            // final status call after the loop.
            for (int i = 0; i < TablesAL.Count; i++)
            {

                // The table name is used three ways: in the file name, as the class name after
                // ClassNamePrefixion, and as the key for the column lookup. For example, with
                // prefix "T_" and table EMP, the class is T_EMP, written to T_EMP.cs.
                string TbName = TablesAL[i].ToString();
                // Declared without an initializer because both branches below assign it, and the
                // rest of the loop body writes through it.
                StreamWriter sw;
                // AppCode picks the target folder: the App_Code subfolder of OutPutFolderPath, or
                // OutPutFolderPath itself. The path is joined with a literal backslash. The
                // subfolder is not created here, so it must already exist or the StreamWriter
                // constructor throws before anything is written for this table.
                if (AppCode)
                {
                    // The false argument turns off appending, so an existing file of the same name
                    // is replaced rather than extended. Running the generator twice gives the same
                    // file, not a doubled one.
                    sw = new StreamWriter(OutPutFolderPath + "\\App_Code\\" + ClassNamePrefixion + TbName + ".cs", false, Encoding.GetEncoding("utf-8"));
                }
                else
                {
                    sw = new
                        StreamWriter(OutPutFolderPath + "\\" + ClassNamePrefixion + TbName + ".cs", false, Encoding.GetEncoding("utf-8"));
                }
                // Only System and System.Collections are imported. Every type the switches can
                // emit (int, long, decimal, double, Single, DateTime, string, byte[], bool,
                // object, Guid) is either built in or in System.
                sw.WriteLine("using System;");
                sw.WriteLine("using System.Collections;");
                sw.WriteLine("");
                // An empty NameSpace leaves the generated class in the global namespace with no
                // wrapping braces. The brace opened here is closed near the end of the loop only
                // under the same test, so the two checks must stay identical or the output will
                // not compile.
                if (NameSpace != "")
                {
                    sw.WriteLine("namespace " + NameSpace);
                    sw.WriteLine("{");
                }


                // Header doc comment made of labelled placeholder lines in two languages, indented
                // to sit inside the namespace block.
                sw.WriteLine("   /// <summary>");

                sw.WriteLine("   ///功能描述    :    ");
                sw.WriteLine("   ///开发者      :    ");
                // Each date line calls DateTime.Now.ToString() separately. The stamp is the
                // generation time, formatted with the current culture, and the separate calls can
                // differ by a moment.
                sw.WriteLine("   ///建立时间    :    " + DateTime.Now.ToString());
                sw.WriteLine("   ///修订描述    :    ");
                sw.WriteLine("   ///进度描述    :    ");
                // The version number is a fixed text and does not change between runs.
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

                // The class name must match the constructor names written below, which is why
                // every one of them is built from ClassNamePrefixion + TbName.
                sw.WriteLine("   public class " + ClassNamePrefixion + TbName);
                sw.WriteLine("   {");

                // The status messages inside the loop pass 0 as the second argument and serve only
                // as text for the UI.
                updateUi("Generating Structure function begin", 0);
                #region Write the Structure Function
                // The parameterless constructor is written first, then the all-columns
                // constructor. NHibernate creates entity instances through a parameterless
                // constructor, so that one has to stay.
                sw.WriteLine("      #region 构造函数");
                sw.WriteLine("      public " + ClassNamePrefixion + TbName + "()");
                sw.WriteLine("      {}");
                sw.WriteLine("");

                // SBT collects the whole all-columns constructor signature so that it can be
                // written as a single line once the last column is known.
                StringBuilder SBT = new StringBuilder();
                // The schema table is fetched once per table and reused by all three sections
                // below. Each row is read through its ColumnName and ColumnType fields, and the
                // row order sets the order of the constructor parameters, the fields and the
                // properties alike.
                DataTable SchemaDataTable = DataMarket.GetColumnsForOrcaleTable(TbName);
                SBT.Append("      public " + ClassNamePrefixion + TbName + "(");
                // j counts the rows seen so far, so the loop can tell the last column, which takes
                // no trailing comma, from the rest.
                int j = 0;
                foreach (System.Data.DataRow SchemaRow in SchemaDataTable.Rows)
                {
                    // j is incremented before the comparison, so it runs from 1 to Rows.Count and
                    // only the last row fails j < Rows.Count. For example, with columns ID
                    // (INTEGER), NAME (VARCHAR2) and PRICE (NUMBER), the signature becomes "(int
                    // ID,string NAME,decimal PRICE)", with no space after the commas.
                    j++;
                    // The type name is lower-cased so that upper-case names such as VARCHAR2 or
                    // NUMBER match these lower-case labels. The list mixes Oracle names (varchar2,
                    // number, clob, blob, rowid) with others such as money, bit and
                    // uniqueidentifier. Any name that is not listed falls through to the default.
                    switch (SchemaRow["ColumnType"].ToString().ToLower())
                    {
                        // The cases differ only in the CLR type they write, and each repeats the
                        // comma test. To add a type, add it here and to the field and property
                        // switches with the same CLR type. Otherwise the generated constructor
                        // would assign a parameter to a field of another type.
                        case "int":
                        case "tinyint":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("int " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("int " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "integer":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("int " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("int " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "bigint":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("long " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("long " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "smallint":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("int " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("int " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "smallmoney":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("decimal " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("decimal " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "money":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("decimal " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("decimal " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "numeric":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("decimal " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("decimal " + SchemaRow["ColumnName"].ToString());
                            break;
                        // number becomes decimal whatever its precision or scale, because only the
                        // type name is read. A NUMBER(10,0) key column also comes out as decimal,
                        // not int.
                        case "number":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("decimal " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("decimal " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "decimal":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("decimal " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("decimal " + SchemaRow["ColumnName"].ToString());
                            break;
                        // float becomes double, while real below becomes Single, which is the C#
                        // float.
                        case "float":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("double " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("double " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "real":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("Single " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("Single " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "smalldatetime":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("DateTime " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("DateTime " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "datetime":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("DateTime " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("DateTime " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "date":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("DateTime " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("DateTime " + SchemaRow["ColumnName"].ToString());
                            break;
                        // timestamp maps to DateTime, the same as date, datetime and
                        // smalldatetime.
                        case "timestamp":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("DateTime " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("DateTime " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "char":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "text":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "varchar":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "varchar2":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "nchar":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "ntext":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString());
                            break;
                        // rowid becomes string, while urowid further down becomes byte[]. The
                        // field and property switches keep the same split.
                        case "rowid":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "nvarchar":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "nvarchar2":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "binary":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("byte[] " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("byte[] " + SchemaRow["ColumnName"].ToString());
                            break;
                        // Here "long" is a column type name, not the C# keyword. It maps to
                        // string, while bigint is the column type that maps to C# long.
                        case "long":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "blob":
                        case "raw":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("byte[] " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("byte[] " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "clob":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "nclob":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("string " + SchemaRow["ColumnName"].ToString());
                            break;
                        // bfile is treated like blob and raw and becomes byte[].
                        case "bfile":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("byte[] " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("byte[] " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "urowid":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("byte[] " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("byte[] " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "varbinary":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("byte[] " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("byte[] " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "image":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("byte[] " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("byte[] " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "bit":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("bool " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("bool " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "variant":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("object " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("object " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "uniqueidentifier":
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("Guid " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("Guid " + SchemaRow["ColumnName"].ToString());
                            break;
                        // Any unlisted type name produces an object parameter, so generation never
                        // stops on an unrecognised type. The field and property defaults match it.
                        default:
                            if (j < SchemaDataTable.Rows.Count)
                                SBT.Append("object " + SchemaRow["ColumnName"].ToString() + ",");
                            else
                                SBT.Append("object " + SchemaRow["ColumnName"].ToString());
                            break;
                    }
                }
                // The closing parenthesis is added after the loop. With no column rows, the loop
                // adds nothing and the signature is the class name followed by "()".
                SBT.Append(")");
                // The signature goes out as one line, however many columns the table has.
                sw.WriteLine(SBT.ToString());
                SBT = null;
                sw.WriteLine("      {");
                // The constructor body assigns each parameter to its prefixed field, in column
                // order. MemberVariablePrefixion is what keeps the field apart from the parameter,
                // which uses the bare column name. For example, with prefix "_" and column ID, the
                // line is "this._ID=ID;".
                foreach (System.Data.DataRow SchemaRow in SchemaDataTable.Rows)
                {
                    sw.WriteLine("         this." + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + "=" + SchemaRow["ColumnName"].ToString() + ";");
                }
                sw.WriteLine("      }");
                sw.WriteLine("      #endregion");
                sw.WriteLine("");
                #endregion
                updateUi("Generating Structure function finished", 0);
                updateUi("Writing fields for Class " + TbName, 0);
                #region Write Member Variable
                // Backing fields, one per column, each named MemberVariablePrefixion plus the
                // column name. Their types come from the same mapping as the constructor
                // parameters, so the assignments above type-check.
                sw.WriteLine("      #region 成员");

                foreach (System.Data.DataRow SchemaRow in SchemaDataTable.Rows)
                {
                    // The same lower-cased type switch as in the constructor. The cases appear in
                    // a different order here, but each name maps to the same CLR type, and the
                    // default again yields object.
                    switch (SchemaRow["ColumnType"].ToString().ToLower())
                    {
                        case "int":
                        case "tinyint":
                            sw.WriteLine("      private int " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "integer":
                            sw.WriteLine("      private int " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "bigint":
                            sw.WriteLine("      private long " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "smallint":
                            sw.WriteLine("      private int " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "smallmoney":
                            sw.WriteLine("      private decimal " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "money":
                            sw.WriteLine("      private decimal " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "numeric":
                            sw.WriteLine("      private decimal " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "number":
                            sw.WriteLine("      private decimal " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "decimal":
                            sw.WriteLine("      private decimal " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "float":
                            sw.WriteLine("      private double " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "real":
                            sw.WriteLine("      private Single " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "smalldatetime":
                            sw.WriteLine("      private DateTime " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "datetime":
                            sw.WriteLine("      private DateTime " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "date":
                            sw.WriteLine("      private DateTime " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "timestamp":
                            sw.WriteLine("      private DateTime " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "char":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "text":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "varchar2":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "nvarchar2":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "varchar":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "nchar":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "ntext":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "nvarchar":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "binary":
                            sw.WriteLine("      private byte[] " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "varbinary":
                            sw.WriteLine("      private byte[] " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "image":
                            sw.WriteLine("      private byte[] " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;

                        // long maps to string here too, matching the constructor parameter and the
                        // property.
                        case "long":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "rowid":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "blob":
                        case "raw":
                            sw.WriteLine("      private byte[] " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "clob":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "nclob":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "bfile":
                            sw.WriteLine("      private byte[] " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        // urowid stays byte[] here, matching the parameter type, while rowid above
                        // is string.
                        case "urowid":
                            sw.WriteLine("      private byte[] " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "bit":
                            sw.WriteLine("      private bool " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "variant":
                            sw.WriteLine("      private object " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        case "uniqueidentifier":
                            sw.WriteLine("      private Guid " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                        default:
                            sw.WriteLine("      private object " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + ";");
                            break;
                    }
                }
                updateUi("Fields applied for Class " + TbName, 0);
                sw.WriteLine("      #endregion");
                #endregion
                sw.WriteLine("");
                sw.WriteLine("");

                #region Write Property
                updateUi("Writing properties for Class " + TbName, 0);
                // Virtual holds the text placed between "public" and the property type on each
                // declaration line.
                string Virtual = String.Empty;
                sw.WriteLine("      #region 属性");
                // With LazyInitializing set, every property is declared virtual, which
                // NHibernate's lazy-loading proxies need so they can override the accessors.
                // Otherwise a single space is inserted. Either way the generated line carries
                // extra whitespace, as in "public  virtual int ID", which the C# compiler ignores.
                if (LazyInitializing)
                {
                    Virtual = " virtual ";
                }
                else
                {
                    Virtual = " ";
                }
                // Properties use the bare column name as their name. Only MemberVariablePrefixion
                // separates each property from the field it wraps.
                foreach (System.Data.DataRow SchemaRow in SchemaDataTable.Rows)
                {
                    // This switch writes only the declaration line. The accessor body after the
                    // switch is the same for every type.
                    switch (SchemaRow["ColumnType"].ToString().ToLower())
                    {
                        case "int":
                        case "tinyint":
                            sw.WriteLine("      public " + Virtual + "int " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "integer":
                            sw.WriteLine("      public " + Virtual + "int " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "bigint":
                            sw.WriteLine("      public " + Virtual + "long " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "smallint":
                            sw.WriteLine("      public " + Virtual + "int " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "smallmoney":
                            sw.WriteLine("      public " + Virtual + "decimal " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "money":
                            sw.WriteLine("      public " + Virtual + "decimal " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "numeric":
                            sw.WriteLine("      public " + Virtual + "decimal " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "number":
                            sw.WriteLine("      public " + Virtual + "decimal " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "decimal":
                            sw.WriteLine("      public " + Virtual + "decimal " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "float":
                            sw.WriteLine("      public " + Virtual + "double " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "real":
                            // The leading space in " Single", and in " Guid" further down, adds
                            // only whitespace to the output.
                            sw.WriteLine("      public " + Virtual + " Single " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "smalldatetime":
                            sw.WriteLine("      public " + Virtual + "DateTime " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "datetime":
                            sw.WriteLine("      public " + Virtual + "DateTime " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "date":
                            sw.WriteLine("      public " + Virtual + "DateTime " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "timestamp":
                            sw.WriteLine("      public " + Virtual + "DateTime " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "char":
                            sw.WriteLine("      public " + Virtual + "string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "text":
                            sw.WriteLine("      public " + Virtual + "string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "varchar":
                            sw.WriteLine("      public " + Virtual + "string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "nchar":
                            sw.WriteLine("      public " + Virtual + "string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "ntext":
                            sw.WriteLine("      public " + Virtual + "string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "varchar2":
                            sw.WriteLine("      public " + Virtual + "string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "nvarchar2":
                            sw.WriteLine("      public " + Virtual + "string " + SchemaRow["ColumnName"].ToString());
                            break;

                        // rowid and nvarchar share one case here but still map to string, as in
                        // the other two switches.
                        case "rowid":
                        case "nvarchar":
                            sw.WriteLine("      public " + Virtual + "string " + SchemaRow["ColumnName"].ToString());
                            break;
                        // binary, varbinary, image, blob, raw, bfile and urowid all become byte[]
                        // here, the same set as in the other two switches.
                        case "binary":
                            sw.WriteLine("      public " + Virtual + "byte[] " + SchemaRow["ColumnName"].ToString());
                            break;

                        case "varbinary":
                            sw.WriteLine("      public " + Virtual + "byte[] " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "image":
                            sw.WriteLine("      public " + Virtual + "byte[] " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "long":
                            sw.WriteLine("      public " + Virtual + "string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "blob":
                        case "raw":
                            sw.WriteLine("      public " + Virtual + "byte[] " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "clob":
                            sw.WriteLine("      public " + Virtual + "string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "nclob":
                            sw.WriteLine("      public " + Virtual + "string " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "bfile":
                            sw.WriteLine("      public " + Virtual + "byte[] " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "urowid":
                            sw.WriteLine("      public " + Virtual + "byte[] " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "bit":
                            sw.WriteLine("      public " + Virtual + "bool " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "variant":
                            sw.WriteLine("      public " + Virtual + "object " + SchemaRow["ColumnName"].ToString());
                            break;
                        case "uniqueidentifier":
                            sw.WriteLine("      public " + Virtual + " Guid " + SchemaRow["ColumnName"].ToString());
                            break;
                        // Unlisted types become object properties, matching the object field and
                        // parameter written for the same column.
                        default:
                            sw.WriteLine("      public " + Virtual + "object " + SchemaRow["ColumnName"].ToString());
                            break;
                    }
                    // Shared accessor body: get returns the prefixed field and set assigns it. The
                    // property stores nothing of its own, so the constructor's field assignments
                    // are what the getters return.
                    sw.WriteLine("      {");
                    sw.WriteLine("         get {  return " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + "; }");
                    sw.WriteLine("         set {  " + MemberVariablePrefixion + SchemaRow["ColumnName"].ToString() + " = value; }");
                    sw.WriteLine("      }");
                    sw.WriteLine("");
                }
                updateUi("Properties applied for Class " + TbName, 0);
                sw.WriteLine("      #endregion");
                #endregion
                sw.WriteLine("");

                // Closes the class. The namespace brace follows only when one was opened at the
                // top, under the same NameSpace test.
                sw.WriteLine("   }");
                if (NameSpace != "") sw.WriteLine("}");

                // Flushing and closing here completes the file on disk before the next table gets
                // its own writer. No writer is shared between tables.
                sw.Flush();
                sw.Close();
                sw.Dispose();
                // Per-table completion message, sent after the writer is closed, so the file is
                // complete when it is reported.
                updateUi("Class file " + TbName + " generated", 0);
            }
            // Final status after the loop. It is also sent when TablesAL is empty and no file was
            // written.
            updateUi("Persistent classes generated", 60);
        }
    }
}
