#!/usr/bin/env bash
# Starts what WinPuma talks to on this machine:
# - the local MariaDB (127.0.0.1:3306): the shop's Puma database `puma` and the HQ's databases;
# - the sample HQ (unpointx, db502276), loaded afresh;
# - the HQ stand-in (stubs/HQServer) on 127.0.0.1 at WinPuma.ini [ServerConfig] Port;
# - two POS terminals: MariaDB on 127.0.0.2 and 127.0.0.3 (the addresses of the sample poslist rows),
#   database maxpos with sample sales, loaded afresh.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
"$here/mariadb.sh" 127.0.0.1
pospass=$(sed -n '/^\[POS\]/,/^\[/s/^LogPass=//p' "$here/../WinPuma/WinPuma.ini" | tr -d '\r')
ROOT_PASS_127_0_0_2=$pospass ROOT_PASS_127_0_0_3=$pospass "$here/mariadb.sh" 127.0.0.2 127.0.0.3
mariadb -h127.0.0.1 -uroot -pwinpuma -e "create database if not exists puma"

dotnet build "$here/HQServer/HQServer.csproj" -nologo -v q -o "$here/HQServer/bin/out" >/dev/null
export MONO_IOMAP=all
hq="$here/HQServer/bin/out"
mono "$hq/HQServer.exe" load "$hq/WinPuma.ini"
mono "$hq/HQServer.exe" pos "$hq/WinPuma.ini" 127.0.0.2 010101
mono "$hq/HQServer.exe" pos "$hq/WinPuma.ini" 127.0.0.3 010102
port=$(sed -n 's/^Port=//p' "$hq/WinPuma.ini" | tr -d '\r')
# end only the stand-in that this checkout started before
if [ -f "$hq/serve.pid" ]; then
    pid=$(cat "$hq/serve.pid")
    kill "$pid" 2>/dev/null && timeout 10 tail --pid="$pid" -f /dev/null || true
fi
nohup mono "$hq/HQServer.exe" serve "$hq/WinPuma.ini" >"$hq/serve.log" 2>&1 &
echo $! >"$hq/serve.pid"
for _ in $(seq 30); do
    (echo >"/dev/tcp/127.0.0.1/$port") 2>/dev/null && break
    sleep 1
done
echo "HQ stand-in on 127.0.0.1:$port"
