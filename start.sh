#!/usr/bin/env bash
# Starts SmartMultiTap under Mono with the stand-ins it needs (see README.md):
# two SmaJoint units (127.0.0.2 with four taps, 127.0.0.3 with two) and an IEEE1888 storage at
# 127.0.0.1:8080/storage/, a PDF printer (CUPS) and an Xvfb display when none is set. Builds first
# when the build is missing.
set -u
cd "$(dirname "$0")"
# The program and the units state their times as Japanese time (+09:00).
export TZ=Asia/Tokyo
app=src/bin/Debug/net48/SmartMultiTap.exe
unit=stubs/SmaJointUnit/bin/Debug/net48/SmaJointUnit.exe
[ -f "$app" ] && [ -f "$unit" ] || dotnet build SmartMultiTap.sln || exit 1

if [ -z "${DISPLAY:-}" ]; then
  Xvfb :99 -screen 0 1280x900x24 >/dev/null 2>&1 &
  export DISPLAY=:99
  sleep 1
  # A window manager activates the main window (its first activation builds the tree).
  command -v openbox >/dev/null && { openbox >/dev/null 2>&1 & }
fi

# The printer: cups-pdf as the default destination; a printed page lands in ~/PDF.
if command -v cupsd >/dev/null; then
  LC_ALL=C lpstat -r 2>/dev/null | grep -qx "scheduler is running" || { cupsd; sleep 2; }
  lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -m lsb/usr/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
  lpoptions -d PDF >/dev/null
fi

# The units keep running after the program exits, as devices do (pkill -f SmaJointUnit.exe ends them).
if ! pgrep -f "SmaJointUnit.exe --unit 127.0.0.2," >/dev/null; then
  nohup mono "$unit" --unit 127.0.0.2,00-C0-D0-A0-00-02,4 --unit 127.0.0.3,00-C0-D0-A0-00-03,2 \
    --storage 127.0.0.1:8080/storage/ >/tmp/smartmultitap-units.log 2>&1 &
  sleep 2
fi

# The program writes Windows paths.
MONO_IOMAP=all mono "$app"
