#!/usr/bin/env bash
# Builds the solution and runs the tests against the local PostgreSQL (started beforehand).
set -euo pipefail
cd "$(dirname "$0")"
bash stubs/db/setup.sh
dotnet build BulkLoader.sln
dotnet test BulkLoader.sln --no-build
