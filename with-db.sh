#!/usr/bin/env bash
# Starts a private MariaDB on 127.0.0.1 with a throwaway data folder, loads src/schema.sql,
# runs the given command (by default the tests) against it, stops the server and exits with the command's status.
set -u
PATH=$PATH:/usr/sbin
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null; then
  apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server || exit 1
fi
PORT=${DB_PORT:-3307}
DATA=$(mktemp -d)
trap 'mariadb-admin --socket="$DATA/sock" -uroot shutdown 2>/dev/null; rm -rf "$DATA" "$DATA.log"' EXIT
mariadb-install-db --user=root --datadir="$DATA" --auth-root-authentication-method=normal >"$DATA.log" 2>&1 || { cat "$DATA.log"; exit 1; }
mariadbd --user=root --datadir="$DATA" --socket="$DATA/sock" --pid-file="$DATA/pid" --port="$PORT" --bind-address=127.0.0.1 >>"$DATA.log" 2>&1 &
for _ in $(seq 60); do mariadb-admin --socket="$DATA/sock" -uroot ping >/dev/null 2>&1 && break; sleep 0.5; done
mariadb --socket="$DATA/sock" -uroot < src/schema.sql || { cat "$DATA.log"; exit 1; }
export DRAMEVIA_CONNECTION_STRING="Server=127.0.0.1;Port=$PORT;Database=dramevia;User ID=root;Password=;"
if [ $# -eq 0 ]; then set -- dotnet test tests; fi
"$@"
