#!/usr/bin/env bash
# Builds the whole solution and runs every test project; exits non-zero when a build or a test fails.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Backend.sln -c Release
status=0
for p in tests/Selravik.Core.Tests tests/Selravik.Neon.Tests; do
  if [ -n "$(find "$p" -name '*.cs' -not -path '*/obj/*' -print -quit)" ]; then
    dotnet test "$p" -c Release --no-build || status=1
  fi
done
client=tests/Selravik.Neon.Client.Tests/bin/Release/net48/Selravik.Neon.Client.Tests.dll
if [ -f "$client" ]; then
  runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
  # the tray tests create WinForms controls: Mono needs a display, so run under Xvfb where there is none
  display=(); [ -z "${DISPLAY:-}" ] && display=(xvfb-run -a)
  MONO_IOMAP=all "${display[@]}" mono "$runner" "$client" || status=1
fi
exit $status
