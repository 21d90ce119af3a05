#!/usr/bin/env bash
# Starts MiviVel against the stand-ins in stubs/: ./start.sh [account profile N]
set -e
cd "$(dirname "$0")"
. stubs/env.sh
dotnet build src/MiviVel.csproj -v q -nologo
start_stubs
mono src/bin/Debug/net48/MiviVel.exe "$@"
