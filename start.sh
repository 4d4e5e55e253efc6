#!/usr/bin/env bash
# Starts SmartMultiTap under Mono with the stand-ins it needs (see README.md):
# two SmaJoint units (127.0.0.2 with four taps, 127.0.0.3 with two) and an IEEE1888 storage at
# 127.0.0.1:8080/storage/, and an Xvfb display when none is set. Build first (README).
set -u
cd "$(dirname "$0")"
app=src/bin/Debug/net48/SmartMultiTap.exe
unit=stubs/SmaJointUnit/bin/Debug/net48/SmaJointUnit.exe
[ -f "$app" ] && [ -f "$unit" ] || dotnet build SmartMultiTap.sln || exit 1

if [ -z "${DISPLAY:-}" ]; then
  Xvfb :99 -screen 0 1280x900x24 >/dev/null 2>&1 &
  export DISPLAY=:99
  sleep 1
fi

started=()
if ! pgrep -f "SmaJointUnit.exe" >/dev/null; then
  mono "$unit" --unit 127.0.0.2,00-C0-D0-A0-00-02,4 --unit 127.0.0.3,00-C0-D0-A0-00-03,2 \
    --storage 127.0.0.1:8080/storage/ &
  started+=($!)
  sleep 2
fi
trap '[ ${#started[@]} -gt 0 ] && kill "${started[@]}" 2>/dev/null' EXIT

# The program states its times as Japanese time (+09:00) and writes Windows paths.
TZ=Asia/Tokyo MONO_IOMAP=all mono "$app"
