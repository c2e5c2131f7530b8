#!/usr/bin/env bash
# Stops what start.sh started: the XSP service and the RK7 cash server stand-ins.
cd "$(dirname "$0")/MonoWebServerXSP/bin/Debug/net48" || exit 0
[ -f xsp.lock ] && kill "$(cat xsp.lock)" 2>/dev/null
[ -f rk7servers.pid ] && kill $(cat rk7servers.pid) 2>/dev/null && rm -f rk7servers.pid
exit 0
