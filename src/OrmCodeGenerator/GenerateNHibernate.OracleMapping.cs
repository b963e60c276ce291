/*
 * Writes one NHibernate XML mapping file per table in TablesAL, named ClassNamePrefixion plus the
 * table name plus .hbm.xml. For each table it reads the column list and the primary-key rows from
 * DataMarket and writes the hibernate-mapping root and the class element. It then writes an id
 * element for a one-column key, or a composite-id for a key of several columns, followed by one
 * property element for each remaining column. Database type names are lowercased and turned into
 * NHibernate type names through switch statements. LazyInitializing, DynamicUpdate, NameSpace and
 * AssemblyName shape the header attributes, and AppCode picks the output subfolder.
 */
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

            // Progress goes to updateUi twice: once with 70 before any file is written, and once
            // with 100 after the loop ends. No per-table progress is sent from this method.
            updateUi("Config files writing", 70);

            // Each entry of TablesAL is turned into text with ToString. That one string is then
            // used as the file name part, the class name part and the table attribute, so all
            // three always agree.
            for (int n = 0; n < TablesAL.Count; n++)
            {
                string tablename = TablesAL[n].ToString();
                // The writer is opened at the start of each iteration and closed at its end, so
                // each mapping file is finished before the next table's file is opened.
                StreamWriter swMapper;
                // AppCode chooses between App_Code\HBMXML and HBMXML under OutPutFolderPath.
                // StreamWriter overwrites an existing file of the same name, and it throws if the
                // folder does not exist, so the subfolder has to be there before this method runs.
                if (AppCode == true)
                {
                    // For example, with OutPutFolderPath set to out, an empty ClassNamePrefixion
                    // and table EMP, this branch opens out\App_Code\HBMXML\EMP.hbm.xml.
                    swMapper = new StreamWriter(OutPutFolderPath + @"\App_Code\HBMXML\" + ClassNamePrefixion + tablename + ".hbm.xml");
                }
                else
                {
                    swMapper = new StreamWriter(OutPutFolderPath + @"\HBMXML\" + ClassNamePrefixion + tablename + ".hbm.xml");
                }
                // Assigned from DataMarket a few lines below. Its rows are read through the
                // ColumnName, ColumnType and length columns.
                DataTable tableField = null;
                // The XML declaration has to be written first, ahead of the hibernate-mapping
                // root, for the file to be well-formed XML.
                swMapper.WriteLine(@"<?xml version=""1.0"" encoding=""utf-8"" ?>");
                // default-lazy follows LazyInitializing. The class generator reads the same flag
                // to make properties virtual, which NHibernate proxies need when lazy loading is
                // on.
                if (LazyInitializing == true)
                {
                    swMapper.WriteLine(@"<hibernate-mapping xmlns=""urn:nhibernate-mapping-2.2"" default-lazy=""true"">");
                }
                else
                {
                    swMapper.WriteLine(@"<hibernate-mapping xmlns=""urn:nhibernate-mapping-2.2"" default-lazy=""false"">");
                }
                // Stays empty unless DynamicUpdate is set. The class element therefore gets either
                // no dynamic-update attribute at all or dynamic-update set to true; false is never
                // written out.
                string dynamicUpdateString = "";
                if (DynamicUpdate == true)
                    dynamicUpdateString = @"dynamic-update=""true""";
                // The name attribute is an assembly-qualified class name. It is built from
                // NameSpace and a dot (only when NameSpace is not empty), then ClassNamePrefixion
                // and the table name, then a comma and AssemblyName. With NameSpace Model, an
                // empty prefix, table EMP and AssemblyName App, the result is name "Model.EMP,
                // App" and table "EMP". This has to match the class name that the persistent-class
                // generator writes.
                swMapper.WriteLine(@"<class name=""" + (NameSpace != "" ? NameSpace + "." : "") + ClassNamePrefixion + tablename + @", " + AssemblyName+@""" table=""" + tablename + @""" " + dynamicUpdateString + @">");
                tableField = DataMarket.GetColumnsForOrcaleTable(tablename);
                // Key rows give the column under Column_Name, while column rows use ColumnName.
                // Every key test below therefore compares the two names after lowercasing, so the
                // key table and the column list may differ in case.
                DataTable pkStructure = DataMarket.GetTablePKOracle(tablename);

                // A table with no key rows gets neither an id nor a composite-id, and every one of
                // its columns is written as an ordinary property.
                if (pkStructure.Rows.Count > 0)
                {
                    // One-column key. The column list is scanned for the row whose ColumnName
                    // matches the key name, ignoring case, and that row's ColumnType decides the
                    // id type and the generator.
                    if (pkStructure.Rows.Count == 1)
                    {
                        foreach (DataRow pkColumn in tableField.Rows)
                        {
                            // Columns that do not match are skipped, so only the key column
                            // reaches the switch. The name and column attributes use the spelling
                            // from the key rows, not the spelling from the column list.
                            if (pkColumn["ColumnName"].ToString().ToLower() != pkStructure.Rows[0]["Column_Name"].ToString().ToLower())
                                continue;
                            switch (pkColumn["ColumnType"].ToString().ToLower())
                            {
                                // Character key types map to String with the column's length and
                                // an assigned generator. Under that generator the application must
                                // set the key value itself before saving.
                                case "char":
                                case "nchar":
                                case "varchar":
                                case "varchar2":
                                case "nvarchar":
                                case "nvarchar2":
                                    swMapper.WriteLine(@"<id name=""" + pkStructure.Rows[0]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[0]["Column_Name"].ToString() + @""" type=""String"" length=""" + pkColumn["length"].ToString() + @""">");
                                    swMapper.WriteLine("   <generator class=\"assigned\" />");
                                    break;
                                // Numeric key types map to Decimal with a native generator and
                                // unsaved-value 0. NHibernate then treats an entity whose key is
                                // still 0 as new and produces the key through its native strategy.
                                // The length written here is the column's own length value.
                                case "number":
                                case "numeric":
                                case "decimal":
                                    swMapper.WriteLine(@"<id name=""" + pkStructure.Rows[0]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[0]["Column_Name"].ToString() + @""" type=""Decimal""  length=""" + pkColumn["length"].ToString() + @""" unsaved-value=""0"">");
                                    swMapper.WriteLine("   <generator class=\"native\" />");
                                    break;
                                // Any other key type, including int or a name not listed here,
                                // falls back to Int32 with a fixed length of 4, a native generator
                                // and unsaved-value 0. The column's own length is not used.
                                default:
                                    swMapper.WriteLine(@"<id name=""" + pkStructure.Rows[0]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[0]["Column_Name"].ToString() + @""" type=""Int32""  length=""4"" unsaved-value=""0"">");
                                    swMapper.WriteLine("   <generator class=\"native\" />");
                                    break;
                            }
                        }
                        // Closes the id element opened by whichever switch branch ran. The id and
                        // its generator are written before any property, as the NHibernate mapping
                        // schema requires.
                        swMapper.WriteLine("</id>");

                    }
                    else if (pkStructure.Rows.Count > 1)
                    {
                        // Key of several columns. Key rows are visited in the order DataMarket
                        // returns them, and that order becomes the order of the key-property
                        // elements inside composite-id.
                        for (int pkc = 0; pkc < pkStructure.Rows.Count; pkc++)
                        {
                            // The opening tag is written only for the first key row, and the
                            // closing tag only after the loop. One composite-id element therefore
                            // wraps all the key-property lines.
                            if (pkc == 0)
                            {
                                swMapper.WriteLine("<composite-id>");
                            }
                            // For each key row the whole column list is scanned again to find that
                            // column's type. With k key columns and c columns this costs k times c
                            // name comparisons.
                            foreach (DataRow pkColumn in tableField.Rows)
                            {
                                if (pkColumn["ColumnName"].ToString().ToLower() != pkStructure.Rows[pkc]["Column_Name"].ToString().ToLower())
                                    continue;
                                // This switch has no default branch. A key column whose lowercased
                                // type is none of the listed names gets no key-property line.
                                switch (pkColumn["ColumnType"].ToString().ToLower())
                                {
                                    // int, integer, tinyint and smallint all map to Int32, and
                                    // only bigint maps to Int64. These types and the char,
                                    // varchar, nchar and nvarchar branches carry the column
                                    // length; the other branches leave it out.
                                    case "int":
                                    case "integer":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Int32"" length=""" + pkColumn["length"].ToString() + @""" />");
                                        break;
                                    case "tinyint":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Int32"" length=""" + pkColumn["length"].ToString() + @""" />");
                                        break;
                                    case "smallint":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Int32"" length=""" + pkColumn["length"].ToString() + @""" />");
                                        break;
                                    case "bigint":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Int64"" length=""" + pkColumn["length"].ToString() + @""" />");
                                        break;
                                    case "char":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" length=""" + pkColumn["length"].ToString() + @""" />");
                                        break;
                                    case "varchar":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" length=""" + pkColumn["length"].ToString() + @""" />");
                                        break;
                                    case "nchar":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" length=""" + pkColumn["length"].ToString() + @""" />");
                                        break;
                                    case "nvarchar":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" length=""" + pkColumn["length"].ToString() + @""" />");
                                        break;
                                    case "datetime":
                                        // Date and time types (datetime, date, smalldatetime, and
                                        // timestamp further down) map to DateTime with no length.
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""DateTime"" />");
                                        break;
                                    case "date":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""DateTime"" />");
                                        break;
                                    case "smalldatetime":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""DateTime"" />");
                                        break;
                                    // money, decimal, smallmoney, numeric and number all map to
                                    // Decimal with no length.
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
                                    // uniqueidentifier maps to Guid with a fixed length of 30
                                    // instead of the column's own length.
                                    case "uniqueidentifier":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Guid"" length=""30"" />");
                                        break;
                                    case "text":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" />");
                                        break;
                                    // rowid and varchar2 share one branch and are written as
                                    // String without a length attribute. nvarchar2, ntext, long,
                                    // clob and nclob are also written as String without a length.
                                    case "rowid":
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
                                    // For example, a key column typed NUMBER is lowercased to
                                    // number and written as a key-property of type Decimal with no
                                    // length.
                                    case "number":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Decimal"" />");
                                        break;
                                    // binary, image, blob, raw, bfile, urowid and varbinary all
                                    // map to Byte[]. float maps to Double, real to Single and
                                    // sql_variant to Object.
                                    case "binary":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Byte[]"" />");
                                        break;
                                    case "float":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Double"" />");
                                        break;
                                    case "image":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Byte[]"" />");
                                        break;
                                    case "long":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" />");
                                        break;
                                    case "blob":
                                    case "raw":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Byte[]"" />");
                                        break;
                                    case "clob":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" />");
                                        break;
                                    case "nclob":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""String"" />");
                                        break;
                                    case "bfile":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Byte[]"" />");
                                        break;
                                    case "urowid":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Byte[]"" />");
                                        break;
                                    case "real":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Single"" />");
                                        break;
                                    case "sql_variant":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Object"" />");
                                        break;
                                    case "timestamp":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""DateTime"" />");
                                        break;
                                    case "varbinary":
                                        swMapper.WriteLine(@"<key-property name=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" column=""" + pkStructure.Rows[pkc]["Column_Name"].ToString() + @""" type=""Byte[]"" />");
                                        break;

                                }
                            }
                        }
                        swMapper.WriteLine("</composite-id>");
                    }
                }
                // isPk is reset for every column and set when the column name matches any key row,
                // ignoring case. Key columns were already written as the id or as key-property
                // lines, so they are skipped here and appear only once in the mapping.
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
                    // Property types follow the same lowercased-name table as the composite key,
                    // again with no default branch, so a column of an unlisted type is left out of
                    // the mapping. Example: a column SAL with ColumnType NUMBER becomes a property
                    // whose name and column are both SAL and whose type is Decimal.
                    switch (dr["ColumnType"].ToString().ToLower())
                    {
                        case "int":
                        case "integer":
                            // Integer types, plus the text types char, varchar, varchar2,
                            // nvarchar2, nchar and nvarchar, copy the length value from the column
                            // row. For every property, the name attribute and the column attribute
                            // are both the raw ColumnName.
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
                        // Large-text and row-id types share one branch that maps them to String
                        // without a length. ntext gets the same output in its own branch just
                        // below.
                        case "clob":
                        case "nclob":
                        case "long":
                        case "rowid":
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
                        // The binary types blob, raw, bfile, urowid and binary share the Byte[]
                        // branch. image and varbinary give the same type in their own branches.
                        case "blob":
                        case "raw":
                        case "bfile":
                        case "urowid":
                        case "binary":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Byte[]"" />");

                            break;
                        case "float":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Double"" />");

                            break;
                        case "image":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Byte[]"" />");

                            break;

                        case "real":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Single"" />");

                            break;
                        case "sql_variant":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Object"" />");

                            break;
                        // timestamp maps to DateTime, the same as date, datetime and
                        // smalldatetime.
                        case "timestamp":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""DateTime"" />");

                            break;
                        case "varbinary":
                            swMapper.WriteLine(@"<property name=""" + dr["ColumnName"].ToString() + @""" column=""" + dr["ColumnName"].ToString() + @""" type=""Byte[]"" />");

                            break;


                    }
                }
                // The class element and the root element are closed only after all properties are
                // written. Flush, Close and Dispose then release the file before the next table's
                // writer is created.
                swMapper.WriteLine("</class>");
                swMapper.WriteLine("");
                swMapper.WriteLine("</hibernate-mapping>");
                swMapper.Flush();
                swMapper.Close();
                swMapper.Dispose();
            }
            // Sent only after every table's mapping file has been written and closed.
            updateUi("Config files generated", 100);

        }
        #endregion
    }

}
