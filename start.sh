#!/usr/bin/env bash
# Builds what changed, then starts the XSP service under mono-service. It serves WebMonitor/src on
# http://127.0.0.1:8080/ (ServerParameters in Mono.WebServer.XSP.exe.config). With Platform RK7 and
# WithoutDllMode False in the site's Web.config, it first starts one RK7 cash server stand-in for each
# server of Data/servers.xml, on the port of its address. ./stop.sh stops them all.
set -euo pipefail
cd "$(dirname "$0")"
./install-deps.sh
dotnet build WebMonitor.slnx -v q -nologo
dir="$PWD/MonoWebServerXSP/bin/Debug/net48"
lock="$dir/xsp.lock"
site=WebMonitor/src
# A service ended by a signal leaves its lock file behind; mono-service would not start again.
if [ -f "$lock" ] && ! kill -0 "$(cat "$lock")" 2>/dev/null; then
    rm -f "$lock"
fi

settings=$(python3 - "$site/Web.config" <<'PY'
import sys, xml.etree.ElementTree as et
s = et.parse(sys.argv[1]).find("applicationSettings/WebMonitor.Properties.Settings")
print(" ".join(e.findtext("value") or "" for e in s.findall("setting") if e.get("name") in ("Platform", "WithoutDllMode")))
PY
)
if [ "$settings" = "RK7 False" ]; then
    : > "$dir/rk7servers.pid"
    python3 - "$site/Data/servers.xml" <<'PY' | while read -r port key; do
import sys, xml.etree.ElementTree as et
for s in et.parse(sys.argv[1]).getroot().findall("server"):
    print(s.get("address").rsplit(":", 1)[1], s.get("cryptKey"))
PY
        mono stubs/RK7Server/bin/Debug/net48/RK7Server.exe --port "$port" --key "$key" \
            --data "$site/TestData/RK7" > "$dir/rk7server_$port.log" 2>&1 &
        echo $! >> "$dir/rk7servers.pid"
    done
fi

mono-service -d:"$dir" -l:"$lock" "$dir/Mono.WebServer.XSP.exe"
echo "Serving http://127.0.0.1:8080/ (logs: $dir/XSPService.log, $dir/XSPServer.log)"
