#!/usr/bin/env bash
# Builds what changed, then starts the XSP service under mono-service. It serves 002_WebMonitor/src on
# http://127.0.0.1:8080/ (ServerParameters in Mono.WebServer.XSP.exe.config).
# Stop it with: kill $(cat 001_MonoWebServerXSP/bin/Debug/net48/xsp.lock)
set -euo pipefail
cd "$(dirname "$0")"
./install-deps.sh
dotnet build WebMonitor.slnx -v q -nologo
dir="$PWD/001_MonoWebServerXSP/bin/Debug/net48"
lock="$dir/xsp.lock"
# A service ended by a signal leaves its lock file behind; mono-service would not start again.
if [ -f "$lock" ] && ! kill -0 "$(cat "$lock")" 2>/dev/null; then
    rm -f "$lock"
fi
mono-service -d:"$dir" -l:"$lock" "$dir/Mono.WebServer.XSP.exe"
echo "Serving http://127.0.0.1:8080/ (logs: $dir/XSPService.log, $dir/XSPServer.log)"
