/*
 * Writes one NHibernate hbm.xml mapping file for each table in TablesAL, building every line by
 * string concatenation from schema tables returned by DataMarket. For each table it reads the
 * columns, the primary key and the table's own foreign keys. It then writes the id or
 * composite-id, then a property for each remaining column of a listed type, then a many-to-one for
 * each foreign-key row, then a bag for each foreign-key row that names this table as parent. Names
 * are matched case-insensitively by lower-casing both sides, and class and property names follow
 * the same rules as the VB persistent-class writer.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
namespace OrmCodeGenerator
{
    public partial class GenerateNHibernate:GenerateBase 
    {
        /// <summary>
        /// Runs the whole mapping pass in one call with no parameters. It reads its settings from
        /// members of the partial class (TablesAL, OutPutFolderPath, AppCode, ClassNamePrefixion,
        /// NameSpace, AssemblyName, LazyInitializing, DynamicUpdate) and its schema from
        /// DataMarket. The StreamWriter constructor creates or overwrites a file but does not
        /// create folders. The HBMXML (or App_Code\HBMXML) directory must therefore already exist
        /// under OutPutFolderPath, or the constructor throws at the first table.
        /// </summary>
        public void  GenerateXMLforMSSqlRelation()
        {
            #region 生成XML Mapping文件
            // Progress is reported once before the loop and once, at 100, after it. Nothing is
            // reported per table, so a long run stays at 62 until the last file is closed.
            updateUi("XML Mapping files writing ", 62);
            for (int i = 0; i < TablesAL.Count; i++)
            {
                // The table name is used as given for the file name and the table attribute, and,
                // after the prefix, for the mapped class name.
                string TableName = TablesAL[i].ToString();
                StreamWriter xmlFile;
                // Get Table Structure
                DataTable tblSchema;
                // AppCode only picks the folder; the file name is the same either way.
                if (AppCode)
                {
                     // The path parts are joined with backslashes. Example: output folder out,
                     // prefix T and table Orders give out\App_Code\HBMXML\TOrders.hbm.xml, or
                     // out\HBMXML\TOrders.hbm.xml when AppCode is off.
                     xmlFile = new StreamWriter(OutPutFolderPath + "\\App_Code\\HBMXML\\" + ClassNamePrefixion + TableName + ".hbm.xml");
                }
                else
                {
                    xmlFile = new StreamWriter(OutPutFolderPath + "\\HBMXML\\" + ClassNamePrefixion + TableName + ".hbm.xml");
                }
                tblSchema = null;
                // The declaration names utf-8, which matches the encoding StreamWriter(string)
                // writes with.
                xmlFile.WriteLine ("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                // The same LazyInitializing flag makes the VB writer declare its properties
                // Overridable. NHibernate's lazy proxies subclass the entity, so
                // default-lazy="true" goes together with overridable properties.
                if (LazyInitializing)
                {
                    xmlFile.WriteLine("<hibernate-mapping xmlns=\"urn:nhibernate-mapping-2.2\" default-lazy=\"true\">");
                }
                else
                {
                    xmlFile.WriteLine("<hibernate-mapping xmlns=\"urn:nhibernate-mapping-2.2\" default-lazy=\"false\">");
                }
                // When DynamicUpdate is off the string stays empty and no attribute is written;
                // only a trailing space is left inside the class tag.
                string strDyanmicUpdate = "";
                if (DynamicUpdate)
                { strDyanmicUpdate = "dynamic-update=\"true\""; }
                // Example: NameSpace Shop, prefix T, table Orders and assembly Shop.Model give
                // name="Shop.TOrders, Shop.Model" table="Orders". With an empty NameSpace the dot
                // is dropped as well, giving "TOrders, Shop.Model". This must match the class name
                // and namespace the VB writer emits.
                xmlFile.WriteLine("<class name=\""+(NameSpace != "" ? NameSpace + "." : "")+this.ClassNamePrefixion+TableName+", "+this.AssemblyName+"\" table=\""+TableName+"\" "+strDyanmicUpdate+">");
                 // Each column row supplies ColumnName, ColumnType and length, and every loop
                 // below reads those three fields.
                 tblSchema = DataMarket.GetColumnsForTable(TableName);
                // Primary-key rows carry their column under Column_Name, not ColumnName, so each
                // comparison below pairs those two spellings.
                DataTable tblSchemaPK = DataMarket.GetTablePK(TableName);
                #region 写属性
                // With no key rows, neither id nor composite-id is written, and every column that
                // is not a foreign key goes through the property loop instead.
                if (tblSchemaPK.Rows.Count > 0)
                {
                    if (tblSchemaPK.Rows.Count == 1)
                    {
                        // The id takes the key column's type: the database generates integer keys,
                        // NHibernate a uniqueidentifier, and any other key is assigned.
                        string idType = "String", idGenerator = "assigned", idLength = "";
                        // The scan does not stop at the match. If no column matches the key name,
                        // the defaults stand and the id is written as an assigned String with an
                        // empty length.
                        foreach (DataRow drColumn in tblSchema.Rows)
                        {
                            if (drColumn["ColumnName"].ToString().ToLower() == tblSchemaPK.Rows[0]["Column_Name"].ToString().ToLower())
                            {
                                // The length is copied as text, whatever the schema reports; an
                                // int key reported with length 4 gets length="4".
                                idLength = drColumn["length"].ToString();
                                switch (drColumn["ColumnType"].ToString().ToLower())
                                {
                                    // tinyint and smallint widen to Int32 like int, which is the
                                    // same widening the VB writer uses for their Integer
                                    // properties.
                                    case "int": case "smallint": case "tinyint": idType = "Int32"; idGenerator = "native"; break;
                                    case "bigint": idType = "Int64"; idGenerator = "native"; break;
                                    case "uniqueidentifier": idType = "Guid"; idGenerator = "guid"; break;
                                    // Decimal and date keys change only the type; their generator
                                    // stays assigned, so the application sets such keys itself
                                    // before saving.
                                    case "decimal": case "numeric": case "money": case "smallmoney": idType = "Decimal"; break;
                                    case "datetime": case "smalldatetime": idType = "DateTime"; break;
                                }
                            }
                        }
                        // unsaved-value="0" is added only for database-generated keys, so
                        // NHibernate treats an entity whose id is 0 as new and inserts it.
                        // Example: int column Id with length 4 gives <id name="Id" column="Id"
                        // type="Int32"  length="4" unsaved-value="0"> followed by <generator
                        // class="native" />.
                        xmlFile.WriteLine("<id name=\""+tblSchemaPK.Rows[0]["Column_Name"].ToString()+"\" column=\""+ tblSchemaPK.Rows[0]["Column_Name"].ToString() +"\" type=\"" + idType + "\"  length=\"" + idLength + "\"" + (idGenerator == "native" ? " unsaved-value=\"0\"" : "") + ">");
                        xmlFile.WriteLine("   <generator class=\"" + idGenerator + "\" />");
                        xmlFile.WriteLine("</id>");
                    }
                    else if (tblSchemaPK.Rows.Count > 1)
                    {
                        #region 创建复合主键
                        // The opening tag is written on the first pass and the closing tag after
                        // the loop. This branch runs only with two or more key rows, so the pair
                        // always balances.
                        for (int nPK = 0; nPK < tblSchemaPK.Rows.Count; nPK++)
                        {
                            if (nPK == 0)
                            {
                                xmlFile.WriteLine("<composite-id>");
                            }
                            // Every key column is a key-property, typed by its own column's row.
                            foreach (DataRow drColumn in tblSchema.Rows)
                            {
                                // Key-properties appear in the order of the primary-key rows, not
                                // in column order. Each key row scans all columns for its own
                                // match.
                                if (drColumn["ColumnName"].ToString().ToLower() == tblSchemaPK.Rows[nPK]["Column_Name"].ToString().ToLower())
                                {

                                    // A composite key gets no generator; every part is written as
                                    // a plain key-property of the column's mapped type.
                                    switch (drColumn["ColumnType"].ToString().ToLower())
                                    {

                                        // Integer and character key types carry the schema length;
                                        // dates, decimals and the other types below are written
                                        // without one.
                                        case "int":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Int32\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "tinyint":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Int32\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "smallint":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Int32\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;

                                        case "bigint":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Int64\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "char":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"String\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "varchar":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"String\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "nchar":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"String\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "nvarchar":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"String\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "datetime":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"DateTime\" />");
                                            break;
                                        case "smalldatetime":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"DateTime\" />");

                                            break;
                                        case "money":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Decimal\" />");

                                            break;
                                        case "decimal":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Decimal\" />");

                                            break;
                                        case "smallmoney":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Decimal\" />");

                                            break;
                                        case "bit":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Boolean\" />");

                                            break;
                                        case "uniqueidentifier":
                                            // A Guid key-property gets a fixed length of 30
                                            // instead of the schema length.
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Guid\" length=\"30\" />");

                                            break;
                                        case "text":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"String\" />");

                                            break;
                                        case "ntext":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"String\" />");

                                            break;
                                        case "numeric":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Decimal\" />");

                                            break;
                                        case "binary":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");

                                            break;
                                        case "float":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Double\" />");

                                            break;
                                        case "image":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");

                                            break;
                                        case "real":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Single\" />");

                                            break;
                                        case "sql_variant":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Object\" />");

                                            break;
                                        case "timestamp":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");

                                            break;
                                        case "varbinary":
                                            xmlFile.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");

                                            break;
                                        // A key column whose type is not listed here writes
                                        // nothing for that key row.
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                        xmlFile.WriteLine("</composite-id>");
                        #endregion

                    }
                }
                DataTable FKDataTable = null;
                // The table's own foreign keys are read once per table. Each row gives the local
                // ColumnName and the ParentTableName it references.
                FKDataTable = DataMarket.GetTableFK(TableName);
                bool checkpk = false;
                bool checkfk = false;
                // Plain properties are written, in schema column order, only for columns that are
                // neither key nor foreign-key columns. Key columns are already mapped by the id,
                // and foreign-key columns by the many-to-one elements below. NHibernate rejects a
                // column that is mapped twice as insertable and updatable.
                foreach (DataRow drrow in tblSchema.Rows)
                {
                    // Both flags are reset for each column, and each inner scan stops at its first
                    // match.
                    checkpk = false;
                    foreach (DataRow drrowpk in tblSchemaPK.Rows)
                    {
                      
                        if (drrow["ColumnName"].ToString().ToLower() == drrowpk["Column_Name"].ToString().ToLower())
                        {
                            
                            checkpk = true;
                            break;

                        }
                    }
                    // A key column writes nothing here.
                    if (checkpk)
                    { }
                    else
                    {
                       
                         checkfk = false;
                        // Foreign-key rows are matched on ColumnName, the same field name the
                        // column rows use.
                        foreach (DataRow drowFK in FKDataTable.Rows)
                        {
                            if (drrow["ColumnName"].ToString().ToLower() == drowFK["ColumnName"].ToString().ToLower())
                            {
                                checkfk = true;
                                break;

                            }
                        }
                        // Foreign-key columns leave through continue, before the type switch.
                        if (checkfk)
                        {
                            continue;
                        }

                        // This type table matches the one used for composite key-properties.
                        // Integer and character types carry the schema length, uniqueidentifier a
                        // fixed 30, and all others no length.
                        switch (drrow["ColumnType"].ToString().ToLower())
                        {
                            case "int":
                                // Example: an int column Qty reported with length 4 gives
                                // <property name="Qty" column="Qty" type="Int32" length="4" />.
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Int32\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "tinyint":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Int32\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "smallint":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Int32\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;

                            case "bigint":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Int64\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "char":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"String\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "varchar":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"String\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "nchar":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"String\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "nvarchar":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"String\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "datetime":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"DateTime\" />");

                                break;
                            case "smalldatetime":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"DateTime\" />");

                                break;
                            case "money":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Decimal\" />");

                                break;
                            case "decimal":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Decimal\" />");

                                break;
                            case "smallmoney":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Decimal\" />");

                                break;
                            case "bit":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Boolean\" />");

                                break;
                            case "uniqueidentifier":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Guid\" length=\"30\" />");

                                break;
                            case "text":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"String\" />");

                                break;
                            case "ntext":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"String\" />");

                                break;
                            case "numeric":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Decimal\" />");

                                break;
                            case "binary":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Byte[]\" />");

                                break;
                            case "float":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Double\" />");

                                break;
                            case "image":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Byte[]\" />");

                                break;
                            case "real":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Single\" />");

                                break;
                            case "sql_variant":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Object\" />");

                                break;
                            case "timestamp":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Byte[]\" />");

                                break;
                            case "varbinary":
                                xmlFile.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Byte[]\" />");

                                break;
                            // A column of an unlisted type gets no property and is left out of the
                            // mapping.
                            default:
                                break;
                        }
                    }
                }
                #endregion
                #region 写关系
                //ManyToOne
                foreach (DataRow drrow in FKDataTable.Rows)
                {
                    // A key column is written through the id, so its many-to-one only reads it.
                    string strReadOnly = "";
                    // When the foreign-key column is also a key column, the many-to-one gets
                    // insert="false" update="false", because the id element already writes that
                    // column. An example is a line table keyed on OrderId that also references
                    // Orders.
                    foreach (DataRow drrowpk in tblSchemaPK.Rows)
                    {
                        if (drrow["ColumnName"].ToString().ToLower() == drrowpk["Column_Name"].ToString().ToLower())
                            strReadOnly = " insert=\"false\" update=\"false\"";
                    }
                    // The relation property is named after the parent table, not the column. This
                    // matches the property the VB writer generates for a foreign-key column. The
                    // class attribute follows the same namespace, prefix and assembly pattern as
                    // the class element.
                    xmlFile.WriteLine("<many-to-one name=\"" + drrow["ParentTableName"].ToString() + "\" class=\"" + (NameSpace != "" ? NameSpace + "." : "") + ClassNamePrefixion +drrow["ParentTableName"].ToString() + ", " + this.AssemblyName + "\"" + strReadOnly + ">");
                    // The column element carries a fixed length of 30, whatever the column's type.
                    xmlFile.WriteLine("<column name=\"" + drrow["ColumnName"].ToString() + "\" length=\"30\" /> ");
                    xmlFile.WriteLine("</many-to-one>");

                }
                // Rows of the argument-less GetTableFK() whose ParentTableName is this table each
                // name a child table that references this one. Each such row becomes a bag named
                // after the child table, which is the same name as the VB IList property.
                foreach (DataRow drrow in DataMarket.GetTableFK().Rows)
                {
                    if (TableName.ToLower() == drrow["ParentTableName"].ToString().ToLower())
                    {
                        // inverse="true" leaves writing the foreign-key column to the child's
                        // many-to-one. cascade="all-delete-orphan" saves and deletes children
                        // along with the parent, and deletes a child that is removed from the bag.
                        // The bag is lazy even when LazyInitializing is off.
                        xmlFile.WriteLine("<bag name=\"" + drrow["TableName"].ToString() + "\" inverse=\"true\" lazy=\"true\" cascade=\"all-delete-orphan\">");
                        // The key column is the foreign-key column in the child table, taken from
                        // the same row.
                        xmlFile.WriteLine("<key column=\"" + drrow["ColumnName"].ToString() + "\" />");
                        xmlFile.WriteLine("<one-to-many class=\"" + (NameSpace != "" ? NameSpace + "." : "") + ClassNamePrefixion + drrow["TableName"].ToString() + ", " + this.AssemblyName + "\" /> ");
                        xmlFile.WriteLine("</bag>");
                    }
                }
                #endregion
                // The class and mapping elements are closed last, after every id, property and
                // relation element.
                xmlFile.WriteLine("</class>");
                xmlFile.WriteLine("");
                xmlFile.WriteLine("</hibernate-mapping>");


                // The writer is released for each table, so every mapping file is complete on disk
                // before the next table starts.
                xmlFile.Flush();
                xmlFile.Close();
                xmlFile.Dispose();




            }
            // 100 marks the end of the mapping pass, after every table's file has been closed.
            updateUi("XML Mapping files writing finished", 100);

            #endregion
        }


    }
}
