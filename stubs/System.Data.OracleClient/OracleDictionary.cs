// Oracle's dictionary views, as the code generator's SQL reads them, over PostgreSQL's catalog: made
// (CREATE OR REPLACE) in schema oracle_dict of the connection's database and put on its search path.
using System.Collections.Generic;
using Npgsql;

namespace System.Data.OracleClient
{
    /// <summary>
    /// The dba_ views made here are granted to PUBLIC, so any login can read them, whereas Oracle's
    /// DBA_ views need catalog privileges; tab lists only tables and views, never synonyms as
    /// Oracle's TAB can.
    /// </summary>
    static class OracleDictionary
    {
        // Names upper-cased as Oracle stores them; owners are the upper-cased owning role.
        const string Ddl = @"
CREATE SCHEMA IF NOT EXISTS oracle_dict;
GRANT USAGE ON SCHEMA oracle_dict TO PUBLIC;
CREATE OR REPLACE FUNCTION oracle_dict.is_user_schema(oid) RETURNS boolean LANGUAGE sql STABLE AS
  $$ SELECT nspname NOT IN ('information_schema', 'oracle_dict') AND nspname NOT LIKE 'pg\_%' FROM pg_namespace WHERE oid = $1 $$;
CREATE OR REPLACE VIEW oracle_dict.tab AS
  SELECT upper(c.relname) AS tname, CASE c.relkind WHEN 'v' THEN 'VIEW' ELSE 'TABLE' END AS tabtype
  FROM pg_class c
  WHERE c.relkind IN ('r', 'p', 'v') AND oracle_dict.is_user_schema(c.relnamespace)
    AND pg_get_userbyid(c.relowner) = current_user;
CREATE OR REPLACE VIEW oracle_dict.all_tab_columns AS
  SELECT upper(pg_get_userbyid(c.relowner)) AS owner, upper(c.relname) AS table_name, upper(a.attname) AS column_name,
    row_number() OVER (PARTITION BY c.oid ORDER BY a.attnum)::int AS column_id, ty.data_type,
    CASE ty.data_type WHEN 'NUMBER' THEN 22 WHEN 'FLOAT' THEN 22 WHEN 'DATE' THEN 7
      WHEN 'CLOB' THEN 4000 WHEN 'BLOB' THEN 4000
      ELSE CASE WHEN ty.data_type IN ('VARCHAR2', 'CHAR') AND a.atttypmod > 4 THEN a.atttypmod - 4
        WHEN t.typlen > 0 THEN t.typlen ELSE 4000 END END AS data_length,
    CASE WHEN a.attnotnull THEN 'N' ELSE 'Y' END AS nullable
  FROM pg_class c
  JOIN pg_attribute a ON a.attrelid = c.oid AND a.attnum > 0 AND NOT a.attisdropped
  JOIN pg_type t ON t.oid = a.atttypid
  CROSS JOIN LATERAL (SELECT CASE
      WHEN t.typname IN ('numeric', 'int2', 'int4', 'int8', 'bool') THEN 'NUMBER' WHEN t.typname = 'varchar' THEN 'VARCHAR2'
      WHEN t.typname = 'bpchar' THEN 'CHAR' WHEN t.typname = 'text' THEN 'CLOB' WHEN t.typname = 'bytea' THEN 'BLOB'
      WHEN t.typname IN ('date', 'timestamp', 'timestamptz') THEN 'DATE' WHEN t.typname IN ('float4', 'float8') THEN 'FLOAT'
      ELSE upper(t.typname) END AS data_type) ty
  WHERE c.relkind IN ('r', 'p', 'v') AND oracle_dict.is_user_schema(c.relnamespace)
    AND has_any_column_privilege(c.oid, 'SELECT, INSERT, UPDATE, REFERENCES')
  ORDER BY 1, 2, 4;
CREATE OR REPLACE VIEW oracle_dict.all_tab_cols AS SELECT * FROM oracle_dict.all_tab_columns;
CREATE OR REPLACE VIEW oracle_dict.dba_constraints AS
  SELECT upper(pg_get_userbyid(c.relowner)) AS owner, upper(k.conname) AS constraint_name,
    CASE k.contype WHEN 'f' THEN 'R' ELSE upper(k.contype::text) END AS constraint_type,
    upper(pg_get_userbyid(rc.relowner)) AS r_owner, upper(r.conname) AS r_constraint_name, upper(c.relname) AS table_name,
    -- the index that enforces a primary or unique key (Oracle gives none for the other kinds)
    CASE WHEN k.contype IN ('p', 'u') THEN upper(ki.relname) END AS index_name
  FROM pg_constraint k
  JOIN pg_class c ON c.oid = k.conrelid
  LEFT JOIN pg_class rc ON rc.oid = k.confrelid
  LEFT JOIN pg_class ki ON ki.oid = k.conindid
  LEFT JOIN pg_constraint r ON k.contype = 'f' AND r.conrelid = k.confrelid AND r.conindid = k.conindid AND r.contype IN ('p', 'u')
  WHERE oracle_dict.is_user_schema(c.relnamespace);
CREATE OR REPLACE VIEW oracle_dict.dba_cons_columns AS
  SELECT upper(pg_get_userbyid(c.relowner)) AS owner, upper(k.conname) AS constraint_name, upper(c.relname) AS table_name,
    upper(a.attname) AS column_name,
    -- a foreign key column takes the position of the key column it refers to, as in Oracle
    (CASE WHEN k.contype = 'f' THEN array_position(r.conkey, k.confkey[kc.i::int]) ELSE kc.i END)::int AS position
  FROM pg_constraint k
  JOIN pg_class c ON c.oid = k.conrelid
  CROSS JOIN LATERAL unnest(k.conkey) WITH ORDINALITY AS kc(attnum, i)
  JOIN pg_attribute a ON a.attrelid = k.conrelid AND a.attnum = kc.attnum
  LEFT JOIN pg_constraint r ON k.contype = 'f' AND r.conrelid = k.confrelid AND r.conindid = k.conindid AND r.contype IN ('p', 'u')
  WHERE oracle_dict.is_user_schema(c.relnamespace);
CREATE OR REPLACE VIEW oracle_dict.dba_ind_columns AS
  SELECT upper(pg_get_userbyid(ic.relowner)) AS index_owner, upper(ic.relname) AS index_name,
    upper(pg_get_userbyid(c.relowner)) AS table_owner, upper(c.relname) AS table_name, upper(a.attname) AS column_name,
    kc.i::int AS column_position
  FROM pg_index x
  JOIN pg_class ic ON ic.oid = x.indexrelid
  JOIN pg_class c ON c.oid = x.indrelid
  CROSS JOIN LATERAL unnest(x.indkey::int2[]) WITH ORDINALITY AS kc(attnum, i)
  JOIN pg_attribute a ON a.attrelid = x.indrelid AND a.attnum = kc.attnum
  WHERE kc.i <= x.indnkeyatts AND oracle_dict.is_user_schema(c.relnamespace)
  ORDER BY 3, 4, 2, 6;
GRANT SELECT ON ALL TABLES IN SCHEMA oracle_dict TO PUBLIC;";

