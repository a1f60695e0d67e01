#!/bin/bash
# Builds the solution, starts the program (start.sh), runs the tests (xunit, net48, under Mono)
# against it, and stops it again.
set -uo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build BackEnd.sln -v q -nologo || exit 1
mkdir -p run && touch run/build.stamp
bash start.sh || exit 1
dotnet test BackEnd.sln --no-build -nologo 2>&1 | tee run/tests.log
rc=${PIPESTATUS[0]}
bash start.sh stop >/dev/null
# One plain closing line: "N passed, N failed".
passed=$(grep -oE 'Passed: +[0-9]+' run/tests.log | grep -oE '[0-9]+' | awk '{s+=$1} END {print s+0}')
failed=$(grep -oE 'Failed: +[0-9]+' run/tests.log | grep -oE '[0-9]+' | awk '{s+=$1} END {print s+0}')
echo "$passed passed, $failed failed"
exit $rc
