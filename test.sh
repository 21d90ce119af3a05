#!/usr/bin/env bash
# Builds the program, the stand-ins and the tests, starts the stand-ins, and runs all tests.
set -e
cd "$(dirname "$0")"
. stubs/env.sh
start_stubs
dotnet test tests/MiviVel.Tests
