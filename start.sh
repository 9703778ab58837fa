#!/usr/bin/env bash
# Starts the program: builds it, starts the SQL Server stand-in (schema and seed of priraLio.Web.RS/db on first
# start, data kept in .data/sql) and then the web host that serves the portal, and prints the address to open.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
# Quiet when the build succeeds; when it fails, its output with the errors is shown.
out=$(dotnet build priraLio.slnx -v q -nologo 2>&1) || { printf '%s\n' "$out" >&2; exit 1; }
mkdir -p /tmp/priraLio/mail .data
dotnet stubs/SqlServer/bin/SqlServer.dll 14330 .data/sql priraLio.Web.RS/db &
sql=$!
dotnet stubs/SmtpPickup/bin/SmtpPickup.dll 2525 /tmp/priraLio/mail &
smtp=$!
trap 'kill $sql $smtp 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/14330) 2>/dev/null; do sleep 0.5; done
echo "Open http://127.0.0.1:8080/ (sign in as admin / admin); Ctrl+C stops."
mono stubs/WebHost/bin/WebHost.exe priraLio.Web/site 8080
