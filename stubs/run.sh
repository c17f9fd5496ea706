#!/usr/bin/env bash
# Stand-in for the PSM launcher. As PSM does on the device, it maps /Application to the app's
# folder (src/, which holds resources/ and shaders/) and /Documents to the save folder (save/,
# ignored by git), then builds the game if its sources changed and runs it, with standard input as
# the touch screen. "stubs/run.sh test" makes the same links, with /Documents in save/test, and
# runs the tests instead.
set -e
top=$(cd "$(dirname "$0")/.." && pwd)
documents=$top/save
[ "${1-}" = test ] && documents=$top/save/test
mkdir -p "$documents"
ln -sfn "$top/src" /Application
ln -sfn "$documents" /Documents
if [ "${1-}" = test ]; then exec dotnet test "$top/tests"; fi
dll=$top/src/bin/Debug/net10.0/Dodge.dll
if [ ! -f "$dll" ] || [ -n "$(find "$top/src" "$top/stubs" \( -name bin -o -name obj \) -prune -o -name '*.cs*' -newer "$dll" -print -quit)" ]; then
	dotnet build "$top/src" -v q -nologo >&2
fi
exec dotnet "$dll"
