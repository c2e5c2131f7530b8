#!/usr/bin/env bash
# Installs what is missing (Debian packages), builds the solution and runs all tests.
set -euo pipefail
cd "$(dirname "$0")"

packages=(mono-devel)
missing=()
for pkg in "${packages[@]}"; do
    dpkg -s "$pkg" >/dev/null 2>&1 || missing+=("$pkg")
done
if [ ${#missing[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}"
fi

dotnet build WebMonitor.slnx
dotnet test WebMonitor.slnx --no-build
