#!/usr/bin/env bash
# Installs what is missing (as root), builds the program and its tests, and runs the tests.
set -e
cd "$(dirname "$0")"
need=""
for p in mono-complete mono-fastcgi-server4 nginx-light sqlite3; do dpkg -s $p >/dev/null 2>&1 || need="$need $p"; done
if [ -n "$need" ]; then apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null; fi
dotnet build src/CMSCustomer.csproj -nologo -v q
dotnet build tests/CMSCustomer.Tests/CMSCustomer.Tests.csproj -nologo -v q
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net452/xunit.console.exe" \
  tests/CMSCustomer.Tests/bin/Debug/net48/CMSCustomer.Tests.dll "$@"
