#!/usr/bin/env bash
# Builds every project in Release, then runs the tests under mono with xunit's console runner.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build All.slnx -c Release -nologo -v quiet
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
MONO_IOMAP=all mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Release/net48/Tests.dll "$@"
