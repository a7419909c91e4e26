#!/usr/bin/env bash
# Installs what a fresh Debian machine lacks to build, test and run the program: Mono with
# WinForms and System.Web, Xvfb, CUPS with the cups-pdf printer, and the tools the tests use.
set -euo pipefail
pkgs="mono-runtime mono-devel libmono-system-windows-forms4.0-cil libmono-system-web4.0-cil
 libmono-system-web-services4.0-cil libmono-system-management4.0-cil libmono-system-deployment4.0-cil
 xvfb xauth cups cups-client printer-driver-cups-pdf poppler-utils imagemagick gcc make curl procps x11-utils"
missing=""
for p in $pkgs; do
  dpkg -s "$p" >/dev/null 2>&1 || missing="$missing $p"
done
if [ -n "$missing" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $missing >/dev/null
fi
command -v dotnet >/dev/null || { echo "the .NET SDK (dotnet) is needed to build" >&2; exit 1; }
