#!/usr/bin/env bash
# Starts the backend stand-in (stubs/Server) on a free loopback port and the phone stand-in
# (stubs/PhoneHost) that runs the app against it; type commands into the phone (see README).
set -e
cd "$(dirname "$0")"
dotnet build stubs/PhoneHost/PhoneHost.csproj -v q -nologo >/dev/null
dotnet build stubs/Server/Server.csproj -v q -nologo >/dev/null
PORT=${PORT:-$(python3 -c 'import socket;s=socket.socket();s.bind(("127.0.0.1",0));print(s.getsockname()[1])')}
export SELVOTIA_SERVER="http://127.0.0.1:$PORT"
dotnet run --no-build --project stubs/Server -- --urls "$SELVOTIA_SERVER" > "${SERVER_LOG:-/dev/stderr}" &
SERVER=$!
trap 'kill $SERVER 2>/dev/null' EXIT
for _ in $(seq 50); do curl -s "$SELVOTIA_SERVER/debug/state" >/dev/null && break; sleep 0.2; done
dotnet run --no-build --project stubs/PhoneHost -- "${PHONE_DATA:-.phone}"
