#!/usr/bin/env bash
# Builds the program, its tests and the stand-ins, and runs all tests under Mono with the
# stand-ins wired in (needs a display: see the README).
set -eu
cd "$(dirname "$0")/.."
. stubs/env.sh
dotnet build tests/DPKTool.Tests -nologo -v q
dpk_prepare_folder tests/DPKTool.Tests/bin/Debug/net48
# A test host that hangs (a job thread that died, say) ends the run as failed, naming the test.
dotnet test tests/DPKTool.Tests --no-build --blame-hang-timeout 5m --blame-hang-dump-type none
