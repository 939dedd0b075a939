#!/usr/bin/env bash
# Builds the whole solution, every program into bin/, then runs every test on that build on one
# virtual display: first those that need no network of their own, then (as root) the Search Tool's
# tests that broadcast, inside the namespaces of stubs/netns/net.sh; they reach the display through
# its socket file in /tmp, so no second X server has to start inside a namespace.
set -eu
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
[ "${1:-}" = --on-display ] || { dotnet build Tools.sln; exec xvfb-run -a bash tests/run.sh --on-display; }
dotnet test Tools.sln --no-build --filter "Category!=Netns"
trap 'stubs/netns/net.sh down' EXIT
stubs/netns/net.sh up 2
stubs/netns/net.sh run dotnet test tests/Tests.csproj --no-build --filter "Category=Netns"
