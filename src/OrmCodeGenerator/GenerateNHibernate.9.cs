using System;
using System.Data;
using System.IO;

namespace OrmCodeGenerator
{
    /// <summary>
    /// Generate NHibernate Requested Files.
    /// </summary>
    public partial class GenerateNHibernate : GenerateBase
    {
        #region Xml Config
        //XmlConfig Generator

        private void XmlGenterforOracle()
        {

            updateUi("Config files writing", 70);

            for (int n = 0; n < TablesAL.Count; n++)
            {
                string tablename = TablesAL[n].ToString();
                StreamWriter swMapper;
                if (AppCode == true)
                {
                    swMapper = new StreamWriter(OutPutFolderPath + @"\App_Code\HBMXML\" + ClassNamePrefixion + tablename + ".hbm.xml");
                }
                else
                {
                    swMapper = new StreamWriter(OutPutFolderPath + @"\HBMXML\" + ClassNamePrefixion + tablename + ".hbm.xml");
                }
                DataTable tableField = null;
                swMapper.WriteLine(@"<?xml version=""1.0"" encoding=""utf-8"" ?>");
                if (LazyInitializing == true)
                {
                    swMapper.WriteLine(@"<hibernate-mapping xmlns=""urn:nhibernate-mapping-2.2"" default-lazy=""true"">");
                }
                else
                {
                    swMapper.WriteLine(@"<hibernate-mapping xmlns=""urn:nhibernate-mapping-2.2"" default-lazy=""false"">");
                }
                string dynamicUpdateString = "";
                if (DynamicUpdate == true)
                    dynamicUpdateString = @"dynamic-update=""true""";
                swMapper.WriteLine(@"<class name=""" + NameSpace + "." + ClassNamePrefixion + tablename + @", " + AssemblyName+@""" table=""" + tablename + @""" " + dynamicUpdateString + @">");
                tableField = DataMarket.GetColumnsForOrcaleTable(tablename);
                DataTable pkStructure = DataMarket.GetTablePKOracle(tablename);
                int fieldCount = tableField.Rows.Count;

                if (pkStructure.Rows.Count > 0)
                {
                    if (pkStructure.Rows.Count == 1)
                    {
                        swMapper.WriteLine(@"<id name=""" + pkStructure.Rows[0]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[0]["Column_Name"].ToString() + @""" type=""Int32""  length=""4"" unsaved-value=""0"">");
                        swMapper.WriteLine("   <generator class=\"native\" />");
                        swMapper.WriteLine("</id>");

                    }
                    else if (pkStructure.Rows.Count > 1)
                    {
                        for (int pkc = 0; pkc < pkStructure.Rows.Count; pkc++)
                        {
                            if (pkc == 0)
                            {
                                swMapper.WriteLine(@"<id name=""" + pkStructure.Rows[0]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[0]["Column_Name"].ToString() + @""" type=""Int32"" length=""4"" unsaved-value=""0"">");
                                swMapper.WriteLine("   <generator class=\"native\" />");
                                swMapper.WriteLine("</id>");
                                swMapper.WriteLine("<composite-id>");
                                continue;
                            }
                            if (tableField.Rows.Count == 1)
                            {
                                switch (tableField.Rows[0]["ColumnName"].ToString().ToLower())
                                {
                                    case "int":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Int32"" length=""" + pkStructure.Rows[pkc]["length"].ToString() + @""" />");
                                        break;
                                    case "tinyint":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Int32"" length=""" + pkStructure.Rows[pkc]["length"].ToString() + @""" />");
                                        break;
                                    case "smallint":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Int32"" length=""" + pkStructure.Rows[pkc]["length"].ToString() + @""" />");
                                        break;
                                    case "bigint":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Int64"" length=""" + pkStructure.Rows[pkc]["length"].ToString() + @""" />");
                                        break;
                                    case "char":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" length=""" + pkStructure.Rows[pkc]["length"].ToString() + @""" />");
                                        break;
                                    case "varchar":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" length=""" + pkStructure.Rows[pkc]["length"].ToString() + @""" />");
                                        break;
                                    case "nchar":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" length=""" + pkStructure.Rows[pkc]["length"].ToString() + @""" />");
                                        break;
                                    case "nvarchar":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" length=""" + pkStructure.Rows[pkc]["length"].ToString() + @""" />");
                                        break;
                                    case "datetime":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""DateTime"" />");
                                        break;
                                    case "date":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""DateTime"" />");
                                        break;
                                    case "smalldatetime":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""DateTime"" />");
                                        break;
                                    case "money":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Decimal"" />");
                                        break;
                                    case "decimal":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Decimal"" />");
                                        break;
                                    case "smallmoney":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Decimal"" />");
                                        break;
                                    case "bit":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Boolean"" />");
                                        break;
                                    case "uniqueidentifier":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Guid"" length=""30"" />");
                                        break;
                                    case "text":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" />");
                                        break;
                                    case "varchar2":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" />");
                                        break;
                                    case "nvarchar2":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" />");
                                        break;
                                    case "ntext":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" />");
                                        break;
                                    case "numeric":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Decimal"" />");
                                        break;
                                    case "number":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Decimal"" />");
                                        break;
                                    case "binary":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type="" Byte []"" />");
                                        break;
                                    case "float":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type="" Double"" />");
                                        break;
                                    case "image":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type="" Byte []"" />");
                                        break;
                                    case "long":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type="" Byte []"" />");
                                        break;
                                    case "blob":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type="" Byte []"" />");
                                        break;
                                    case "clob":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type="" Byte []"" />");
                                        break;
                                    case "nclob":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type="" Byte []"" />");
                                        break;
                                    case "bfile":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type="" Byte []"" />");
                                        break;
                                    case "urowid":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type="" Byte []"" />");
                                        break;
                                    case "real":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type="" Single"" />");
                                        break;
                                    case "sql_variant":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type="" Object "" />");
                                        break;
                                    case "timestamp":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type="" Byte []"" />");
                                        break;
                                    case "varbinary":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type="" Byte []"" />");
                                        break;

                                }
                            }
                        }
                        swMapper.WriteLine("</composite-id>");
                    }
                }
                bool isPk = false;
                foreach (DataRow dr in tableField.Rows)
                {
                    isPk = false;
                    foreach (DataRow pkdr in pkStructure.Rows)
                    {
                        if (dr["ColumnName"].ToString().ToLower() == pkdr["Column_Name"].ToString().ToLower())
                        {
                            isPk = true;
                            break;
                        }
                    }
                    if (isPk) continue;
                    switch (dr["ColumnType"].ToString().ToLower())
                    {
                        case "int":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Int32"" length=""" + dr["length"].ToString() + @""" />");


                            break;
                        case "tinyint":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Int32"" length=""" + dr["length"].ToString() + @""" />");

                            break;
                        case "smallint":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Int32"" length=""" + dr["length"].ToString() + @""" />");

                            break;
                        case "bigint":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Int64"" length=""" + dr["length"].ToString() + @""" />");

                            break;
                        case "char":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""String"" length=""" + dr["length"].ToString() + @""" />");

                            break;
                        case "varchar":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""String"" length=""" + dr["length"].ToString() + @""" />");

                            break;
                        case "varchar2":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""String"" length=""" + dr["length"].ToString() + @""" />");

                            break;
                        case "nvarchar2":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""String"" length=""" + dr["length"].ToString() + @""" />");

                            break;
                        case "nchar":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""String"" length=""" + dr["length"].ToString() + @""" />");

                            break;
                        case "nvarchar":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""String"" length=""" + dr["length"].ToString() + @""" />");

                            break;
                        case "datetime":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""DateTime"" />");

                            break;
                        case "date":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""DateTime"" />");

                            break;
                        case "smalldatetime":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""DateTime"" />");

                            break;
                        case "money":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Decimal"" />");

                            break;
                        case "decimal":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Decimal"" />");

                            break;
                        case "smallmoney":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Decimal"" />");

                            break;
                        case "bit":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Boolean"" />");

                            break;
                        case "uniqueidentifier":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Guid"" length=""30"" />");

                            break;
                        case "text":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""String"" />");

                            break;
                        case "ntext":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""String"" />");

                            break;
                        case "numeric":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Decimal"" />");

                            break;
                        case "number":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Decimal"" />");

                            break;
                        case "binary":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type="" Byte []"" />");

                            break;
                        case "float":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type="" Double"" />");

                            break;
                        case "image":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type="" Byte []"" />");

                            break;

                        case "real":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type="" Single"" />");

                            break;
                        case "sql_variant":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type="" Object "" />");

                            break;
                        case "timestamp":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type="" Byte []"" />");

                            break;
                        case "varbinary":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type="" Byte []"" />");

                            break;


                    }
                }
                swMapper.WriteLine("</class>");
                swMapper.WriteLine("");
                swMapper.WriteLine("</hibernate-mapping>");
                swMapper.Flush();
                swMapper.Close();
                swMapper.Dispose();
                updateUi("Config files generated", 100);
            }

        }
        #endregion
    }

}
