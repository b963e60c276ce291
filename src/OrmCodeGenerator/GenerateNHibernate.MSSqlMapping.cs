/*
 * Writes one NHibernate XML mapping file for each table name in TablesAL, built from SQL Server
 * schema metadata. For each table it reads the column rows and the primary-key rows from
 * DataMarket, then writes the hibernate-mapping root and a class element. Inside the class it
 * writes either a single id or a composite-id from the key rows, followed by a property for each
 * remaining column. SQL type names are turned into NHibernate type names by switches on the
 * lower-cased ColumnType. Settings read from the instance (output folder, AppCode, prefix,
 * namespace, assembly, lazy and dynamic-update flags) shape every file the same way.
 */
using System;
using System.IO;
using System.Data;

namespace OrmCodeGenerator
{
    public partial class GenerateNHibernate : GenerateBase
    {
        /// <summary>
        /// Needs OutPutFolderPath, TablesAL, ClassNamePrefixion and AssemblyName set, and
        /// DataMarket able to answer for every listed table. The HBMXML folder (under App_Code when
        /// AppCode is set) must already exist, because the StreamWriter constructor throws
        /// DirectoryNotFoundException when it is missing.
        /// </summary>
        private void XmlGenterforMSSql()
        {
            // Progress is reported at 70 before any file is written and at 100 only after the loop
            // has finished every table.
            this.updateUi("Config files writing", 70);
            // Each entry's ToString() is used as the table name, so one .hbm.xml file is produced
            // per entry, in list order.
            for (int i = 0; i < this.TablesAL.Count; i++)
            {
                // The same name is used three ways: as the database table name, as the file name,
                // and, with the prefix, as the class name.
                string tableName = this.TablesAL[i].ToString();
                // The constructor overload taking only a path overwrites any existing file of the
                // same name instead of appending to it.
                StreamWriter w;
                if (this.AppCode)
                {
                    // For example, with OutPutFolderPath "C:\out", prefix "Tb" and table "Orders",
                    // the file becomes C:\out\App_Code\HBMXML\TbOrders.hbm.xml.
                    w = new StreamWriter(OutPutFolderPath + "\\App_Code\\HBMXML\\" + this.ClassNamePrefixion + tableName + ".hbm.xml");
                }
                else
                {
                    // Without AppCode the same name is placed directly under
                    // OutPutFolderPath\HBMXML, e.g. C:\out\HBMXML\TbOrders.hbm.xml.
                    w = new StreamWriter(OutPutFolderPath + "\\HBMXML\\" + this.ClassNamePrefixion + tableName + ".hbm.xml");

                }

                // Filled from DataMarket below and read twice: once to build the id element and
                // again to keep key columns out of the plain property list.
                DataTable pk = null;

                w.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                // LazyInitializing only sets the default-lazy attribute on the root element; both
                // branches write the same namespace.
                if (this.LazyInitializing)
                {
                    w.WriteLine("<hibernate-mapping xmlns=\"urn:nhibernate-mapping-2.2\" default-lazy=\"true\">");
                }
                else
                {
                    w.WriteLine("<hibernate-mapping xmlns=\"urn:nhibernate-mapping-2.2\" default-lazy=\"false\">");
                }
                // When DynamicUpdate is off this stays empty, so the class element gets no
                // dynamic-update attribute at all. It then ends with a space before ">", which is
                // still valid XML.
                string dynamicUpdate = "";
                if (this.DynamicUpdate)
                {
                    dynamicUpdate = "dynamic-update=\"true\"";
                }
                // With NameSpace "Shop", prefix "Tb", table "Orders" and assembly "ShopModel" this
                // writes name="Shop.TbOrders, ShopModel" table="Orders". When NameSpace is empty
                // the dot is left out, giving "TbOrders, ShopModel".
                w.WriteLine("<class name=\"" + (this.NameSpace != "" ? this.NameSpace + "." : "") + this.ClassNamePrefixion + tableName + ", " + this.AssemblyName + "\" table=\"" + tableName + "\" " + dynamicUpdate + ">");
                // The column rows are read through the fields ColumnName, ColumnType and length.
                // The key rows use a different field name, Column_Name, so each comparison below
                // reads a different field on each side.
                DataTable columns = DataMarket.GetColumnsForTable(tableName);
                pk = DataMarket.GetTablePK(tableName);

                // A table with no key rows gets no id or composite-id element at all. In that case
                // every one of its columns is written as a plain property.
                if (pk.Rows.Count > 0)
                {
                    if (pk.Rows.Count == 1)
                    {
                        // The id takes the key column's type: the database generates integer keys,
                        // NHibernate a uniqueidentifier, and any other key is assigned.
                        string idType = "String", idGenerator = "assigned", idLength = "";
                        foreach (DataRow kc in columns.Rows)
                        {
                            // Names are compared after ToLower on both sides, so "OrderID" and
                            // "orderid" count as the same column. If no column matches, the id
                            // keeps its defaults: String, assigned and an empty length.
                            if (kc["ColumnName"].ToString().ToLower() == pk.Rows[0]["Column_Name"].ToString().ToLower())
                            {
                                // The length is taken from the column row whatever its type, so it
                                // is also written for types such as datetime or uniqueidentifier.
                                idLength = kc["length"].ToString();
                                switch (kc["ColumnType"].ToString().ToLower())
                                {
                                    // The small integer types are widened to Int32 here; only
                                    // these and bigint get the native generator.
                                    case "int": case "smallint": case "tinyint": idType = "Int32"; idGenerator = "native"; break;
                                    case "bigint": idType = "Int64"; idGenerator = "native"; break;
                                    case "uniqueidentifier": idType = "Guid"; idGenerator = "guid"; break;
                                    // Decimal and date keys keep the assigned generator, so the
                                    // application has to supply their values before saving.
                                    case "decimal": case "numeric": case "money": case "smallmoney": idType = "Decimal"; break;
                                    case "datetime": case "smalldatetime": idType = "DateTime"; break;
                                }
                            }
                        }
                        // For an Int32 key "Id" whose length is 4 this writes <id name="Id"
                        // column="Id" type="Int32"  length="4" unsaved-value="0">. The
                        // unsaved-value is added only for native ids, so NHibernate treats an
                        // entity whose id is 0 as not yet inserted.
                        w.WriteLine("<id name=\"" + pk.Rows[0]["Column_Name"] + "\" column=\"" + pk.Rows[0]["Column_Name"] + "\" type=\"" + idType + "\"  length=\"" + idLength + "\"" + (idGenerator == "native" ? " unsaved-value=\"0\"" : "") + ">");
                        // The generator chosen in the switch above goes into its own child element
                        // of id, and the id element is closed right after it.
                        w.WriteLine("   <generator class=\"" + idGenerator + "\" />");
                        w.WriteLine("</id>");
                    }
                    else if (pk.Rows.Count > 1)
                    {
                        // Key columns are written in the order DataMarket returns the key rows,
                        // and that order fixes the order of the key-properties inside the
                        // composite-id.
                        for (int i2 = 0; i2 < pk.Rows.Count; i2++)
                        {
                            // The composite-id element is opened only on the first key row and
                            // closed once after the loop, so all key-properties end up inside a
                            // single composite-id.
                            if (i2 == 0)
                            {
                                w.WriteLine("<composite-id>");

                            }
                            // Every key column is a key-property, typed by its own column's row.
                            foreach (DataRow kc in columns.Rows)
                            {

                                // Each key column scans the full column list. A key column whose
                                // type is not one of the cases below writes nothing, which leaves
                                // the composite-id one property short.
                                if (kc["ColumnName"].ToString().ToLower() == pk.Rows[i2]["Column_Name"].ToString().ToLower())
                                {
                                    switch (kc["ColumnType"].ToString().ToLower())
                                    {

                                        // Only the integer and character types carry the column's
                                        // length. The date, decimal, bit, binary and other cases
                                        // below write no length attribute.
                                        case "int":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Int32\" length=\"" + kc["length"] + "\" />");
                                            break;
                                        case "tinyint":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Int32\" length=\"" + kc["length"] + "\" />");
                                            break;
                                        case "smallint":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Int32\" length=\"" + kc["length"] + "\" />");
                                            break;
                                        case "bigint":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Int64\" length=\"" + kc["length"] + "\" />");
                                            break;
                                        case "char":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"String\" length=\"" + kc["length"] + "\" />");
                                            break;
                                        case "varchar":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"String\" length=\"" + kc["length"] + "\" />");
                                            break;
                                        case "nchar":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"String\" length=\"" + kc["length"] + "\" />");
                                            break;
                                        case "nvarchar":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"String\" length=\"" + kc["length"] + "\" />");
                                            break;
                                        case "datetime":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"DateTime\" />");
                                            break;
                                        case "smalldatetime":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"DateTime\" />");
                                            break;
                                        case "money":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Decimal\" />");
                                            break;
                                        case "decimal":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Decimal\" />");
                                            break;
                                        case "smallmoney":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Decimal\" />");
                                            break;
                                        case "bit":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Boolean\" />");
                                            break;
                                        // Guid key-properties get a fixed length of 30 instead of
                                        // the length stored for the column.
                                        case "uniqueidentifier":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Guid\" length=\"30\" />");
                                            break;
                                        case "text":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"String\" />");
                                            break;
                                        case "ntext":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"String\" />");
                                            break;
                                        case "numeric":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Decimal\" />");
                                            break;
                                        case "binary":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Byte[]\" />");
                                            break;
                                        case "float":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Double\" />");
                                            break;
                                        case "image":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Byte[]\" />");
                                            break;
                                        case "real":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Single\" />");
                                            break;
                                        case "sql_variant":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Object\" />");
                                            break;
                                        // Timestamp keys are mapped like the binary types, to
                                        // Byte[].
                                        case "timestamp":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Byte[]\" />");
                                            break;
                                        case "varbinary":
                                            w.WriteLine(
                                                "<key-property name=\"" + pk.Rows[i2]["Column_Name"] + "\" column=\"" + pk.Rows[i2]["Column_Name"] + "\" type=\"Byte[]\" />");
                                            break;

                                    }
                                }
                            }

                        }
                        // Closed after the last key row, which keeps the id section ahead of the
                        // property list that follows.
                        w.WriteLine("</composite-id>");
                    }

                }
                // Reset to false for every column at the top of the loop, so a match on one column
                // never carries over to the next.
                bool isKey = false;

                foreach (DataRow dr in columns.Rows)
                {
                    isKey = false;
                    // Any column that appears among the key rows, compared case-insensitively, has
                    // already been written as id or key-property and is skipped. When pk has no
                    // rows, nothing is skipped.
                    foreach (DataRow pkr in pk.Rows)
                    {
                        if (dr["ColumnName"].ToString().ToLower() == pkr["Column_Name"].ToString().ToLower())
                        {
                            isKey = true;
                            break;

                        }
                    }
                    if (isKey)
                    { continue; }
                    // The type table matches the composite-key switch case for case. A ColumnType
                    // that no case lists produces no property element, so that column is left out
                    // of the mapping without any warning.
                    switch (dr["ColumnType"].ToString().ToLower())
                    {
                        // As with key-properties, integer and character columns also write their
                        // length attribute, taken from the column row.
                        case "int":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Int32\" length=\"" + dr["length"] + "\" />");
                            break;
                        case "tinyint":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Int32\" length=\"" + dr["length"] + "\" />");
                            break;
                        case "smallint":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Int32\" length=\"" + dr["length"] + "\" />");
                            break;
                        case "bigint":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Int64\" length=\"" + dr["length"] + "\" />");
                            break;
                        case "char":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"String\" length=\"" + dr["length"] + "\" />");
                            break;
                        case "varchar":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"String\" length=\"" + dr["length"] + "\" />");
                            break;
                        case "nchar":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"String\" length=\"" + dr["length"] + "\" />");
                            break;
                        case "nvarchar":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"String\" length=\"" + dr["length"] + "\" />");
                            break;
                        // From here on the types write only name, column and type; any length held
                        // in the column row is ignored.
                        case "datetime":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"DateTime\" />");
                            break;
                        case "smalldatetime":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"DateTime\" />");
                            break;
                        case "money":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Decimal\" />");
                            break;
                        case "decimal":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Decimal\" />");
                            break;
                        case "smallmoney":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Decimal\" />");
                            break;
                        case "bit":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Boolean\" />");
                            break;
                        // Guid properties get the same fixed length of 30 that is used for a Guid
                        // key-property.
                        case "uniqueidentifier":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Guid\" length=\"30\" />");
                            break;
                        case "text":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"String\" />");
                            break;
                        case "ntext":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"String\" />");
                            break;
                        case "numeric":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Decimal\" />");
                            break;
                        case "binary":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Byte[]\" />");
                            break;
                        case "float":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Double\" />");
                            break;
                        case "image":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Byte[]\" />");
                            break;
                        case "real":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Single\" />");
                            break;
                        // sql_variant columns are mapped to Object because the column can hold
                        // values of different SQL types.
                        case "sql_variant":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Object\" />");
                            break;
                        case "timestamp":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Byte[]\" />");
                            break;
                        case "varbinary":
                            w.WriteLine(
                                "<property name=\"" + dr["ColumnName"] + "\" column=\"" + dr["ColumnName"] + "\" type=\"Byte[]\" />");
                            break;
                    }
                }
                // The class is closed only after its id and every property have been written; a
                // blank line then comes before the root closes.
                w.WriteLine("</class>");

                w.WriteLine("");
                w.WriteLine("</hibernate-mapping>");
                // Flush and Close write the buffered text to disk and release the file before the
                // next table's writer is opened.
                w.Flush();
                w.Close();
                w.Dispose();

            }
            // The progress text and value are changed only after every table's file has been
            // written and closed.
            this.updateUi("Config files generated", 100);
        }

    }
}
