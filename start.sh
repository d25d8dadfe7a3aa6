#!/usr/bin/env bash
# Starts CMSCustomer at http://127.0.0.1:$PORT (default 8080): fastcgi-mono-server4 behind nginx.
# WEB_ROOT (default src/) is the built web root; its App_Data/CMSCustomer.db is made from schema.sql when missing.
set -e
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-$((PORT + 1))}
WEB_ROOT=$(cd "${WEB_ROOT:-$(dirname "$0")/src}" && pwd)
[ -f "$WEB_ROOT/App_Data/CMSCustomer.db" ] || sqlite3 "$WEB_ROOT/App_Data/CMSCustomer.db" < "$WEB_ROOT/App_Data/schema.sql"
mkdir -p "$WEB_ROOT/Content/log"
RUN_DIR=$(mktemp -d /tmp/cmscustomer-nginx.XXXXXX)
chmod 755 "$RUN_DIR"  # nginx's worker (nobody, when started as root) keeps request bodies over 16 KB in its temp folders here
cat > "$RUN_DIR/nginx.conf" <<CONF
daemon off;
pid $RUN_DIR/nginx.pid;
error_log $RUN_DIR/error.log;
events {}
http {
  access_log off;
  client_body_temp_path $RUN_DIR/body;
  fastcgi_temp_path $RUN_DIR/fastcgi;
  proxy_temp_path $RUN_DIR/proxy;
  uwsgi_temp_path $RUN_DIR/uwsgi;
  scgi_temp_path $RUN_DIR/scgi;
  client_max_body_size 100m;
  server {
    listen 127.0.0.1:$PORT;
    root $WEB_ROOT;
    location / {
      fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$WEB_ROOT" /socket=tcp:127.0.0.1:$FASTCGI_PORT &
FASTCGI_PID=$!
trap 'kill $FASTCGI_PID 2>/dev/null; rm -rf "$RUN_DIR"' EXIT
echo "CMSCustomer: http://127.0.0.1:$PORT/"
nginx -c "$RUN_DIR/nginx.conf"
