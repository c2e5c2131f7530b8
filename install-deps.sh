#!/usr/bin/env bash
# Installs the Debian packages that the build, the tests and the start need, when they are missing.
set -euo pipefail
packages=(mono-devel mono-4.0-service libgdiplus gcc zlib1g-dev)
missing=()
for pkg in "${packages[@]}"; do
    dpkg -s "$pkg" >/dev/null 2>&1 || missing+=("$pkg")
done
if [ ${#missing[@]} -gt 0 ]; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${missing[@]}"
fi
