#!/bin/bash
# Stand-in for the MKService web service: stops the host that start.sh started (by its pid file).
dir="$(cd "$(dirname "$0")" && pwd)"
port="${MKSERVICE_PORT:-8780}"
data="${MKSERVICE_DATA:-/tmp/mkservice-data}"
pidfile="$data/mkservice-$port.pid"
if [ -f "$pidfile" ]; then
    pid="$(cat "$pidfile")"
    if kill -0 "$pid" 2>/dev/null; then
        kill "$pid"
        for i in $(seq 1 20); do kill -0 "$pid" 2>/dev/null || break; sleep 0.25; done
        kill -0 "$pid" 2>/dev/null && kill -9 "$pid"
    fi
    rm -f "$pidfile"
fi
exit 0
