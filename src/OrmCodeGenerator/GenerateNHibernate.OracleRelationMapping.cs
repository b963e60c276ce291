/*
 * Writes one NHibernate XML mapping file per table in TablesAL, building each one from Oracle
 * schema metadata that DataMarket returns as DataTables. For each table it writes the class
 * header, then the identifier, then the plain properties, then a many-to-one for each foreign-key
 * column of the table, then a bag for each foreign key elsewhere in the schema that points at the
 * table. Column rows use the field "ColumnName" while primary-key rows use "Column_Name", and
 * every name match lowercases both sides. Progress is reported through updateUi before and after
 * the loop.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Data.SqlTypes;
using System.IO;

namespace OrmCodeGenerator
{
    public partial class GenerateNHibernate : GenerateBase
    {
        /// <summary>
        /// Walks TablesAL in order and fully writes and closes each table's file before moving to
        /// the next table. It reads the shared settings AppCode, OutPutFolderPath,
        /// ClassNamePrefixion, NameSpace, AssemblyName, LazyInitializing, DynamicUpdate and UID, so
        /// they must be set before the call. An empty TablesAL produces no files, but both progress
        /// updates are still sent.
        /// </summary>
        public void GenerateXMLforOracleRelation()
        {
            // Reports 62 as the progress value when writing begins, and 100 once the loop below
            // has finished.
            updateUi("XML Mapping files writing ", 62);
            // One pass per table, and each pass creates or overwrites exactly one .hbm.xml file.
            for (int tableIndex = 0; tableIndex < TablesAL.Count; tableIndex++)
            {
                // The table name is used as written for the file name, the class name and the
                // table attribute, and in lowercase for every comparison below.
                string tableName = TablesAL[tableIndex].ToString();
                //Create XML File
                StreamWriter xmlFile;
                // AppCode selects the App_Code\HBMXML subfolder instead of HBMXML. For example,
                // prefix "Cls" and table "ORDERS" give ...\HBMXML\ClsORDERS.hbm.xml. The folder is
                // not created here, so it must already exist or the StreamWriter constructor
                // throws.
                if (AppCode)
                {
                    xmlFile = new StreamWriter(OutPutFolderPath + "\\App_Code\\HBMXML\\" + ClassNamePrefixion + tableName + ".hbm.xml");
                }
                else
                {
                    xmlFile = new StreamWriter(OutPutFolderPath + "\\HBMXML\\" + ClassNamePrefixion + tableName + ".hbm.xml");
                }
                // Filled from DataMarket after the class header has been written, then reused for
                // the id, property and primary-key matching passes below.
                DataTable tableColumns = null;
                // The file is opened with StreamWriter's default encoding and this declaration
                // names utf-8 to match it.
                xmlFile.WriteLine("<?xml version=\"1.0\" encoding=\"utf-8\" ?>");
                // LazyInitializing sets default-lazy for every class and association in the file
                // that does not set lazy itself. The bags below always set lazy="true", whatever
                // this flag says.
                if (LazyInitializing)
                {
                    xmlFile.WriteLine("<hibernate-mapping xmlns=\"urn:nhibernate-mapping-2.2\" default-lazy=\"true\">");
                }
                else
                {
                    xmlFile.WriteLine("<hibernate-mapping xmlns=\"urn:nhibernate-mapping-2.2\" default-lazy=\"false\">");
                }
                // Stays empty when DynamicUpdate is off, so the class element then carries no
                // dynamic-update attribute at all.
                string dynamicUpdate = "";
                if (DynamicUpdate)
                    dynamicUpdate = "dynamic-update=\"true\"";
                // The class name is qualified with NameSpace only when it is non-empty. For
                // example, NameSpace "Model", prefix "Cls", table "ORDERS" and assembly "App" give
                // name="Model.ClsORDERS, App", and an empty NameSpace gives "ClsORDERS, App". The
                // table attribute takes the raw table name.
                xmlFile.WriteLine("<class name=\"" + (NameSpace != "" ? NameSpace + "." : "") + ClassNamePrefixion + tableName + ", " + AssemblyName + "\" table=\"" + tableName + "\" " + dynamicUpdate + ">");
                // Each column row supplies ColumnName, ColumnType and length, and all the id,
                // key-property and property elements below are built from these fields.
                tableColumns = DataMarket.GetColumnsForOrcaleTable(tableName);
                // The number of primary-key rows chooses the identifier form. One row gives an id
                // element, more than one gives a composite-id, and zero rows write no identifier
                // at all.
                DataTable PrimaryKeys;
                //Gettting the Primary keys of the table 
                PrimaryKeys = DataMarket.GetTablePKOracle(tableName);
                // Every non-key column then still goes through the property pass below.
                if (PrimaryKeys.Rows.Count > 0)
                {
                    // The single-key path scans every column row for the one whose name matches
                    // the key column, ignoring case.
                    if (PrimaryKeys.Rows.Count == 1)
                    {
                        // Any column that does not match the key is skipped, so only the key
                        // column's own type drives the id element.
                        foreach (DataRow pkColumn in tableColumns.Rows)
                        {
                            // The comparison is case-insensitive because both sides are
                            // lowercased; the key name then goes into both name and column exactly
                            // as the primary-key row spells it.
                            if (pkColumn["ColumnName"].ToString().ToLower() != PrimaryKeys.Rows[0]["Column_Name"].ToString().ToLower())
                                continue;
                            // The lowercased column type picks the id's type and generator
                            // strategy.
                            switch (pkColumn["ColumnType"].ToString().ToLower())
                            {
                                // Character types get a String id whose length comes from the
                                // column row, with an assigned generator, so the application must
                                // set the key value before saving.
                                case "char":
                                case "nchar":
                                case "varchar":
                                case "varchar2":
                                case "nvarchar":
                                case "nvarchar2":
                                    xmlFile.WriteLine("<id name=\"" + PrimaryKeys.Rows[0]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[0]["Column_Name"].ToString() + "\" type=\"String\" length=\"" + pkColumn["length"].ToString() + "\">");
                                    xmlFile.WriteLine("   <generator class=\"assigned\" />");
                                    break;
                                // Numeric types get a Decimal id with a native generator.
                                // unsaved-value="0" means an entity whose key is still 0 is
                                // treated as new.
                                case "number":
                                case "numeric":
                                case "decimal":
                                    xmlFile.WriteLine("<id name=\"" + PrimaryKeys.Rows[0]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[0]["Column_Name"].ToString() + "\" type=\"Decimal\"  length=\"" + pkColumn["length"].ToString() + "\" unsaved-value=\"0\">");
                                    xmlFile.WriteLine("   <generator class=\"native\" />");
                                    break;
                                // Any other type, dates included, is written as a four-byte Int32
                                // id with a native generator, whatever the column's real length.
                                default:
                                    xmlFile.WriteLine("<id name=\"" + PrimaryKeys.Rows[0]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[0]["Column_Name"].ToString() + "\" type=\"Int32\"  length=\"4\" unsaved-value=\"0\">");
                                    xmlFile.WriteLine("   <generator class=\"native\" />");
                                    break;
                            }
                        }
                        // Closes the id element that one of the switch cases above opened.
                        xmlFile.WriteLine("</id>");
                    }
                    else if (PrimaryKeys.Rows.Count > 1)
                    {
                        // Composite keys are emitted in the order of the primary-key rows. For
                        // each key row the inner loop finds the matching column to read its type
                        // and length.
                        for (int i = 0; i < PrimaryKeys.Rows.Count; i++)
                        {
                            // The composite-id opening tag is written once, on the first key row,
                            // before any key-property.
                            if (i == 0)
                            {
                                xmlFile.WriteLine("<composite-id>");
                            }
                            // Every column row is scanned for each key row, so this step costs key
                            // count times column count comparisons.
                            foreach (DataRow pkColumn in tableColumns.Rows)
                            {
                                // Name matching ignores case, the same way as in the single-key
                                // path.
                                if (pkColumn["ColumnName"].ToString().ToLower() == PrimaryKeys.Rows[i]["Column_Name"].ToString().ToLower())
                                {
                                    // This type map matches the property map further down. The
                                    // integer and character types carry the column's length, while
                                    // dates, decimals, binaries and the remaining types are
                                    // written without a length attribute.
                                    switch (pkColumn["ColumnType"].ToString().ToLower())
                                    {
                                        // int and integer map to Int32 with the column's length;
                                        // tinyint and smallint below are also widened to Int32,
                                        // and bigint maps to Int64.
                                        case "int":
                                        case "integer":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Int32\" length=\"" + pkColumn["length"].ToString() + "\" />");
                                            break;
                                        case "tinyint":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Int32\" length=\"" + pkColumn["length"].ToString() + "\" />");
                                            break;
                                        case "smallint":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Int32\" length=\"" + pkColumn["length"].ToString() + "\" />");
                                            break;
                                        case "bigint":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Int64\" length=\"" + pkColumn["length"].ToString() + "\" />");
                                            break;
                                        case "char":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"String\" length=\"" + pkColumn["length"].ToString() + "\" />");
                                            break;
                                        case "varchar":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"String\" length=\"" + pkColumn["length"].ToString() + "\" />");
                                            break;
                                        case "nchar":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"String\" length=\"" + pkColumn["length"].ToString() + "\" />");
                                            break;
                                        case "nvarchar":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"String\" length=\"" + pkColumn["length"].ToString() + "\" />");
                                            break;
                                        // datetime, date, smalldatetime and, further down,
                                        // timestamp all map to DateTime.
                                        case "datetime":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"DateTime\" />");
                                            break;
                                        case "date":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"DateTime\" />");
                                            break;
                                        case "smalldatetime":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"DateTime\" />");
                                            break;
                                        case "money":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Decimal\" />");
                                            break;
                                        case "decimal":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Decimal\" />");
                                            break;
                                        case "smallmoney":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Decimal\" />");
                                            break;
                                        case "bit":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Boolean\" />");
                                            break;
                                        // uniqueidentifier maps to Guid with a fixed length of 30,
                                        // the same as in the property map.
                                        case "uniqueidentifier":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Guid\" length=\"30\" />");
                                            break;
                                        case "text":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"String\" />");
                                            break;
                                        // rowid and varchar2 key parts become String without a
                                        // length, unlike the single-key path, which passes the
                                        // length for varchar2.
                                        case "rowid":
                                        case "varchar2":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"String\" />");
                                            break;
                                        case "nvarchar2":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"String\" />");
                                            break;
                                        case "ntext":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"String\" />");
                                            break;
                                        case "numeric":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Decimal\" />");
                                            break;
                                        case "number":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Decimal\" />");
                                            break;
                                        case "binary":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");
                                            break;
                                        case "float":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Double\" />");
                                            break;
                                        case "image":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");
                                            break;
                                        // long, clob and nclob map to String here, while blob,
                                        // raw, bfile and urowid map to Byte[].
                                        case "long":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"String\" />");
                                            break;
                                        case "blob":
                                        case "raw":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");
                                            break;
                                        case "clob":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"String\" />");
                                            break;
                                        case "nclob":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"String\" />");
                                            break;
                                        case "bfile":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");
                                            break;
                                        case "urowid":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");
                                            break;
                                        case "real":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Single\" />");
                                            break;
                                        // sql_variant maps to Object; real maps to Single and
                                        // float to Double.
                                        case "sql_variant":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Object\" />");
                                            break;
                                        case "timestamp":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"DateTime\" />");
                                            break;
                                        case "varbinary":
                                            xmlFile.WriteLine("<key-property name=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" column=\"" + PrimaryKeys.Rows[i]["Column_Name"].ToString() + "\" type=\"Byte[]\" />");
                                            break;
                                    }
                                }
                            }
                        }
                        // The closing tag is written after every key row has been handled,
                        // including rows whose column type matched no case and so wrote no
                        // key-property.
                        xmlFile.WriteLine("</composite-id>");
                    }
                }
                DataTable FKDataTable = null;
                // The foreign keys of the current table decide which columns are left out of the
                // plain property pass and later become many-to-one elements. Each row supplies
                // ColumnName and ParentTableName.
                FKDataTable = DataMarket.GetTableFKOracle(tableName);
                bool isPKCurrentFlag;
                bool isFKCurrentFlag;
                // The property pass writes one property for each column that is neither a key
                // column nor a foreign-key column and whose type appears in the switch.
                foreach (DataRow dr in tableColumns.Rows)
                {
                    //  at this stga there are table columns
                    isPKCurrentFlag = false;
                    //All other Primary Key Columns foreach loop
                    foreach (DataRow prDataRow in PrimaryKeys.Rows)
                    {
                        // Key columns are already mapped by the id or composite-id element, so any
                        // case-insensitive match here marks the column and stops the scan.
                        if (dr["ColumnName"].ToString().ToLower() == prDataRow["Column_Name"].ToString().ToLower())
                        {
                            isPKCurrentFlag = true;
                            break;
                        }
                    }
                    // Skipping the key column prevents the same column from being mapped twice
                    // inside one class.
                    if (isPKCurrentFlag)
                        continue;
                    // check is FK
                    isFKCurrentFlag = false;
                    // A foreign-key column is mapped through its many-to-one element, so writing a
                    // plain property for it as well would map the column twice.
                    foreach (DataRow fkDataRow in FKDataTable.Rows)
                    {
                        if (dr["ColumnName"].ToString().ToLower() == fkDataRow["ColumnName"].ToString().ToLower())
                        {
                            isFKCurrentFlag = true;
                            break;
                        }
                    }
                    // Foreign-key columns that are also key columns were already skipped by the
                    // key check above.
                    if (isFKCurrentFlag)
                        continue;
                    #region For any other column in the table
                    // A type that matches no case falls through the switch and writes nothing, so
                    // that column is absent from the mapping.
                    switch (dr["ColumnType"].ToString().ToLower())
                    {
                        // Integer family: int and integer map to Int32, tinyint and smallint are
                        // widened to Int32, and bigint maps to Int64. Each carries the length
                        // value from the column row.
                        case "int":
                        case "integer":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Int32\" length=\"" + dr["length"].ToString() + "\" />");
                            break;
                        case "tinyint":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Int32\" length=\"" + dr["length"].ToString() + "\" />");
                            break;
                        case "smallint":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Int32\" length=\"" + dr["length"].ToString() + "\" />");
                            break;
                        case "bigint":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Int64\" length=\"" + dr["length"].ToString() + "\" />");
                            break;
                        // char, varchar, varchar2, nvarchar2, nchar and nvarchar all map to String
                        // with the column row's length, unlike the single-key path, where
                        // character types get an assigned generator.
                        case "char":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"String\" length=\"" + dr["length"].ToString() + "\" />");
                            break;
                        case "varchar":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"String\" length=\"" + dr["length"].ToString() + "\" />");
                            break;
                        case "varchar2":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"String\" length=\"" + dr["length"].ToString() + "\" />");
                            break;
                        case "nvarchar2":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"String\" length=\"" + dr["length"].ToString() + "\" />");
                            break;
                        case "nchar":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"String\" length=\"" + dr["length"].ToString() + "\" />");
                            break;
                        case "nvarchar":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"String\" length=\"" + dr["length"].ToString() + "\" />");
                            break;
                        // Date types and, further down, timestamp map to DateTime without a
                        // length.
                        case "datetime":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"DateTime\" />");
                            break;
                        case "date":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"DateTime\" />");
                            break;
                        case "smalldatetime":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"DateTime\" />");
                            break;
                        case "money":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Decimal\" />");
                            break;
                        case "decimal":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Decimal\" />");
                            break;
                        case "smallmoney":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Decimal\" />");
                            break;
                        case "bit":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Boolean\" />");
                            break;
                        // uniqueidentifier gets Guid with a fixed length of 30 rather than the
                        // column's own length.
                        case "uniqueidentifier":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Guid\" length=\"30\" />");
                            break;
                        // Large-text and row-identifier types (clob, nclob, long, rowid, text) map
                        // to String with no length attribute.
                        case "clob":
                        case "nclob":
                        case "long":
                        case "rowid":
                        case "text":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"String\" />");
                            break;
                        case "ntext":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"String\" />");
                            break;
                        case "numeric":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Decimal\" />");
                            break;
                        case "number":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Decimal\" />");
                            break;
                        // Binary and locator types (blob, raw, bfile, urowid, binary) map to
                        // Byte[] with no length attribute.
                        case "blob":
                        case "raw":
                        case "bfile":
                        case "urowid":
                        case "binary":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Byte[]\" />");
                            break;
                        case "float":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Double\" />");
                            break;
                        case "image":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Byte[]\" />");
                            break;
                        case "real":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Single\" />");
                            break;
                        case "sql_variant":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Object\" />");
                            break;
                        // timestamp is read as DateTime here, the same mapping the composite-key
                        // path uses.
                        case "timestamp":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"DateTime\" />");
                            break;
                        case "varbinary":
                            xmlFile.WriteLine("<property name=\"" + dr["ColumnName"].ToString() + "\" column=\"" + dr["ColumnName"].ToString() + "\" type=\"Byte[]\" />");
                            break;
                    }
                    #endregion
                }
                // One many-to-one is written for each foreign-key row, named after the parent
                // table and pointing at the parent's generated class. For example, parent
                // "CUSTOMERS" with prefix "Cls" gives class "ClsCUSTOMERS, App".
                foreach (DataRow fkDataRow in FKDataTable.Rows)
                {
                    // A key column is written through the id, so its many-to-one only reads it.
                    string readOnly = "";
                    // A foreign-key column that is also part of the key gets insert="false"
                    // update="false". The column is then written through the id, and the
                    // association only reads it, so NHibernate does not see the column mapped as
                    // writable twice. The loop does not break, but every match sets the same
                    // value.
                    foreach (DataRow pkRow in PrimaryKeys.Rows)
                    {
                        if (fkDataRow["ColumnName"].ToString().ToLower() == pkRow["Column_Name"].ToString().ToLower())
                            readOnly = " insert=\"false\" update=\"false\"";
                    }
                    // The many-to-one name is the raw parent table name, so two foreign keys to
                    // the same parent produce two elements with the same name.
                    xmlFile.WriteLine("<many-to-one name=\"" + fkDataRow["ParentTableName"].ToString() + "\" class=\"" + (NameSpace != "" ? NameSpace + "." : "") + ClassNamePrefixion + fkDataRow["ParentTableName"].ToString() + ", " + AssemblyName + "\"" + readOnly + ">");
                    // The column length is fixed at 30 rather than taken from the column row.
                    xmlFile.WriteLine("<column name=\"" + fkDataRow["ColumnName"].ToString() + "\" length=\"30\" /> ");
                    xmlFile.WriteLine("</many-to-one>");
                }
                //Generating Bag class members 
                DataTable allFKDataTable = DataMarket.GetAllTableFKOracle(UID.ToUpper());
                // The foreign keys of the whole schema, named by UID in uppercase, are fetched
                // once per table, and each row whose ParentTableName is the current table becomes
                // a collection on this class.
                foreach (DataRow dr in allFKDataTable.Rows)
                {
                    // Parent names are compared in lowercase, so a parent table name that differs
                    // only in case still matches.
                    if (tableName.ToLower() == dr["ParentTableName"].ToString().ToLower())
                    {
                        // The bag is named after the child table. inverse="true" leaves the
                        // child's many-to-one in charge of the foreign-key column, and
                        // all-delete-orphan cascades saves and deletes to the children and removes
                        // children taken out of the bag.
                        xmlFile.WriteLine("<bag name=\"" + dr["TableName"].ToString() + "\" inverse=\"true\" lazy=\"true\" cascade=\"all-delete-orphan\">");
                        // The key column is the child table's foreign-key column, which is the
                        // same column the child's many-to-one writes.
                        xmlFile.WriteLine("<key column=\"" + dr["ColumnName"].ToString() + "\" />");
                        // The child class name is qualified the same way as the class element at
                        // the top of the file, so both must use the same NameSpace, prefix and
                        // assembly.
                        xmlFile.WriteLine("<one-to-many class=\"" + (NameSpace != "" ? NameSpace + "." : "") + ClassNamePrefixion + dr["TableName"].ToString() + ", " + AssemblyName + "\" /> ");
                        xmlFile.WriteLine("</bag>");
                    }
                }
                // Closing the class and the hibernate-mapping elements completes the XML document
                // for this table.
                xmlFile.WriteLine("</class>");
                xmlFile.WriteLine("");
                xmlFile.WriteLine("</hibernate-mapping>");
                // Flush and Close write any buffered text to disk before the next table's file is
                // opened. An exception anywhere above skips these calls and leaves the file open
                // and unfinished.
                xmlFile.Flush();
                xmlFile.Close();
                xmlFile.Dispose();
            }
            // Sent once after every table has been written, setting the progress to 100.
            updateUi("XML Mapping files writing finished", 100);
        }
    }
}
