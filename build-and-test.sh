#!/bin/bash
# Builds the program and its tests, then runs the tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
export MONO_IOMAP=all
dotnet build ElmeVex.csproj -c Release -nologo -v q
dotnet build tests/ElmeVex.Tests.csproj -c Release -nologo -v q
RUNNER="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
# Each run starts from clean data folders: the UIC data under a new XDG_DATA_HOME, Mono's state
# (its file dialogs' last folder in ~/.mono) under a new HOME, and the desktop settings the
# program keeps beside the exe. The server number is picked at random (a server of an
# earlier run may still be going away) and the server is not reset when its last client (a program
# a test starts) goes. The tests share one process, its WinForms timers and modal loops: a run
# that fails or hangs (ten minutes) runs again (up to three runs); a fault fails them all.
run() {
	export XDG_DATA_HOME="$(mktemp -d)"
	rm -rf tests/bin/*.ini tests/bin/Channels tests/bin/Record tests/bin/ts tests/bin/Skins tests/bin/*.log
	HOME="$(mktemp -d)" timeout 600 xvfb-run -a -n $((100 + RANDOM % 800)) -s "-screen 0 1280x1024x24 -noreset" mono "$RUNNER" tests/bin/ElmeVex.Tests.dll -noshadow -noappdomain -parallel none
}
for try in 1 2 3; do
	run && exit 0
done
exit 1
