#!/usr/bin/env bash
# Starts the program as a user would: the service stand-in and the printer if they aren't
# running, then the program under Mono on the current DISPLAY. Arguments are passed on
# (/setup, /upload).
set -euo pipefail
cd "$(dirname "$0")/.."
bash scripts/install.sh
[ -f bin/Debug/net48/BravaTro.RemoteClient ] || bash scripts/build.sh
bash scripts/printer.sh
bash stubs/MKService/start.sh
cd bin/Debug/net48
# The launcher is the Mono runtime under the program's name (see the csproj).
exec env MONO_IOMAP=all ./BravaTro.RemoteClient BravaTro.RemoteClient.exe "$@"
