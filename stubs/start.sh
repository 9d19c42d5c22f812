#!/usr/bin/env bash
# Starts the program against the Art-Net node stand-in (stubs/ArtNetNode) on 127.0.0.2:
# builds when needed, points the program's BroadcastAddress setting at the stand-in,
# and stops the stand-in when the program exits. Needs a display (DISPLAY, or xvfb-run).
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Cyvorio.sln -nologo -v q
config=src/bin/Debug/net48/Cyvorio.exe.config
sed -i 's#<value>255\.255\.255\.255</value>#<value>127.0.0.2</value>#' "$config"
grep -q '<value>127.0.0.2</value>' "$config" || { echo "BroadcastAddress not set in $config" >&2; exit 1; }
log=${NODE_LOG:-/tmp/artnetnode.log}
mono stubs/ArtNetNode/bin/Debug/net48/ArtNetNode.exe 127.0.0.2 >"$log" 2>&1 &
node=$!
trap 'kill $node 2>/dev/null || true' EXIT
echo "Art-Net node stand-in on 127.0.0.2, log: $log"
mono src/bin/Debug/net48/Cyvorio.exe
