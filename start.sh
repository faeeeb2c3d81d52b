#!/usr/bin/env bash
# Prepares this machine for ZENTEVEL's tests and example: installs MariaDB (and Mono)
# when missing, starts MariaDB, loads db/zentevel.sql, builds and (re)starts the
# SQL Server stand-in (stubs/SqlServer) on 127.0.0.1:${ZENTEVEL_SQL_PORT:-14330}.
set -euo pipefail
cd "$(dirname "$0")"
PORT="${ZENTEVEL_SQL_PORT:-14330}"
MYSQL_CS="${ZENTEVEL_MYSQL:-Server=/run/mysqld/mysqld.sock;Protocol=Unix;User ID=root;AllowUserVariables=true}"

missing=()
command -v mysqld >/dev/null 2>&1 || [ -x /usr/sbin/mariadbd ] || missing+=(mariadb-server)
command -v mono >/dev/null 2>&1 || missing+=(mono-complete)
if [ ${#missing[@]} -gt 0 ]; then
  echo "start.sh: installing ${missing[*]}"
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq && apt-get install -y -qq "${missing[@]}" >/dev/null
fi

if ! mysqladmin ping >/dev/null 2>&1; then
  echo "start.sh: starting MariaDB"
  mkdir -p /run/mysqld && chown mysql:mysql /run/mysqld 2>/dev/null || true
  service mariadb start >/dev/null 2>&1 || (nohup mysqld_safe >/dev/null 2>&1 &)
  for _ in $(seq 60); do mysqladmin ping >/dev/null 2>&1 && break; sleep 0.5; done
  mysqladmin ping >/dev/null || { echo "start.sh: MariaDB does not answer" >&2; exit 1; }
fi

if [ -f db/zentevel.sql ]; then
  echo "start.sh: loading db/zentevel.sql"
  mysql < db/zentevel.sql
else
  echo "start.sh: db/zentevel.sql not found, database not loaded"
fi

dotnet build -c Release -nologo -v q stubs/SqlServer >/dev/null || dotnet build -c Release -nologo stubs/SqlServer
mkdir -p .run && echo '*' > .run/.gitignore
old="$(cat .run/sqlserver.pid 2>/dev/null || true)"
if [ -n "$old" ] && grep -q SqlServer.dll "/proc/$old/cmdline" 2>/dev/null; then
  kill "$old"; while kill -0 "$old" 2>/dev/null; do sleep 0.2; done
fi
rm -f .run/sqlserver.pid
nohup setsid dotnet stubs/SqlServer/bin/Release/net10.0/SqlServer.dll "$PORT" "$MYSQL_CS" \
  >.run/sqlserver.log 2>&1 </dev/null &
echo $! > .run/sqlserver.pid
for _ in $(seq 60); do
  kill -0 "$(cat .run/sqlserver.pid)" 2>/dev/null || break
  if (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null; then
    echo "start.sh: SQL Server stand-in on 127.0.0.1:$PORT (log .run/sqlserver.log)"; exit 0
  fi
  sleep 0.5
done
echo "start.sh: the stand-in did not start; see .run/sqlserver.log" >&2; cat .run/sqlserver.log >&2; exit 1
