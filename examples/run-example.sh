#!/usr/bin/env bash
# Runs the example against the database orm_example, or orm_example_oracle for Oracle (made by
# run-tests.sh), loaded with examples/schema.sql:
# run-example.sh <MSSQL2000|MSSQL2005|Oracle> <output folder> [options...]
# For SQL Server it starts the stand-in in stubs/ on STANDIN_TDS_PORT (default 14330) first.
set -euo pipefail
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
type=$1 out=$2; shift 2
dotnet build -v q examples/Example >/dev/null
dotnet build -v q stubs/SqlServerStandIn >/dev/null
database=orm_example
[ "$type" != Oracle ] || database=orm_example_oracle
PGPASSWORD=orm PGOPTIONS=--client-min-messages=warning psql -q -h localhost -U orm -d $database -f examples/schema.sql
server=$database
if [ "$type" != Oracle ]; then
    mono stubs/SqlServerStandIn/bin/Debug/net48/SqlServerStandIn.exe & standin=$!
    trap 'kill $standin' EXIT
    sleep 2
    server=localhost,${STANDIN_TDS_PORT:-14330}
fi
mono examples/Example/bin/Debug/net48/Example.exe "$type" "$server" $database orm orm "$out" "$@"
