#!/bin/bash
# Builds the site, creates its database from the schema when missing, and serves it on
# http://127.0.0.1:$PORT/ (nginx in front of Mono's FastCGI server) until stopped.
set -e
PORT=${PORT:-8080}
FASTCGI_PORT=${FASTCGI_PORT:-9000}

ROOT=$(cd "$(dirname "$0")" && pwd)
SITE=$ROOT/src
RUN=$(mktemp -d)
dotnet build "$SITE/TreeViewTest.csproj"
[ -f "$SITE/App_Data/Data.db" ] || sqlite3 "$SITE/App_Data/Data.db" < "$SITE/App_Data/Category.sql"

mkdir -p "$RUN/logs"
cat > "$RUN/nginx.conf" <<CONF
pid $RUN/nginx.pid;
error_log $RUN/logs/error.log;
events {}
http {
    access_log off;
    client_body_temp_path $RUN;
    fastcgi_temp_path $RUN;
    server {
        listen 127.0.0.1:$PORT;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_param PATH_INFO "";
            fastcgi_pass 127.0.0.1:$FASTCGI_PORT;
        }
    }
}
CONF

fastcgi-mono-server4 /applications=/:$SITE/ /socket=tcp:127.0.0.1:$FASTCGI_PORT &
trap 'kill $! 2>/dev/null; rm -rf "$RUN"' EXIT
echo "Serving http://127.0.0.1:$PORT/"
nginx -p "$RUN" -c "$RUN/nginx.conf" -g "daemon off;"
