#!/usr/bin/env bash
# Installs what the tests need (Mono, libgdiplus, gcc, and CUPS with a cups-pdf queue as the
# stand-in printer), starts the printer, then builds and runs every test of the solution.
set -euo pipefail
cd "$(dirname "$0")"
export DEBIAN_FRONTEND=noninteractive
apt-get update
apt-get install -y mono-devel libgdiplus gcc cups-daemon cups-client printer-driver-cups-pdf
pgrep -x cupsd >/dev/null || /usr/sbin/cupsd
for i in $(seq 30); do lpstat -r | grep -q "is running" && break; sleep 1; done
lpadmin -p Journal -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd
lpadmin -d Journal
dotnet build Journal.slnx
dotnet test Journal.slnx --no-build
