#!/bin/bash
# Stand-in for the MKService web service: builds the stand-in if needed, starts its host under mono
# in the background (pid file in the data folder) unless it already listens, and waits until
# /MKService.asmx answers. Extra arguments go to the host (e.g. --client-version 2.0.0.0).
# Port: $MKSERVICE_PORT (default 8780); data folder: $MKSERVICE_DATA (default /tmp/mkservice-data).
set -e
dir="$(cd "$(dirname "$0")" && pwd)"
port="${MKSERVICE_PORT:-8780}"
data="${MKSERVICE_DATA:-/tmp/mkservice-data}"
url="http://127.0.0.1:$port/MKService.asmx"
exe="$dir/site/bin/MKServiceHost.exe"
mkdir -p "$data"

answers() {
    curl -s -o /dev/null -m 10 -w '%{http_code}' "$url?wsdl" 2>/dev/null | grep -q '^200$'
}

if answers; then
    exit 0
fi

if [ ! -f "$exe" ] || [ -n "$(find "$dir/service" "$dir/host" -not -path '*/obj/*' \( -name '*.cs' -o -name '*.csproj' \) -newer "$exe")" ]; then
    dotnet build "$dir/host/MKServiceHost.csproj" -nologo -v q >"$data/build.log" 2>&1 || { cat "$data/build.log"; exit 1; }
fi

pidfile="$data/mkservice-$port.pid"
if [ -f "$pidfile" ] && kill -0 "$(cat "$pidfile")" 2>/dev/null; then
    :   # started but not answering yet
else
    nohup mono "$exe" --port "$port" --data "$data" "$@" >"$data/mkservice-$port.log" 2>&1 </dev/null &
    echo $! >"$pidfile"
fi

for i in $(seq 1 120); do
    if answers; then
        exit 0
    fi
    if ! kill -0 "$(cat "$pidfile")" 2>/dev/null; then
        echo "MKService stand-in did not start:" >&2
        cat "$data/mkservice-$port.log" >&2
        exit 1
    fi
    sleep 0.5
done
echo "MKService stand-in does not answer on $url" >&2
exit 1
