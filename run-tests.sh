#!/usr/bin/env bash
# Installs what is missing (as root, on Debian), starts PostgreSQL, creates the tests' role and
# databases, builds everything and runs the tests under Mono.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all DEBIAN_FRONTEND=noninteractive
if ! command -v mono >/dev/null || ! dpkg -s postgresql >/dev/null 2>&1; then
    apt-get update -q
    apt-get install -y -q mono-complete postgresql
fi
pg_ctlcluster 15 main start 2>/dev/null || true
until pg_isready -q -h localhost; do sleep 1; done
su postgres -c "psql -q -v ON_ERROR_STOP=1" <<'SQL'
SELECT 'CREATE ROLE orm LOGIN PASSWORD ''orm''' WHERE NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = 'orm') \gexec
SELECT 'CREATE DATABASE ' || d || ' OWNER orm' FROM unnest(ARRAY['orm_mssql_test', 'orm_oracle_test', 'orm_example', 'orm_example_oracle']) d
 WHERE NOT EXISTS (SELECT 1 FROM pg_database WHERE datname = d) \gexec
SQL
dotnet test tests/OrmCodeGenerator.Tests
