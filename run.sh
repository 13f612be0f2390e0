#!/usr/bin/env bash
# ./run.sh starts the game against the stand-in server; ./run.sh test builds and runs the tests.
# Starts MariaDB (loading db/schema.sql and stubs/world.sql into a database that is missing; the
# tests always get a fresh one), the stand-in server and, where there is no screen, Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
mode=${1:-game}
db=game port=8088
[ "$mode" = test ] && db=game_test port=8089
started=()
trap 'for p in "${started[@]}"; do kill "$p" 2>/dev/null || true; done' EXIT

service mariadb start >/dev/null
if [ "$mode" = test ] || ! mysql -e "USE $db" 2>/dev/null; then
  mysql -e "DROP DATABASE IF EXISTS $db; CREATE DATABASE $db;
    CREATE USER IF NOT EXISTS 'game'@'localhost' IDENTIFIED BY 'game'; GRANT ALL ON $db.* TO 'game'@'localhost';"
  cat db/schema.sql stubs/world.sql | mysql "$db"
fi

dotnet build -v q -nologo stubs/server/Server.csproj
dotnet build -v q -nologo src/Game.csproj
export GAME_DB="Server=/run/mysqld/mysqld.sock;Database=$db;User ID=game;Password=game"
export GAME_SERVER_URL="http://127.0.0.1:$port"
dotnet stubs/server/bin/Debug/net10.0/Server.dll "$GAME_SERVER_URL/" &
started+=($!)
until curl -sf "$GAME_SERVER_URL/time.aspx" >/dev/null; do sleep 0.2; done

[ -e /dev/snd ] || export ALSOFT_DRIVERS=null
if [ -z "${DISPLAY:-}" ]; then
  export DISPLAY=:99
  if [ ! -e /tmp/.X11-unix/X99 ]; then
    Xvfb :99 -screen 0 1024x768x24 >/dev/null 2>&1 &
    started+=($!)
    until [ -e /tmp/.X11-unix/X99 ]; do sleep 0.2; done
  fi
fi

if [ "$mode" = test ]; then
  dotnet test tests/Tests.csproj
else
  (cd src/bin/Debug/net10.0 && ./MerchantSeas)
fi
