#!/usr/bin/env bash
# Starts CUPS if it isn't running and makes the cups-pdf queue "PDF" the default printer.
# The printed pages land as PDF files in ~/PDF.
set -euo pipefail
pgrep -x cupsd >/dev/null || cupsd
for i in $(seq 1 50); do lpstat -r >/dev/null 2>&1 && break; sleep 0.2; done
lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd -E
lpadmin -d PDF
