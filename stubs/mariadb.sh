#!/usr/bin/env bash
# Stand-in hosts for WinPuma: starts MariaDB servers (Debian's mariadb-server, real) on this machine.
#   stubs/mariadb.sh 127.0.0.1 [127.0.0.2 ...]
# Each address gets its own data folder under /var/tmp/winpuma/<address> and a server bound to
# <address>:3306, with lower_case_table_names=1 as on the shop's Windows servers, and the user
# root@'%' with the password given in ROOT_PASS_<address with _> (default: winpuma).
set -euo pipefail
base=/var/tmp/winpuma
for ip in "$@"; do
    dir=$base/$ip
    mkdir -p "$dir"
    if mariadb-admin --socket="$dir/mysqld.sock" ping >/dev/null 2>&1; then continue; fi
    first=0
    if [ ! -d "$dir/data/mysql" ]; then
        mariadb-install-db --no-defaults --user=root --datadir="$dir/data" --lower-case-table-names=1 \
            --auth-root-authentication-method=normal >"$dir/install.log" 2>&1
        first=1
    fi
    mariadbd --no-defaults --user=root --datadir="$dir/data" --socket="$dir/mysqld.sock" \
        --pid-file="$dir/mysqld.pid" --bind-address="$ip" --port=3306 --lower-case-table-names=1 \
        --skip-name-resolve --skip-log-bin --innodb-buffer-pool-size=64M --max-allowed-packet=256M \
        --character-set-server=utf8mb4 --collation-server=utf8mb4_general_ci \
        >"$dir/mysqld.log" 2>&1 &
    for _ in $(seq 60); do
        mariadb-admin --socket="$dir/mysqld.sock" ping >/dev/null 2>&1 && break
        sleep 1
    done
    if [ "$first" = 1 ]; then
        var="ROOT_PASS_${ip//./_}"
        pass="${!var:-winpuma}"
        mariadb --socket="$dir/mysqld.sock" -uroot <<SQL
DELETE FROM mysql.global_priv WHERE NOT (User='root' AND Host='localhost') AND User NOT IN ('mariadb.sys','PUBLIC');
FLUSH PRIVILEGES;
CREATE USER IF NOT EXISTS 'root'@'%' IDENTIFIED BY '$pass';
GRANT ALL PRIVILEGES ON *.* TO 'root'@'%' WITH GRANT OPTION;
FLUSH PRIVILEGES;
SQL
    fi
    echo "MariaDB on $ip:3306 ($dir)"
done
