#!/usr/bin/env bash
# Builds the whole solution, every program into bin/, then runs every test on that build: first
# those that need no network of their own, then (as root) the Search Tool's tests that broadcast,
# inside the namespaces of stubs/netns/net.sh.
set -eu
cd "$(dirname "$0")/.."
export MONO_IOMAP=all
dotnet build Tools.sln
xvfb-run -a dotnet test Tools.sln --no-build --filter "Category!=Netns"
trap 'stubs/netns/net.sh down' EXIT
stubs/netns/net.sh up 2
stubs/netns/net.sh run xvfb-run -a env MONO_IOMAP=all dotnet test tests/Tests.csproj --no-build --filter "Category=Netns"
