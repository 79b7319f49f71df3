#!/usr/bin/env bash
# Builds and runs the tests on a clean checkout, installing Mono, Xvfb and xauth when they are missing.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null || ! command -v xauth >/dev/null; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb xauth >/dev/null
fi
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1920x1080x24" dotnet test Downloader.slnx "$@"
