#!/usr/bin/env bash
# Starts the API stand-in on 127.0.0.1 and the app on the phone stand-in. Each line typed answers the next dialog;
# the app runs until the input ends (Ctrl-D).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build stubs/Phone/Phone.csproj -v q -nologo >/dev/null
dotnet build stubs/ApiServer/ApiServer.csproj -v q -nologo >/dev/null
log=$(mktemp)
dotnet stubs/ApiServer/bin/Debug/net10.0/ApiServer.dll --urls http://127.0.0.1:0 >"$log" &
server=$!
trap 'kill $server' EXIT
until grep -q "listening on" "$log"; do sleep 0.2; done
RADIOTV_API_URL=$(grep -o "http://[0-9.:]*" "$log" | head -1) dotnet stubs/Phone/bin/Debug/net10.0/Phone.dll
