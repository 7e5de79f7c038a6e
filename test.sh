#!/usr/bin/env bash
# Builds the add-in, the stand-ins and the tests (RoomDocs.sln), then runs every test under Mono
# inside Xvfb with the xunit console runner. Results go to TestResults/results.xml.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build RoomDocs.sln -c Release -nologo -v quiet
packages=$(dotnet nuget locals global-packages --list | sed 's/^global-packages: //')
mkdir -p TestResults
export MONO_IOMAP=all
xvfb-run -a mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
  tests/Interior_View_Generator.Tests/bin/Release/net48/Interior_View_Generator.Tests.dll \
  -parallel none -xml TestResults/results.xml "$@"
