#!/usr/bin/env bash
# Builds everything, then runs all tests under Mono (and Xvfb, for the setup's window).
# Its last line is "N passed, N failed", from the runner's summary.
set -uo pipefail
cd "$(dirname "$0")"
export PATH="$HOME/.dotnet/tools:$PATH"
# Windows always has the Uninstall key; a fresh Mono registry does not.
mkdir -p /etc/mono/registry/LocalMachine/software/microsoft/windows/currentversion/uninstall
dotnet build GingerEx.slnx || exit 1
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
output=$(mktemp)
xvfb-run -a mono "$runner" tests/GingerEx.Tests/bin/Debug/net48/GingerEx.Tests.dll -noshadow | tee "$output"
status=${PIPESTATUS[0]}
summary=$(grep -o 'Total: [0-9]*, Errors: [0-9]*, Failed: [0-9]*, Skipped: [0-9]*' "$output" | tr -dc '0-9,\n')
IFS=, read -r total errors failed skipped <<< "$summary"
echo "$((total - errors - failed - skipped)) passed, $((errors + failed)) failed"
[ -n "$summary" ] && exit "$status" || exit 1
