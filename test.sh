#!/usr/bin/env bash
# Installs what is missing (Debian packages), builds the solution and runs all tests.
set -euo pipefail
cd "$(dirname "$0")"
./install-deps.sh
dotnet build WebMonitor.slnx
dotnet test WebMonitor.slnx --no-build
