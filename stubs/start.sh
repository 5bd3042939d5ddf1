#!/usr/bin/env bash
# Starts what WinPuma talks to on this machine: the local MariaDB (127.0.0.1:3306) holding the shop's
# Puma database.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
"$here/mariadb.sh" 127.0.0.1
mariadb -h127.0.0.1 -uroot -pwinpuma -e "create database if not exists puma"
