#!/usr/bin/env bash
# 启动 MariaDB（未应答时），建应用账号（取自 Config.ini），库不存在时按 schema.sql + data.sql 建库
# usage: sql/setup.sh [--fresh] [DBNAME]     --fresh：先删库再建；DBNAME 缺省取 Config.ini 的 [Database] Name
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
ini="$here/../Config.ini"

fresh=0
if [ "${1:-}" = "--fresh" ]; then fresh=1; shift; fi

get() {  # get 节 键
    awk -v s="[$1]" -v k="$2" '
        { sub(/\r$/, "") }
        /^\[/ { f = ($0 == s); next }
        f && index($0, "=") { n = substr($0, 1, index($0, "=") - 1); gsub(/ /, "", n)
                              if (n == k) { print substr($0, index($0, "=") + 1); exit } }' "$ini"
}

db="${1:-$(get Database Name)}"
user="$(get Database User)"
pass="$(get Database Password)"
if ! [[ "$db" =~ ^[A-Za-z0-9_]+$ && "$user" =~ ^[A-Za-z0-9_]+$ ]]; then
    echo "setup.sh: bad database or user name: '$db' '$user'" >&2; exit 1
fi

if ! mysqladmin ping --silent >/dev/null 2>&1; then
    mkdir -p /run/mysqld
    (mysqld_safe --user=root >/dev/null 2>&1 &)
    for _ in $(seq 60); do
        mysqladmin ping --silent >/dev/null 2>&1 && break
        sleep 1
    done
    mysqladmin ping --silent >/dev/null 2>&1 || { echo "setup.sh: MariaDB did not start" >&2; exit 1; }
fi

qpass="${pass//\\/\\\\}"; qpass="${qpass//\'/\\\'}"
mysql -uroot <<SQL
CREATE USER IF NOT EXISTS '$user'@'localhost' IDENTIFIED BY '$qpass';
CREATE USER IF NOT EXISTS '$user'@'127.0.0.1' IDENTIFIED BY '$qpass';
ALTER USER '$user'@'localhost' IDENTIFIED BY '$qpass';
ALTER USER '$user'@'127.0.0.1' IDENTIFIED BY '$qpass';
GRANT ALL PRIVILEGES ON \`$db\`.* TO '$user'@'localhost';
GRANT ALL PRIVILEGES ON \`$db\`.* TO '$user'@'127.0.0.1';
SQL

if [ "$fresh" = 1 ]; then
    mysql -uroot -e "DROP DATABASE IF EXISTS \`$db\`"
fi
if [ -z "$(mysql -uroot -N -e "SHOW DATABASES LIKE '$db'")" ]; then
    mysql -uroot -e "CREATE DATABASE \`$db\` CHARACTER SET utf8mb4 COLLATE utf8mb4_general_ci"
    mysql -uroot --default-character-set=utf8mb4 "$db" < "$here/schema.sql"
    mysql -uroot --default-character-set=utf8mb4 "$db" < "$here/data.sql"
    echo "setup.sh: database $db created"
fi
