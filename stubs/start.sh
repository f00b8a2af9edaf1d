#!/usr/bin/env bash
# Starts DPKTool.exe here: builds it if needed, wires in the stand-ins, starts Xvfb when there is
# no display, and runs it from its own folder. `start.sh --offline` starts it with no network.
set -eu
cd "$(dirname "$0")/.."
. stubs/env.sh
dotnet build src/DPKTool -nologo -v q
app=src/DPKTool/bin/Debug/net48
dpk_prepare_folder "$app"
if [ -z "${DISPLAY:-}" ]; then
  Xvfb :99 -screen 0 1280x1024x24 -dpi 96 >/dev/null 2>&1 &
  export DISPLAY=:99
  sleep 1
fi
cd "$app"
if [ "${1:-}" = --offline ]; then
  # a network namespace of its own, with only loopback (which Mono's forms driver needs)
  exec unshare -n sh -c 'ip link set lo up && exec mono DPKTool.exe'
fi
exec mono DPKTool.exe
