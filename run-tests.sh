#!/usr/bin/env bash
# Builds the program and its tests, starts the stand-ins (stubs/) and runs the tests under Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build tests/SolraRix.Tests
bash stubs/start.sh src/bin/Debug/net48 tests/SolraRix.Tests/bin/Debug/net48
export PATH="$PWD/stubs/adb:$PWD/stubs/bin:$PATH" MONO_IOMAP=all
xvfb-run -a dotnet test tests/SolraRix.Tests --no-build
