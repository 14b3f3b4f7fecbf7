#!/usr/bin/env bash
# サイトを起動し、止めるまで http://127.0.0.1:8080/Login.aspx で応答する (Ctrl+C で停止)
set -euo pipefail
source "$(dirname "$0")/site.sh"
site_install
site_build
trap site_stop EXIT
trap 'exit 0' INT TERM
site_start
echo "http://127.0.0.1:8080/Login.aspx (Ctrl+C で停止)"
while sleep 1; do :; done
