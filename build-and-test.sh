#!/usr/bin/env bash
# Builds the solution and runs the tests against the local PostgreSQL (started beforehand).
set -euo pipefail
cd "$(dirname "$0")"
bash stubs/db/setup.sh
dotnet build BulkLoader.sln
# The loading tasks start SQL*Loader as SQLLDR.exe: its stand-in is found on PATH.
export PATH="$PWD/stubs/SqlLoader/bin/Debug/net10.0:$PATH"
dotnet test BulkLoader.sln --no-build
