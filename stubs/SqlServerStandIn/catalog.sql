-- SQL Server stand-in: SQL Server's catalog (sys.* and the SQL Server 2000 dbo.* tables) as views
-- and functions over PostgreSQL's own catalog. Run on each login, in a transaction that holds an
-- advisory lock, so every object is created with CREATE OR REPLACE / IF NOT EXISTS.
CREATE SCHEMA IF NOT EXISTS sys;
CREATE SCHEMA IF NOT EXISTS dbo;

-- SQL Server's type names and xtype numbers; pgname is the PostgreSQL type each one stands for.
-- timestamptz is read as timestamp: SQL Server 2000/2005 have no zoned type. sysname has nvarchar's
-- xtype, as in SQL Server; no PostgreSQL type maps to nvarchar, so no user column joins to it.
-- tinyint and rowversion (SQL Server's timestamp) have no PostgreSQL type: a database stands them
-- in with domains of those names.
CREATE OR REPLACE VIEW sys.systypes AS
SELECT t.name::text AS name, t.xtype::smallint AS xtype, t.pgname::name AS pgname
FROM (VALUES ('int', 56, 'int4'), ('smallint', 52, 'int2'), ('bigint', 127, 'int8'),
    ('decimal', 106, 'numeric'), ('real', 59, 'float4'), ('float', 62, 'float8'),
    ('money', 60, 'money'), ('bit', 104, 'bool'), ('char', 175, 'bpchar'),
    ('varchar', 167, 'varchar'), ('text', 35, 'text'), ('varbinary', 165, 'bytea'),
    ('datetime', 61, 'timestamp'), ('smalldatetime', 58, 'date'), ('uniqueidentifier', 36, 'uuid'), ('sysname', 231, NULL),
    ('tinyint', 48, 'tinyint'), ('timestamp', 189, 'rowversion'), ('xml', 241, 'xml'))
    AS t(name, xtype, pgname);

-- The user's tables ('U'), views ('V'), foreign keys ('F') and primary keys ('PK'): everything
-- outside sys, dbo and PostgreSQL's own schemas. PostgreSQL keeps no creation time, so crdate is
-- the one it does keep: the time the cluster was initialised, held in the high 32 bits of its
-- system identifier; no object is older, and it does not change.
CREATE OR REPLACE VIEW sys.sysobjects AS
SELECT o.name::text AS name, o.id::int AS id, o.type::char(2) AS xtype, o.type::char(2) AS type,
    o.parent_obj::int AS parent_obj,
    (SELECT to_timestamp(system_identifier >> 32)::timestamp FROM pg_control_system()) AS crdate
FROM (SELECT c.relname, c.oid, CASE c.relkind WHEN 'v' THEN 'V' ELSE 'U' END, 0::oid, c.relnamespace
        FROM pg_class c WHERE c.relkind IN ('r', 'p', 'v')
    UNION ALL
    SELECT k.conname, k.oid, CASE k.contype WHEN 'f' THEN 'F' ELSE 'PK' END, k.conrelid, k.connamespace
        FROM pg_constraint k WHERE k.contype IN ('f', 'p')) AS o(name, id, type, parent_obj, nsp)
JOIN pg_namespace n ON n.oid = o.nsp
WHERE n.nspname NOT IN ('sys', 'dbo', 'pg_catalog', 'information_schema')
    AND n.nspname !~ '^pg_(toast|temp)';

-- Lengths in SQL Server's terms: bytes for fixed types (PostgreSQL's typlen agrees for every mapped
-- one), n for char(n)/varchar(n), -1 for the unbounded (max) ones, 16 for text, the storage size
-- by precision for decimal. colstat 1 marks identity (serial) columns, which have no default.
CREATE OR REPLACE VIEW sys.syscolumns AS
SELECT a.attname::text AS name, a.attrelid::int AS id, tp.xtype,
    (CASE WHEN t.typname IN ('varchar', 'bpchar') THEN CASE WHEN a.atttypmod >= 4 THEN a.atttypmod - 4 ELSE -1 END
        WHEN t.typname = 'numeric' THEN CASE WHEN a.atttypmod < 4 THEN 17
            WHEN (a.atttypmod - 4) >> 16 <= 9 THEN 5 WHEN (a.atttypmod - 4) >> 16 <= 19 THEN 9
            WHEN (a.atttypmod - 4) >> 16 <= 28 THEN 13 ELSE 17 END
        WHEN t.typname = 'text' THEN 16
        ELSE t.typlen END)::smallint AS length,
    (CASE WHEN t.typname = 'numeric' AND a.atttypmod >= 4 THEN (a.atttypmod - 4) & 65535 ELSE 0 END)::smallint AS xscale,
    (CASE WHEN d.serial THEN 0 ELSE coalesce(d.oid::int, 0) END) AS cdefault,
    a.attnum::smallint AS colid, (NOT a.attnotnull)::int AS isnullable,
    (CASE WHEN a.attidentity <> '' OR d.serial THEN 1 ELSE 0 END)::smallint AS colstat
