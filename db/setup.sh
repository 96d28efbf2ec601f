#!/usr/bin/env bash
# Installs MariaDB if it is missing, starts it, lets root on localhost log in with the password that
# the connection string in src/Register.cs names (the socket login stays), and loads db/schema.sql
# into the database "game". It can run again without harm.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v mariadbd >/dev/null; then
  apt-get update
  DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mariadb-admin ping --silent >/dev/null 2>&1; then
  service mariadb start
fi
password=$(grep -o 'password=[^;]*' ../src/Register.cs | cut -d= -f2)
mariadb -u root <<SQL
ALTER USER root@localhost IDENTIFIED VIA unix_socket OR mysql_native_password USING PASSWORD('$password');
CREATE DATABASE IF NOT EXISTS game;
SQL
mariadb -u root game < schema.sql
