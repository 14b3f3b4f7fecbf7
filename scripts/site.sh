#!/usr/bin/env bash
# サイトに要るものを入れ、ビルドし、起動・停止する。start.sh と test.sh から source して使う。
# MariaDB (db/ を読み込む) → SQL Server の代わり (stubs/SqlServer, 1433) → fastcgi-mono-server4 (9000) → nginx (8080)
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
RUN="$ROOT/run"

site_install() {
    local pkgs="mono-complete mono-fastcgi-server4 nginx mariadb-server curl"
    if ! dpkg -s $pkgs >/dev/null 2>&1; then
        apt-get update -qq
        DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $pkgs >/dev/null
    fi
}

site_build() {
    dotnet build "$ROOT/src/JobSeekerMatching.csproj" -nologo -v q
    dotnet build "$ROOT/stubs/SqlServer/SqlServer.csproj" -c Release -nologo -v q
}

wait_port() {  # wait_port PORT: 最大60秒、ポートが開くのを待つ
    for _ in $(seq 120); do
        (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0
        sleep 0.5
    done
    echo "port $1 did not open" >&2; return 1
}

site_start() {
    mkdir -p "$RUN/nginx-tmp"
    service mariadb start >/dev/null
    mariadb < "$ROOT/db/JobSeekerMatching.sql"

    dotnet "$ROOT/stubs/SqlServer/bin/Release/net10.0/SqlServer.dll" 1433 127.0.0.1:3306 > "$RUN/sqlserver.log" 2>&1 &
    echo $! > "$RUN/sqlserver.pid"
    wait_port 1433

    fastcgi-mono-server4 /applications=/:"$ROOT/src" /socket=tcp:127.0.0.1:9000 > "$RUN/fastcgi.log" 2>&1 &
    echo $! > "$RUN/fastcgi.pid"
    wait_port 9000

    nginx -p "$ROOT" -e "$RUN/nginx-error.log" -c scripts/nginx.conf
    wait_port 8080
    # 最初の要求でページがコンパイルされ、Application_Start が走る
    curl -sf -o /dev/null --max-time 120 http://127.0.0.1:8080/Login.aspx
}

site_stop() {
    [ -f "$RUN/nginx.pid" ] && nginx -p "$ROOT" -e "$RUN/nginx-error.log" -c scripts/nginx.conf -s stop 2>/dev/null
    for name in fastcgi sqlserver; do
        [ -f "$RUN/$name.pid" ] && kill "$(cat "$RUN/$name.pid")" 2>/dev/null
        rm -f "$RUN/$name.pid"
    done
    service mariadb stop >/dev/null 2>&1
    return 0
}
