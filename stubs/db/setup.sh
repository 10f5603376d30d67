#!/usr/bin/env bash
# Stand-in databases for BulkLoader on the local PostgreSQL (run as root or postgres).
# Database "bulkloader" plays the Oracle server: each Oracle user (cc, dlms, m2m, sbs, keycache)
# is a role with its own schema, found first through PostgreSQL's default search path "$user".
# Database "spusim" plays the SPU simulator's SQL Server database. Each run resets both.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
# psql runs as postgres, from a folder that user can enter, and reads each SQL file on standard input.
as_postgres() { if [ "$(id -un)" = postgres ]; then "$@"; else (cd / && su postgres -c "$(printf '%q ' "$@")"); fi; }
psql_q() { PGOPTIONS=--client-min-messages=warning as_postgres psql -v ON_ERROR_STOP=1 -q "$@"; }

for role in cc dlms m2m sbs keycache spusim; do
  psql_q -c "DO \$\$ BEGIN IF NOT EXISTS (SELECT 1 FROM pg_roles WHERE rolname = '$role') THEN CREATE ROLE $role LOGIN PASSWORD '$role'; END IF; END \$\$;"
done
for db in bulkloader spusim; do
  if [ -z "$(psql_q -tAc "SELECT 1 FROM pg_database WHERE datname = '$db'")" ]; then
    psql_q -c "CREATE DATABASE $db"
  fi
done

for role in cc dlms m2m sbs keycache; do
  psql_q -d bulkloader -c "DROP SCHEMA IF EXISTS $role CASCADE; CREATE SCHEMA $role AUTHORIZATION $role;"
  files=("$here/oracle.sql")
  case $role in
    cc|m2m|sbs) files+=("$here/endpoints.sql") ;;
  esac
  [ -f "$here/$role.sql" ] && files+=("$here/$role.sql")
  for f in "${files[@]}"; do
    psql_q -d bulkloader -c "SET ROLE $role" -f - < "$f"
  done
  # Each sequence starts as an Oracle NOCACHE sequence that has handed out nothing yet:
  # LAST_NUMBER 1, and a changed INCREMENT BY applies to the very next value.
  psql_q -d bulkloader -c "SET ROLE $role" -c "
    DO \$\$ DECLARE s record; BEGIN
      FOR s IN SELECT sequencename FROM pg_sequences WHERE schemaname = current_schema() LOOP
        EXECUTE format('ALTER SEQUENCE %I MINVALUE 0 RESTART WITH 0', s.sequencename);
        PERFORM nextval(quote_ident(s.sequencename));
      END LOOP; END \$\$;"
done

psql_q -d spusim -c "DROP SCHEMA IF EXISTS spusim, sys CASCADE; CREATE SCHEMA spusim AUTHORIZATION spusim; CREATE SCHEMA sys AUTHORIZATION spusim;"
psql_q -d spusim -c "SET ROLE spusim" -f - < "$here/spusim.sql"
