#!/usr/bin/env bash
# Runs a command with the local database: installs the npm package firebase-server (npm ci, from
# stubs/package-lock.json), starts it on a free loopback port, points the REST client at it with
# FIREBASE_DATABASE_EMULATOR_HOST, runs the command, and stops the database.
# Usage: bash stubs/with-database.sh COMMAND [ARGS...]
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
[ -x "$here/node_modules/.bin/firebase-server" ] || npm ci --prefix "$here" --no-audit --no-fund --loglevel=error >&2
port=$(node -e "const s=require('net').createServer().listen(0,'127.0.0.1',()=>{console.log(s.address().port);s.close()})")
"$here/node_modules/.bin/firebase-server" -e -a 127.0.0.1 -p "$port" >/dev/null 2>&1 &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
for _ in $(seq 100); do (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break; sleep 0.1; done
export FIREBASE_DATABASE_EMULATOR_HOST="127.0.0.1:$port"
"$@"
