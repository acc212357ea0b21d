#!/usr/bin/env bash
# Builds everything and runs all tests (the README's one command).
# Each stand-in that needs a build step or a running service has stubs/<name>/setup.sh; it is
# sourced here before the tests and may register its own stop command in STOP_COMMANDS.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
export ENTERPRISE_ROOT="$PWD"
STOP_COMMANDS=()
cleanup() { for c in "${STOP_COMMANDS[@]:-}"; do [ -n "$c" ] && eval "$c" || true; done; }
trap cleanup EXIT
dotnet build Enterprise.sln -v q -nologo
for s in stubs/*/setup.sh; do [ -f "$s" ] && . "$s"; done
rc=0
dotnet test Enterprise.sln --no-build -nologo 2>&1 | tee .test-output.log || rc=$?
passed=$(grep -oE 'Passed: +[0-9]+' .test-output.log | awk '{s+=$2} END {print s+0}')
failed=$(grep -oE 'Failed: +[0-9]+' .test-output.log | awk '{s+=$2} END {print s+0}')
rm -f .test-output.log
echo "$passed passed, $failed failed"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$passed" -gt 0 ]
