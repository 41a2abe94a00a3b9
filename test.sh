#!/usr/bin/env bash
# Builds every part and runs every test under Mono. Prints "N passed, N failed" at the end.
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all

dotnet build Product.sln -nologo -v q -clp:ErrorsOnly || exit 1

passed=0; failed=0; rc=0
for dll in build/*.Tests/*.Tests.dll; do
  dir=$(dirname "$dll")
  out=$( (cd "$dir" && mono xunit.console.exe "$(basename "$dll")" -noshadow) 2>&1 ) || rc=1
  echo "$out"
  summary=$(echo "$out" | grep -E "Total: [0-9]+" | tail -1)
  total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
  errs=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
  fails=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
  skips=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
  [ -z "$summary" ] && { rc=1; continue; }
  passed=$((passed + total - fails - skips)); failed=$((failed + fails + errs))
done
echo "$passed passed, $failed failed"
[ "$failed" -eq 0 ] && [ "$rc" -eq 0 ]
