#!/bin/bash
# Stops the stand-in services that stubs/start.sh started (server.py and Azurite), by their pid files,
# for the same SOLRARIX_PORT (default 8700) and SOLRARIX_BLOB_PORT (default 10000).
ours() { grep -qaE "server\.py|azurite-blob" "/proc/$1/cmdline" 2>/dev/null; }
for pidfile in "/tmp/solrarix-server-${SOLRARIX_PORT:-8700}.pid" "/tmp/solrarix-azurite-${SOLRARIX_BLOB_PORT:-10000}.pid"; do
  [ -f "$pidfile" ] || continue
  pid=$(cat "$pidfile")
  if ours "$pid"; then
    kill "$pid"
    # Azurite closes its port at once but its node process may linger: end it after 5 s.
    for _ in $(seq 50); do ours "$pid" || break; sleep 0.1; done
    ours "$pid" && kill -9 "$pid"
    echo "stopped $(basename "$pidfile" .pid)"
  fi
  rm -f "$pidfile"
done
