#!/usr/bin/env bash
# ビルドし、サイト一式を起動して全テストを流し、起動したものを止める
set -euo pipefail
source "$(dirname "$0")/site.sh"
TESTS="$ROOT/tests/JobSeekerMatching.Tests/JobSeekerMatching.Tests.csproj"
site_install
site_build
dotnet build "$TESTS" -nologo -v q
trap site_stop EXIT
site_start
dotnet test "$TESTS" --no-build -nologo | tee "$RUN/test.log"
# 結果の一行 (CI が読む形)
passed=$(grep -oP 'Passed:\s+\K\d+' "$RUN/test.log" | tail -1)
failed=$(grep -oP 'Failed:\s+\K\d+' "$RUN/test.log" | tail -1)
echo "tests: ${passed:-0} passed, ${failed:-0} failed"
