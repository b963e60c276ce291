using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
namespace OrmCodeGenerator
{
    public partial class GenerateNHibernate:GenerateBase 
    {
        public void  GenerateXMLforMSSqlRelation()
        {
            #region 生成XML Mapping文件
            updateUi("XML Mapping files writing ", 62);
            for (int i = 0; i < TablesAL.Count; i++)
            {
                string TableName = TablesAL[i].ToString();
                StreamWriter DaoInterface;
                // Get Table Structure
                DataTable tblSchema;
                if (AppCode)
                {
                     DaoInterface = new StreamWriter(OutPutFolderPath + "\\App_Code\\HBMXML\\" + ClassNamePrefixion + TableName + ".hbm.xml");
                }
                else
                {
                    DaoInterface = new StreamWriter(OutPutFolderPath + "\\HBMXML\\" + ClassNamePrefixion + TableName + ".hbm.xml");
                }
                tblSchema = null;
                DaoInterface.WriteLine ("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                if (LazyInitializing)
                {
                    DaoInterface.WriteLine("<hibernate-mapping xmlns=\"urn:nhibernate-mapping-2.2\" default-lazy=\"true\">");
                }
                else
                {
                    DaoInterface.WriteLine("<hibernate-mapping xmlns=\"urn:nhibernate-mapping-2.2\" default-lazy=\"false\">");
                }
                string strDyanmicUpdate = "";
                if (DynamicUpdate)
                { strDyanmicUpdate = "dynamic-update=\"true\""; }
                DaoInterface.WriteLine("<class name=\""+(NameSpace != "" ? NameSpace + "." : "")+this.ClassNamePrefixion+TableName+", "+this.AssemblyName+"\" table=\""+TableName+"\" "+strDyanmicUpdate+">");
                 tblSchema = DataMarket.GetColumnsForTable(TableName);
                DataTable tblSchemaPK = DataMarket.GetTablePK(TableName);
                #region 写属性
                if (tblSchemaPK.Rows.Count > 0)
                {
                    if (tblSchemaPK.Rows.Count == 1)
                    {
                        // The id takes the key column's type: the database generates integer keys,
                        // NHibernate a uniqueidentifier, and any other key is assigned.
                        string idType = "String", idGenerator = "assigned", idLength = "";
                        foreach (DataRow drColumn in tblSchema.Rows)
                        {
                            if (drColumn["ColumnName"].ToString().ToLower() == tblSchemaPK.Rows[0]["Column_Name"].ToString().ToLower())
                            {
                                idLength = drColumn["length"].ToString();
                                switch (drColumn["ColumnType"].ToString().ToLower())
                                {
                                    case "int": case "smallint": case "tinyint": idType = "Int32"; idGenerator = "native"; break;
                                    case "bigint": idType = "Int64"; idGenerator = "native"; break;
                                    case "uniqueidentifier": idType = "Guid"; idGenerator = "guid"; break;
                                    case "decimal": case "numeric": case "money": case "smallmoney": idType = "Decimal"; break;
                                    case "datetime": case "smalldatetime": idType = "DateTime"; break;
                                }
                            }
                        }
                        DaoInterface.WriteLine("<id name=\""+tblSchemaPK.Rows[0]["Column_Name"].ToString()+"\" column=\""+ tblSchemaPK.Rows[0]["Column_Name"].ToString() +"\" type=\"" + idType + "\"  length=\"" + idLength + "\"" + (idGenerator == "native" ? " unsaved-value=\"0\"" : "") + ">");
                        DaoInterface.WriteLine("   <generator class=\"" + idGenerator + "\" />");
                        DaoInterface.WriteLine("</id>");
                    }
                    else if (tblSchemaPK.Rows.Count > 1)
                    {
                        #region 创建复合主键
                        for (int nPK = 0; nPK < tblSchemaPK.Rows.Count; nPK++)
                        {
                            if (nPK == 0)
                            {
                                DaoInterface.WriteLine("<composite-id>");
                            }
                            // Every key column is a key-property, typed by its own column's row.
                            foreach (DataRow drColumn in tblSchema.Rows)
                            {
                                if (drColumn["ColumnName"].ToString().ToLower() == tblSchemaPK.Rows[nPK]["Column_Name"].ToString().ToLower())
                                {

                                    switch (drColumn["ColumnType"].ToString().ToLower())
                                    {

                                        case "int":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Int32\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "tinyint":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Int32\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "smallint":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Int32\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;

                                        case "bigint":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Int64\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "char":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"String\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "varchar":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"String\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "nchar":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"String\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "nvarchar":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"String\" length=\"" + drColumn["length"].ToString() + "\" />");
                                            break;
                                        case "datetime":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"DateTime\" />");
                                            break;
                                        case "smalldatetime":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"DateTime\" />");

                                            break;
                                        case "money":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Decimal\" />");

                                            break;
                                        case "decimal":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Decimal\" />");

                                            break;
                                        case "smallmoney":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Decimal\" />");

                                            break;
                                        case "bit":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Boolean\" />");

                                            break;
                                        case "uniqueidentifier":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Guid\" length=\"30\" />");

                                            break;
                                        case "text":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"String\" />");

                                            break;
                                        case "ntext":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"String\" />");

