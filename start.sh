#!/usr/bin/env bash
# Builds the program and starts it on the current display: ./start.sh [template.json]
set -euo pipefail
if [ $# -gt 0 ]; then set -- "$(realpath "$1")"; fi
cd "$(dirname "$0")"
dotnet build src/Downloader.csproj -v q -nologo >&2
MONO_IOMAP=all exec mono src/bin/Debug/net48/Downloader.exe "$@"
