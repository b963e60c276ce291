/*
 * Writes, for a Microsoft Access database, one C# persistent class and one NHibernate hbm.xml
 * mapping for each table name in TablesAL, reading column metadata from DataMarket.GetColumnsInfo.
 * CSharp_AccessSql writes one UTF-8 class file per table with usings, an optional namespace
 * wrapper, a header comment, one private field and one get/set property per column.
 * XmlGenterforAccess writes, into the HBMXML folder, a class element, then an id or composite-id
 * chosen by how many columns have IsKey set, then one property element per non-key column. Both
 * methods pick a column's type from the last dot-separated segment of its DataType value, so
 * "System.Int32" gives "int32". Progress goes to updateUi: 15 and 60 around the class loop, 70 and
 * 100 around the mapping loop, and 0 for the messages in between.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Text;
using System.IO;

namespace OrmCodeGenerator
{
    public partial class GenerateNHibernate : GenerateBase
    {
        #region Microsoft Access
        /// <summary>
        /// NHibernate C# class generation for Microsoft Access
        /// </summary>
        private void CSharp_AccessSql()
        {
            // The 15 here and the 60 after the loop are the only non-zero progress values this
            // method posts.
            this.updateUi("Persistent classes generating", 15);
            for (int tableindex = 0; tableindex < TablesAL.Count; tableindex++)
            {
                // The class name and the file name are both ClassNamePrefixion plus the table
                // name, so prefix "Tb" and table "Orders" give class TbOrders in TbOrders.cs.
                string tablename = TablesAL[tableindex].ToString();
                StreamWriter sw;
                // AppCode places the file under an App_Code subfolder, and the false argument
                // overwrites any existing file of the same name instead of appending to it.
                if (this.AppCode)
                    sw = new StreamWriter(OutPutFolderPath + "\\App_Code\\" + ClassNamePrefixion + tablename + ".cs", false, Encoding.GetEncoding("utf-8"));
                else
                    sw = new StreamWriter(OutPutFolderPath + "\\" + ClassNamePrefixion + tablename + ".cs", false, Encoding.GetEncoding("utf-8"));

                DataTable dt = null;
                sw.WriteLine("using System;");
                sw.WriteLine("using System.Collections;");
                sw.WriteLine("");
                // The namespace brace opened here is closed near the end of the file under the
                // same NameSpace != "" test, so the braces stay balanced whether or not a
                // namespace is set.
                if (this.NameSpace != "")
                {
                    sw.WriteLine("namespace " + this.NameSpace);
                    sw.WriteLine("{");
                }
                sw.WriteLine("   /// <summary>");
                sw.WriteLine("   ///功能描述    :    ");
                sw.WriteLine("   ///开发者      :    ");
                // The date lines are stamped with the local clock in the current culture's format,
                // so they change on every run.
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
                sw.WriteLine("   public class " + ClassNamePrefixion + tablename);
                sw.WriteLine("   {");

                this.updateUi("Generating Structure function begin", 0);
                
                // One DataTable feeds both the field pass and the property pass, so fields and
                // properties come out in the same row order; each row must have DataType and
                // ColumnName.
                dt = DataMarket.GetColumnsInfo(tablename);

                this.updateUi("Writing fields for Class " + tablename, 0);

                foreach (DataRow dr in dt.Rows)
                {
                    // The type key is the text after the last dot, lowercased. "System.DateTime"
                    // gives "datetime", and a value with no dot is used whole, because LastIndexOf
                    // returns -1 and Substring(0) keeps everything.
                    switch (dr["DataType"].ToString().Substring(dr["DataType"].ToString().LastIndexOf(".") + 1).ToLower())
                    {
                        case "int16":
                            sw.WriteLine("      private Int16 " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";");
                            break;
                        case "int64":
                            sw.WriteLine("      private Int64 " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";");
                            break;
                        case "int32":
                            sw.WriteLine("      private int " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";");
                            break;
                        // Date and boolean columns become string fields; the mapping file maps
                        // these same columns as String with length 50, so the class and the
                        // mapping agree.
                        case "datetime":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";");
                            break;
                        case "boolean":
                            sw.WriteLine("      private string " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";");
                            break;
                        case "guid":
                            sw.WriteLine("      private Guid " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";");
                            break;
                        case "single":
                            sw.WriteLine("      private Single " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";");
                            break;
                        // Any other type writes the lowercased key itself, so "System.String"
                        // gives string, "System.Decimal" decimal and "System.Double" double.
                        default:
                            sw.WriteLine("      private " + dr["DataType"].ToString().Substring(dr["DataType"].ToString().LastIndexOf(".") + 1).ToLower() + " " + MemberVariablePrefixion + dr["ColumnName"].ToString() + ";");
                            break;
                    }
                }

                this.updateUi("Fields applied for Class " + tablename, 0);

                sw.WriteLine("");
                sw.WriteLine("");

                this.updateUi("Writing properties for Class " + tablename, 0);

                // With LazyInitializing set, every property is written as virtual so that
                // NHibernate's lazy proxies can override it; otherwise a single space separates
                // the modifier from the type.
                string virtualModifier = string.Empty;

                if (this.LazyInitializing)
                    virtualModifier = " virtual ";
                else
                    virtualModifier = " ";

                // The property pass repeats the field pass's type mapping, so each property has
                // the same type as the field it wraps.
                foreach (DataRow dr in dt.Rows)
                {
                    switch (dr["DataType"].ToString().Substring(dr["DataType"].ToString().LastIndexOf(".") + 1).ToLower())
                    {
                        case "int64":
                            sw.WriteLine("      public " + virtualModifier + "Int64 " + dr["ColumnName"].ToString());
                            break;
                        case "int16":
                            sw.WriteLine("      public " + virtualModifier + "Int16 " + dr["ColumnName"].ToString());
                            break;
                        case "int32":
                            sw.WriteLine("      public " + virtualModifier + "int " + dr["ColumnName"].ToString());
                            break;
                        case "datetime":
                            sw.WriteLine("      public " + virtualModifier + "string " + dr["ColumnName"].ToString());
                            break;
                        case "boolean":
                            sw.WriteLine("      public " + virtualModifier + "string " + dr["ColumnName"].ToString());
                            break;
                        case "guid":
                            sw.WriteLine("      public " + virtualModifier + " Guid " + dr["ColumnName"].ToString());
                            break;
                        case "single":
                            sw.WriteLine("      public " + virtualModifier + " Single " + dr["ColumnName"].ToString());
                            break;
                        default:
                            sw.WriteLine("      public " + virtualModifier + dr["DataType"].ToString().Substring(dr["DataType"].ToString().LastIndexOf(".") + 1).ToLower() + " " + dr["ColumnName"].ToString());
                            break;
                    }
                    // The accessor block is written for every row, whichever arm ran. With prefix
                    // "_" and column Name it reads and writes _Name directly, with no conversion.
                    sw.WriteLine("      {");
                    sw.WriteLine("         get {  return " + MemberVariablePrefixion + dr["ColumnName"].ToString() + "; }");
                    sw.WriteLine("         set {  " + MemberVariablePrefixion + dr["ColumnName"].ToString() + " = value; }");
                    sw.WriteLine("      }");
                    sw.WriteLine("");
                }

                this.updateUi("Properties applied for Class " + tablename, 0);

                sw.WriteLine("");
                sw.WriteLine("   }");
                // This closes the namespace opened at the top, under the same test.
                if (NameSpace != "") sw.WriteLine("}");
                // The file is flushed and closed before the next table's writer opens, so only one
                // class file is open at a time.
                sw.Flush();
                sw.Close();
                sw.Dispose();

                this.updateUi("Class file " + tablename + " generated", 0);
            }

            this.updateUi("Persistent classes generated", 60);
            
        }

        /// <summary>
        /// NHibernate xml file generation for Microsoft Access
        /// </summary>
        private void XmlGenterforAccess()
        {
            // 70 opens the mapping phase, and 100 closes it after the loop.
            this.updateUi("Config files writing", 70);
            for (int tableindex = 0; tableindex < TablesAL.Count; tableindex++)
            {
                string tablename = TablesAL[tableindex].ToString();
                StreamWriter sw;

                // This constructor takes no encoding argument, so it writes UTF-8 and overwrites
                // any existing file. The mapping name matches the class file name with .hbm.xml
                // appended.
                if (this.AppCode)
                    sw = new StreamWriter(OutPutFolderPath + "\\App_Code\\HBMXML\\" + ClassNamePrefixion + tablename + ".hbm.xml");
                else
                    sw = new StreamWriter(OutPutFolderPath + "\\HBMXML\\" + ClassNamePrefixion + tablename + ".hbm.xml");

                DataTable dt = null;

                // The columns are read again for the mapping. Here rows must also have IsKey,
                // IsAutoIncrement and ColumnSize.
                dt = DataMarket.GetColumnsInfo(tablename);

                sw.WriteLine(@"<?xml version=""1.0"" encoding=""utf-8"" ?>");

                // default-lazy follows LazyInitializing, the same flag that makes the class
                // properties virtual.
                if (this.LazyInitializing)
                    sw.WriteLine(@"<hibernate-mapping xmlns=""urn:nhibernate-mapping-2.2"" default-lazy=""true"">");
                else
                    sw.WriteLine(@"<hibernate-mapping xmlns=""urn:nhibernate-mapping-2.2"" default-lazy=""false"">");

                string dynamicUpdateAttribute = "";

                if (this.DynamicUpdate)
                    dynamicUpdateAttribute = "dynamic-update=\"true\"";

                // The class attribute is the namespace-qualified class name followed by the
                // assembly. NameSpace Shop, prefix Tb, table Orders and assembly ShopLib give
                // "Shop.TbOrders, ShopLib" with table="Orders".
                sw.WriteLine("<class name=\"" + (this.NameSpace != "" ? this.NameSpace + "." : "") + this.ClassNamePrefixion + tablename + ", " + this.AssemblyName + "\" table=\"" + tablename + "\" " + dynamicUpdateAttribute + ">");

                // The number of key columns chooses the identifier form: more than one gives
                // composite-id, exactly one gives id, and none writes no identifier element.
                int keyCounter = 0;

                foreach (DataRow dr in dt.Rows)
                {
                    if (Convert.ToBoolean(dr["IsKey"]))
                    {
                        keyCounter++;
                    }
                }

                string dataType;

                // Each key column becomes a key-property whose type is the DataType segment in its
                // original case, such as "Int32". int32, int64 and string keys carry ColumnSize as
                // length, guid has a fixed length of 30, and other types have no length.
                if (keyCounter > 1)
                {
                    sw.WriteLine("<composite-id>");
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (Convert.ToBoolean(dr["IsKey"]))
                        {
                            dataType = dr["DataType"].ToString().Substring(dr["DataType"].ToString().LastIndexOf(".") + 1).ToLower();
                            switch (dataType)
                            {
                                case "int32":
                                    sw.WriteLine("   <key-property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"" + dr["DataType"].ToString().Substring(dr["DataType"].ToString().LastIndexOf(".") + 1) + "\" length=\"" + dr["ColumnSize"].ToString() + "\" /> ");
                                    break;
                                case "int64":
                                    sw.WriteLine("   <key-property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"" + dr["DataType"].ToString().Substring(dr["DataType"].ToString().LastIndexOf(".") + 1) + "\" length=\"" + dr["ColumnSize"].ToString() + "\" /> ");
                                    break;
                                case "string":
                                    sw.WriteLine("   <key-property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"" + dr["DataType"].ToString().Substring(dr["DataType"].ToString().LastIndexOf(".") + 1) + "\" length=\"" + dr["ColumnSize"].ToString() + "\" /> ");
                                    break;
                                case "guid":
                                    sw.WriteLine("   <key-property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Guid\" length=\"30\" />");
                                    break;
                                default:
                                    sw.WriteLine("   <key-property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"" + dr["DataType"].ToString().Substring(dr["DataType"].ToString().LastIndexOf(".") + 1) + "\"  /> ");
                                    break;
                            }
                           
                        }
                    }

                    sw.WriteLine("</composite-id>");
                }
                else if (keyCounter == 1)
                {
                    // For the single key, an auto-increment column gets the identity generator, a
                    // guid column the guid generator, and any other key column type String with
                    // the uuid.hex generator. Non-key rows fail all three tests and write nothing.
                    foreach (DataRow dr in dt.Rows)
                    {
                        if (Convert.ToBoolean(dr["IsKey"]) && Convert.ToBoolean(dr["IsAutoIncrement"]))
                        {
                            sw.WriteLine("<id name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"" + dr["DataType"].ToString().Substring(dr["DataType"].ToString().LastIndexOf(".") + 1) + "\" unsaved-value=\"0\">");
                            sw.WriteLine("   <generator class=\"identity\" />");
                            sw.WriteLine("</id>");
                        }
                        else if (Convert.ToBoolean(dr["IsKey"]) && dr["DataType"].ToString().Substring(dr["DataType"].ToString().LastIndexOf(".") + 1).ToLower() == "guid")
                        {
                            sw.WriteLine("<id name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Guid\">");
                            sw.WriteLine("   <generator class=\"guid\" />");
                            sw.WriteLine("</id>");
                        }
                        else if (Convert.ToBoolean(dr["IsKey"]))
                        {
                            sw.WriteLine("<id name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"String\" unsaved-value=\"0\">");
                            sw.WriteLine("   <generator class=\"uuid.hex\" />");
                            sw.WriteLine("</id>");
                        }
                    }
                }


                // Only non-key columns become property elements; key columns were written in the
                // identifier section above.
                foreach (DataRow dr in dt.Rows)
                {
                    if (Convert.ToBoolean(dr["IsKey"]))
                    {

                    }
                    else
                    {
                        dataType = dr["DataType"].ToString().Substring(dr["DataType"].ToString().LastIndexOf(".") + 1).ToLower();

                        switch (dataType)
                        {
                            case "int32":
                                // The length is ColumnSize when it is positive, so 255 gives
                                // length="255"; zero or a negative size gives " 30 " and is
                                // followed by an XML comment naming the column. A ColumnSize that
                                // is not numeric makes Convert.ToInt64 throw.
                                sw.WriteLine("   <property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Int32\" length=\"" + (Convert.ToInt64(dr["ColumnSize"].ToString()) > 0 ? dr["ColumnSize"].ToString() : " 30 ") + "\" />");
                                if (Convert.ToInt64(dr["ColumnSize"].ToString()) <= 0)
                                    sw.WriteLine("   <!--字段(" + dr["ColumnName"].ToString() + ")长度发生变化,注意检查-->");
                                break;
                            case "int64":
                                sw.WriteLine("   <property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Int64\" length=\"" + (Convert.ToInt64(dr["ColumnSize"].ToString()) > 0 ? dr["ColumnSize"].ToString() : " 30 ") + "\" />");
                                if (Convert.ToInt64(dr["ColumnSize"].ToString()) <= 0)
                                    sw.WriteLine("   <!--字段(" + dr["ColumnName"].ToString() + ")长度发生变化,注意检查-->");
                                break;
                            case "string":
                                sw.WriteLine("   <property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"String\" length=\"" + (Convert.ToInt64(dr["ColumnSize"].ToString()) > 0 ? dr["ColumnSize"].ToString() : " 30 ") + "\" />");
                                if (Convert.ToInt64(dr["ColumnSize"].ToString()) <= 0)
                                    sw.WriteLine("   <!--字段(" + dr["ColumnName"].ToString() + ")长度发生变化,注意检查-->");
                                break;
                            case "guid":
                                sw.WriteLine("   <property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Guid\" length=\"30\" />");
                                break;
                            // Date and boolean columns map as String with length 50, which matches
                            // the string properties written in the class file.
                            case "datetime":
                                sw.WriteLine("   <property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"String\" length=\"50\" />");
                                break;
                            case "boolean":
                                sw.WriteLine("   <property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"String\" length=\"50\" />");
                                break;
                            // Other types use the DataType segment in its original case, such as
                            // "Decimal", with no length attribute.
                            default:
                                sw.WriteLine("   <property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"" + dr["DataType"].ToString().Substring(dr["DataType"].ToString().LastIndexOf(".") + 1) + "\" />");
                                break;
                        }                        
                    }
                    
                }
                // The class and mapping elements are closed, and the writer is flushed and closed
                // before the next table starts.
                sw.WriteLine("</class>");
                sw.WriteLine("");
                sw.WriteLine("</hibernate-mapping>");
                sw.Flush();
                sw.Close();
                sw.Dispose();

            }
            // 100 is posted only after every table's mapping file has been written.
            this.updateUi("Config files generated", 100);
        }
        #endregion
    }
}
