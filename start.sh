#!/usr/bin/env bash
# Starts the site: bash start.sh PORT [SITE_FOLDER]
# Builds EvreTix.dll into the site's bin/, makes App_Data/EvreTix.db from App_Data/schema.sql when it is missing,
# and serves the site on 127.0.0.1:PORT: Mono's fastcgi-mono-server4 behind nginx. Stops both on exit.
set -eu
here=$(cd "$(dirname "$0")" && pwd)
port=${1:?usage: bash start.sh PORT [SITE_FOLDER]}
site=$(cd "${2:-$here/src/EvreTix/WebSite}" && pwd)
dotnet build "$here/src/EvreTix/EvreTix.csproj" -nologo -v q -o "$site/bin" >&2
[ -f "$site/App_Data/EvreTix.db" ] || sqlite3 "$site/App_Data/EvreTix.db" < "$site/App_Data/schema.sql"
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; rm -rf "$run"' EXIT
trap 'exit 0' INT TERM
cat > "$run/nginx.conf" <<CONF
user root;
daemon off;
pid $run/nginx.pid;
error_log $run/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    proxy_temp_path $run/proxy;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    server {
        listen 127.0.0.1:$port;
        root $site;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass unix:$run/mono.sock;
        }
    }
}
CONF
fastcgi-mono-server4 /applications=/:"$site"/ /socket=unix:"$run/mono.sock" >"$run/mono.log" 2>&1 &
nginx -c "$run/nginx.conf" -e "$run/error.log" &
echo "EvreTix: http://127.0.0.1:$port/User/Login.aspx" >&2
wait