FROM pg_attribute a
JOIN sys.sysobjects o ON o.id = a.attrelid::int AND o.type IN ('U', 'V')
JOIN pg_type t ON t.oid = a.atttypid
LEFT JOIN sys.systypes tp ON tp.pgname = (CASE t.typname WHEN 'timestamptz' THEN 'timestamp' ELSE t.typname END)
LEFT JOIN (SELECT ad.oid, ad.adrelid, ad.adnum, pg_get_expr(ad.adbin, ad.adrelid) LIKE 'nextval(%' AS serial
    FROM pg_attrdef ad) d ON d.adrelid = a.attrelid AND d.adnum = a.attnum
WHERE a.attnum > 0 AND NOT a.attisdropped;

-- The texts of the columns' defaults, in parentheses as SQL Server keeps them.
CREATE OR REPLACE VIEW sys.syscomments AS
SELECT d.oid::int AS id, 1::smallint AS colid, ('(' || pg_get_expr(d.adbin, d.adrelid) || ')')::text AS text
FROM pg_attrdef d JOIN sys.sysobjects o ON o.id = d.adrelid::int AND o.type IN ('U', 'V');

-- Descriptions: PostgreSQL's comments on tables, views (minor_id 0) and columns.
CREATE OR REPLACE VIEW sys.extended_properties AS
SELECT 1::smallint AS class, 'OBJECT_OR_COLUMN'::text AS class_desc, d.objoid::int AS major_id,
    d.objsubid AS minor_id, 'MS_Description'::text AS name, d.description::text AS value
FROM pg_description d JOIN sys.sysobjects o ON o.id = d.objoid::int AND o.type IN ('U', 'V')
WHERE d.classoid = 'pg_class'::regclass;

-- One row per column pair of each foreign key.
CREATE OR REPLACE VIEW sys.sysforeignkeys AS
SELECT k.oid::int AS constid, k.conrelid::int AS fkeyid, k.confrelid::int AS rkeyid,
    f.fkey::smallint AS fkey, f.rkey::smallint AS rkey, f.keyno::smallint AS keyno
FROM pg_constraint k JOIN sys.sysobjects o ON o.id = k.oid::int AND o.type = 'F'
CROSS JOIN LATERAL unnest(k.conkey, k.confkey) WITH ORDINALITY AS f(fkey, rkey, keyno);

CREATE OR REPLACE FUNCTION sys.object_name(object_id int) RETURNS text LANGUAGE sql STABLE AS
$$ SELECT o.name FROM sys.sysobjects o WHERE o.id = $1 $$;

-- sp_pkeys with SQL Server's parameters and result columns, ordered as SQL Server orders them.
CREATE OR REPLACE FUNCTION sys.sp_pkeys(table_name text, table_owner text DEFAULT NULL, table_qualifier text DEFAULT NULL)
RETURNS TABLE ("TABLE_QUALIFIER" text, "TABLE_OWNER" text, "TABLE_NAME" text, "COLUMN_NAME" text,
    "KEY_SEQ" smallint, "PK_NAME" text) LANGUAGE sql STABLE AS
$$ SELECT current_database()::text, n.nspname::text, c.relname::text, a.attname::text, k.seq::smallint, p.conname::text
FROM pg_constraint p
JOIN sys.sysobjects o ON o.id = p.oid::int AND o.type = 'PK'
JOIN pg_class c ON c.oid = p.conrelid
JOIN pg_namespace n ON n.oid = c.relnamespace
CROSS JOIN LATERAL unnest(p.conkey) WITH ORDINALITY AS k(attnum, seq)
JOIN pg_attribute a ON a.attrelid = p.conrelid AND a.attnum = k.attnum
WHERE c.relname = $1 AND ($2 IS NULL OR n.nspname = $2) AND ($3 IS NULL OR $3 = current_database())
ORDER BY 2, 3, 5 $$;

-- SQL Server 2000's dbo tables: the same rows; sysproperties types 3 (table) and 4 (column).
CREATE OR REPLACE VIEW dbo.sysobjects AS SELECT * FROM sys.sysobjects;
CREATE OR REPLACE VIEW dbo.syscolumns AS SELECT * FROM sys.syscolumns;
CREATE OR REPLACE VIEW dbo.systypes AS SELECT * FROM sys.systypes;
CREATE OR REPLACE VIEW dbo.syscomments AS SELECT * FROM sys.syscomments;
CREATE OR REPLACE VIEW dbo.sysforeignkeys AS SELECT * FROM sys.sysforeignkeys;
CREATE OR REPLACE VIEW dbo.sysproperties AS
SELECT major_id AS id, minor_id::smallint AS smallid, (CASE WHEN minor_id = 0 THEN 3 ELSE 4 END)::smallint AS type,
    name, value
FROM sys.extended_properties;
