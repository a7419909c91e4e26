#!/usr/bin/env bash
# Builds the winmm stand-in, the program, the stand-ins and the tests.
set -euo pipefail
cd "$(dirname "$0")/.."
make -s -C stubs/winmm
dotnet build BravaTro.sln -c Debug -nologo -v q -clp:ErrorsOnly
