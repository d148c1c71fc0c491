#!/usr/bin/env bash
# Builds every project of Elvobex.sln and runs the tests under Mono. Run from anywhere.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build Elvobex.sln -c Release -nologo -clp:ErrorsOnly
runner=$(ls -d "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net472 | head -1)
MONO_IOMAP=all mono "$runner/xunit.console.exe" tests/Elvobex.Tests/bin/Release/Elvobex.Tests.dll -noappdomain -parallel none "$@"
