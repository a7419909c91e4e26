#!/usr/bin/env bash
# Installs what is missing, builds everything and runs the tests with the stand-ins they need
# (service stand-in, printer, an X display), then stops what it started. Ends with a line
# "N passed, N failed".
set -uo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh || exit 1
bash scripts/build.sh || exit 1
bash scripts/printer.sh || exit 1
started_x=""
if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:97
  Xvfb :97 -screen 0 1600x1000x24 >/dev/null 2>&1 & started_x=$!
  sleep 1
fi
# The tests want a service stand-in of their own, with fresh data: one that scripts/start.sh
# left running is stopped first.
bash stubs/MKService/stop.sh
export MKSERVICE_DATA="$(mktemp -d)"
bash stubs/MKService/start.sh || exit 1
runner=~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
cd tests/bin/Debug/net48
MONO_IOMAP=all timeout 1500 mono "$runner" Tests.dll -noshadow -parallel none -noappdomain "$@" | tee /tmp/bravatro-tests.log
rc=${PIPESTATUS[0]}
cd - >/dev/null
bash stubs/MKService/stop.sh
[ -z "$started_x" ] || kill "$started_x"
line=$(grep -E "Total: [0-9]+" /tmp/bravatro-tests.log | tail -1)
total=$(echo "$line" | sed -E 's/.*Total: ([0-9]+).*/\1/')
errors=$(echo "$line" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
failed=$(echo "$line" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
skipped=$(echo "$line" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
if [ -z "$line" ]; then echo "0 passed, 1 failed"; exit 1; fi
echo "$((total - failed - skipped)) passed, $((failed + errors)) failed, $skipped skipped"
[ "$rc" -eq 0 ] && [ "$failed" -eq 0 ] && [ "$errors" -eq 0 ]
