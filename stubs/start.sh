#!/bin/bash
# Starts SolraRix's stand-in services: server.py (the web services and sign-in, port $SOLRARIX_PORT,
# default 8700) and Azurite (blob storage, port $SOLRARIX_BLOB_PORT, default 10000), seeds the blob
# storage, and writes SolraRix.local.config (the settings override) into every folder given as an
# argument. Idempotent: a service whose pid file names a live process of ours is left running.
# Installs nothing except `npm ci` here when node_modules is missing.
# Usage: stubs/start.sh [folder...]   env: SOLRARIX_PORT, SOLRARIX_BLOB_PORT, SOLRARIX_DATA (DataFolder,
# default /tmp/solrarix-data/), SOLRARIX_INSTALL_ROOT (default /tmp/solrarix-programs/)
set -e
HERE=$(cd "$(dirname "$0")" && pwd)
PORT=${SOLRARIX_PORT:-8700}
export SOLRARIX_BLOB_PORT=${SOLRARIX_BLOB_PORT:-10000}
SERVER_PID=/tmp/solrarix-server-$PORT.pid
AZURITE_PID=/tmp/solrarix-azurite-$SOLRARIX_BLOB_PORT.pid
AZURITE_DIR=/tmp/solrarix-azurite-$SOLRARIX_BLOB_PORT
DATA=${SOLRARIX_DATA:-/tmp/solrarix-data/}
DATA=${DATA%/}/
export SOLRARIX_INSTALL_ROOT=${SOLRARIX_INSTALL_ROOT:-/tmp/solrarix-programs/}

[ -d "$HERE/node_modules" ] || npm ci --prefix "$HERE" --no-audit --no-fund

running() { [ -f "$1" ] && grep -qaE "server\.py|azurite-blob" "/proc/$(cat "$1")/cmdline" 2>/dev/null; }
wait_port() {
  for _ in $(seq 100); do
    (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
    sleep 0.1
  done
  echo "nothing answers on 127.0.0.1:$1 (see $2)" >&2
  return 1
}

if ! running "$SERVER_PID"; then
  nohup python3 "$HERE/server.py" "$PORT" >"${SERVER_PID%.pid}.log" 2>&1 </dev/null &
  echo $! >"$SERVER_PID"
fi
if ! running "$AZURITE_PID"; then
  mkdir -p "$AZURITE_DIR"
  nohup "$HERE/node_modules/.bin/azurite-blob" --blobHost 127.0.0.1 --blobPort "$SOLRARIX_BLOB_PORT" --skipApiVersionCheck \
    --location "$AZURITE_DIR" --silent >"$AZURITE_DIR.log" 2>&1 </dev/null &
  echo $! >"$AZURITE_PID"
fi
wait_port "$PORT" "${SERVER_PID%.pid}.log"
wait_port "$SOLRARIX_BLOB_PORT" "$AZURITE_DIR.log"
node "$HERE/seed.js" "/tmp/solrarix-seed-$SOLRARIX_BLOB_PORT"

API=http://127.0.0.1:$PORT
for dir in "$@"; do
  mkdir -p "$dir"
  cat >"$dir/SolraRix.local.config" <<CONFIG
<?xml version="1.0" encoding="utf-8"?>
<!-- Written by stubs/start.sh: points SolraRix at the stand-in services on this machine. -->
<appSettings>
  <add key="PeltevoApi" value="$API/peltevo/api/v1" />
  <add key="DeviceHubApi" value="$API/devicehub/api/v1" />
  <add key="LessonsApi" value="$API/lessons/api" />
  <add key="LessonsDataApi" value="$API/lessons-api/api" />
  <add key="StorageConnectionString" value="DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;BlobEndpoint=http://127.0.0.1:$SOLRARIX_BLOB_PORT/devstoreaccount1;" />
  <add key="DataFolder" value="$DATA" />
</appSettings>
CONFIG
  echo "wrote $dir/SolraRix.local.config"
done
