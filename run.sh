#!/usr/bin/env bash
# Starts the server stand-in on 127.0.0.1:5080 in the background and the app on the phone stand-in in the foreground.
set -euo pipefail
cd "$(dirname "$0")"
api=http://127.0.0.1:5080
dotnet build stubs/LearningApi -v q -nologo
dotnet build stubs/ZendeRia.Host -v q -nologo
setsid dotnet run --no-build --project stubs/LearningApi -- --urls $api > "${TMPDIR:-/tmp}/learningapi.log" 2>&1 &
server=$!
trap 'kill -- -$server 2>/dev/null' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/5080) 2>/dev/null; do
  kill -0 $server 2>/dev/null || { cat "${TMPDIR:-/tmp}/learningapi.log"; exit 1; }
  sleep 0.3
done
ZENDERIA_API_HOST=$api ZENDERIA_ACCOUNT=${ZENDERIA_ACCOUNT-ann.lee@corp.example} dotnet run --no-build --project stubs/ZendeRia.Host
