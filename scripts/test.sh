#!/usr/bin/env bash
# ビルドし、サイト一式を起動して全テストを流し、起動したものを止める
set -euo pipefail
source "$(dirname "$0")/site.sh"
site_install
site_build
trap site_stop EXIT
site_start
dotnet test "$ROOT/tests/JobSeekerMatching.Tests/JobSeekerMatching.Tests.csproj" -nologo
