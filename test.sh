#!/usr/bin/env bash
# Builds every part and runs every test under Mono, with the SQL Server stand-in on a fresh database
# from db/ (127.0.0.1:14330), the web site (web/start.sh, 127.0.0.1:8080) and a virtual display for the
# WinForms parts. Prints "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all

dotnet build Product.sln -nologo -v q -clp:ErrorsOnly || exit 1

pids=()
cleanup() { for p in "${pids[@]}"; do kill "$p" 2>/dev/null; done; }
trap cleanup EXIT

if [ -z "${DISPLAY:-}" ]; then
  Xvfb :97 -screen 0 1280x1024x24 >/dev/null 2>&1 &
  pids+=($!); export DISPLAY=:97
fi

testdb=build/test-db
rm -rf "$testdb"; mkdir -p "$testdb"
dotnet build/SqlServer/SqlServer.dll --port 14330 --db "$testdb/test.db" --schema db > "$testdb/sqlserver.log" 2>&1 &
pids+=($!)
for i in $(seq 1 60); do grep -q "listening on" "$testdb/sqlserver.log" && break; sleep 0.5; done
grep -q "listening on" "$testdb/sqlserver.log" || { cat "$testdb/sqlserver.log"; exit 1; }

# The web back office on 127.0.0.1:8080, over the same database.
export WEB_RUN=$PWD/build/test-web
bash web/start.sh >"$testdb/web-start.log" 2>&1 || { cat "$testdb/web-start.log"; exit 1; }
pids+=($(cat "$WEB_RUN/nginx.master.pid") $(cat "$WEB_RUN/fastcgi.pid"))

passed=0; failed=0; rc=0
for dll in build/*.Tests/*.Tests.dll; do
  dir=$(dirname "$dll")
  out=$( (cd "$dir" && timeout 900 mono xunit.console.exe "$(basename "$dll")" -noshadow) 2>&1 ) || rc=1
  echo "$out"
  summary=$(echo "$out" | grep -E "Total: [0-9]+" | tail -1)
  [ -z "$summary" ] && { rc=1; continue; }
  total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
  errs=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  fails=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
  skips=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  passed=$((passed + total - fails - skips)); failed=$((failed + fails + errs))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$rc" -eq 0 ]
