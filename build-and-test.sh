#!/bin/bash
# Builds the program and its tests, then runs the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build ElmeVex.csproj -c Release -nologo -v q
dotnet build tests/ElmeVex.Tests.csproj -c Release -nologo -v q
# Each run starts from clean data folders: the UIC data under a new XDG_DATA_HOME, and the desktop
# settings the program keeps beside the exe.
export XDG_DATA_HOME="$(mktemp -d)"
rm -rf tests/bin/*.ini tests/bin/Channels tests/bin/Record tests/bin/ts tests/bin/Skins tests/bin/*.log
RUNNER="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
# a server number picked at random: a server of an earlier run may still be going away; a run
# that found no X display runs once more
run() { xvfb-run -a -n $((100 + RANDOM % 800)) mono "$RUNNER" tests/bin/ElmeVex.Tests.dll -noshadow -noappdomain -parallel none; }
LOG="$(mktemp)"
run 2>&1 | tee "$LOG" || { grep -q "Could not open display" "$LOG" && run; }