                                            break;
                                        case "numeric":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Decimal\" />");

                                            break;
                                        case "binary":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");

                                            break;
                                        case "float":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Double\" />");

                                            break;
                                        case "image":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");

                                            break;
                                        case "real":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Single\" />");

                                            break;
                                        case "sql_variant":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Object\" />");

                                            break;
                                        case "timestamp":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");

                                            break;
                                        case "varbinary":
                                            DaoInterface.WriteLine("<key-property name=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" column=\"" + tblSchemaPK.Rows[nPK]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");

                                            break;
                                        default:
                                            break;
                                    }
                                }
                            }
                        }
                        DaoInterface.WriteLine("</composite-id>");
                        #endregion

                    }
                }
                DataTable FKDataTable = null;
                FKDataTable = DataMarket.GetTableFK(TableName);
                bool checkpk = false;
                bool checkfk = false;
                foreach (DataRow drrow in tblSchema.Rows)
                {
                    checkpk = false;
                    foreach (DataRow drrowpk in tblSchemaPK.Rows)
                    {
                      
                        if (drrow["ColumnName"].ToString().ToLower() == drrowpk["Column_Name"].ToString().ToLower())
                        {
                            
                            checkpk = true;
                            break;

                        }
                    }
                    if (checkpk)
                    { }
                    else
                    {
                       
                         checkfk = false;
                        foreach (DataRow drowFK in FKDataTable.Rows)
                        {
                            if (drrow["ColumnName"].ToString().ToLower() == drowFK["ColumnName"].ToString().ToLower())
                            {
                                checkfk = true;
                                break;

                            }
                        }
                        if (checkfk)
                        {
                            continue;
                        }

                        switch (drrow["ColumnType"].ToString().ToLower())
                        {
                            case "int":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Int32\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "tinyint":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Int32\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "smallint":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Int32\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;

                            case "bigint":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Int64\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "char":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"String\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "varchar":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"String\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "nchar":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"String\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "nvarchar":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"String\" length=\"" + drrow["length"].ToString() + "\" />");

                                break;
                            case "datetime":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"DateTime\" />");

                                break;
                            case "smalldatetime":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"DateTime\" />");

                                break;
                            case "money":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Decimal\" />");

                                break;
                            case "decimal":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Decimal\" />");

                                break;
                            case "smallmoney":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Decimal\" />");

                                break;
                            case "bit":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Boolean\" />");

                                break;
                            case "uniqueidentifier":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Guid\" length=\"30\" />");

                                break;
                            case "text":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"String\" />");

                                break;
                            case "ntext":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"String\" />");

                                break;
                            case "numeric":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Decimal\" />");

                                break;
                            case "binary":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Byte[]\" />");

                                break;
                            case "float":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Double\" />");

                                break;
                            case "image":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Byte[]\" />");

                                break;
                            case "real":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Single\" />");

                                break;
                            case "sql_variant":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Object\" />");

                                break;
                            case "timestamp":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Byte[]\" />");

                                break;
                            case "varbinary":
                                DaoInterface.WriteLine("<property name=\"" + drrow["ColumnName"].ToString() + "\" column=\"" + drrow["ColumnName"].ToString() + "\" type=\"Byte[]\" />");

                                break;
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
                    foreach (DataRow drrowpk in tblSchemaPK.Rows)
                    {
                        if (drrow["ColumnName"].ToString().ToLower() == drrowpk["Column_Name"].ToString().ToLower())
                            strReadOnly = " insert=\"false\" update=\"false\"";
                    }
                    DaoInterface.WriteLine("<many-to-one name=\"" + drrow["ParentTableName"].ToString() + "\" class=\"" + (NameSpace != "" ? NameSpace + "." : "") + ClassNamePrefixion +drrow["ParentTableName"].ToString() + ", " + this.AssemblyName + "\"" + strReadOnly + ">");
                    DaoInterface.WriteLine("<column name=\"" + drrow["ColumnName"].ToString() + "\" length=\"30\" /> ");
                    DaoInterface.WriteLine("</many-to-one>");

                }
                foreach (DataRow drrow in DataMarket.TableDataSet.Tables[2].Rows)
                {
                    if (TableName.ToLower() == drrow["ParentTableName"].ToString().ToLower())
                    {
                        DaoInterface.WriteLine("<bag name=\"" + drrow["TableName"].ToString() + "\" inverse=\"true\" lazy=\"true\" cascade=\"all-delete-orphan\">");
                        DaoInterface.WriteLine("<key column=\"" + drrow["ColumnName"].ToString() + "\" />");
                        DaoInterface.WriteLine("<one-to-many class=\"" + (NameSpace != "" ? NameSpace + "." : "") + ClassNamePrefixion + drrow["TableName"].ToString() + ", " + this.AssemblyName + "\" /> ");
                        DaoInterface.WriteLine("</bag>");
                    }
                }
                #endregion
                DaoInterface.WriteLine("</class>");
                DaoInterface.WriteLine("");
                DaoInterface.WriteLine("</hibernate-mapping>");


                DaoInterface.Flush();
                DaoInterface.Close();
                DaoInterface.Dispose();




            }
            updateUi("XML Mapping files writing finished", 100);

            #endregion
        }


    }
}
