#!/usr/bin/env bash
# Builds the whole solution and runs every test project; exits non-zero when a build or a test fails.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build Backend.sln -c Release
log=$(mktemp)
status=0
for p in tests/Selravik.Core.Tests tests/Selravik.Neon.Tests; do
  dotnet test "$p" -c Release --no-build | tee -a "$log" || status=1
done
runner=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
# the tray tests create WinForms controls: Mono needs a display, so run under Xvfb where there is none
display=(); [ -z "${DISPLAY:-}" ] && display=(xvfb-run -a)
MONO_IOMAP=all "${display[@]}" mono "$runner" tests/Selravik.Neon.Client.Tests/bin/Release/net48/Selravik.Neon.Client.Tests.dll \
  | tee -a "$log" || status=1
# a test server stand-in left behind by a test that failed before its clean-up would keep the run from ending
pkill -f "NeonServer.dll .*--NeonServer:ApiKey=test-api-key" || true
# one closing line over all runners: N passed, N failed
awk '/Passed!|Failed!/ { for (i = 1; i <= NF; i++) { if ($i == "Passed:") p += $(i+1); if ($i == "Failed:") f += $(i+1) } }
     /Total: .*Errors: .*Failed:/ { gsub(",", ""); for (i = 1; i <= NF; i++) { if ($i == "Total:") t = $(i+1); if ($i == "Errors:") e = $(i+1); if ($i == "Failed:") x = $(i+1); if ($i == "Skipped:") s = $(i+1) }
       p += t - e - x - s; f += e + x }
     END { printf "%d passed, %d failed\n", p, f }' "$log"
rm -f "$log"
exit $status