        static readonly HashSet<string> made = new HashSet<string>();

        // Puts oracle_dict last on the search path; makes the views once per database and process,
        // or again if they are gone, under an advisory lock so that concurrent openers don't clash.
        internal static void Attach(NpgsqlConnection conn)
        {
            bool present;
            // Opening a real Oracle connection changes no session settings; here set_config with
            // false keeps oracle_dict on the search path for the whole session, after the caller's
            // own schemas, so those win on a name clash.
            using (var cmd = new NpgsqlCommand("SELECT set_config('search_path', current_setting('search_path') || ', oracle_dict', false), to_regclass('oracle_dict.dba_ind_columns') IS NOT NULL", conn))
            using (var reader = cmd.ExecuteReader())
            {
                reader.Read();
                present = reader.GetBoolean(1);
            }
            string key = conn.Host + ":" + conn.Port + "/" + conn.Database;
            lock (made)
            {
                if (present && made.Contains(key))
                    return;
                // Unlike Oracle's Open, which only logs in, this runs DDL in the target database,
                // so the login needs the rights to create and replace these objects.
                using (var tx = conn.BeginTransaction())
                {
                    using (var cmd = new NpgsqlCommand("SELECT pg_advisory_xact_lock(hashtext('oracle_dict'))", conn, tx))
                        cmd.ExecuteNonQuery();
                    using (var cmd = new NpgsqlCommand(Ddl, conn, tx))
                        cmd.ExecuteNonQuery();
                    tx.Commit();
                }
                made.Add(key);
            }
        }
    }
}
