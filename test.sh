#!/usr/bin/env bash
# Installs what a new machine lacks (Mono and Xvfb from Debian's packages), builds the library
# with its tests and the example, and runs the tests under Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mono >/dev/null || ! command -v xvfb-run >/dev/null; then
    SUDO=""; [ "$(id -u)" = 0 ] || SUDO=sudo
    $SUDO apt-get update
    DEBIAN_FRONTEND=noninteractive $SUDO apt-get install -y mono-complete xvfb xauth
fi
dotnet build tests/LawOfficeUserInterface.Tests -c Release
dotnet build example -c Release
xvfb-run -a mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
    tests/LawOfficeUserInterface.Tests/bin/Release/net48/LawOfficeUserInterface.Tests.dll -parallel none "$@"
