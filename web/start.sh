#!/usr/bin/env bash
# Starts the web back office: builds the pages, lays the site out in run/site/, starts the SQL Server
# stand-in (when nothing listens on 14330 yet), fastcgi-mono-server4 on 127.0.0.1:9000 and nginx on
# 127.0.0.1:8080. web/stop.sh stops what this started. Arguments go to dotnet build.
# WEB_RUN, DB_PORT, FCGI_PORT and WEB_PORT set another run folder and other ports (a second site beside the first).
set -uo pipefail
ROOT=$(cd "$(dirname "$0")/.." && pwd)
RUN=${WEB_RUN:-$ROOT/run}
DB_PORT=${DB_PORT:-14330}
FCGI_PORT=${FCGI_PORT:-9000}
WEB_PORT=${WEB_PORT:-8080}
SITE=$RUN/site
export MONO_IOMAP=all

bash "$ROOT/web/stop.sh" >/dev/null 2>&1
mkdir -p "$RUN/logs" "$RUN/db" "$RUN/nginx"

echo "building the pages..."
(cd "$ROOT" && dotnet build web/PRINENOR.Modules.Web.csproj -nologo -v q -clp:ErrorsOnly "$@") || exit 1

# Site root: Web.config and resources (links), bin/ (copies of the build output), module folders (links).
rm -rf "$SITE"
mkdir -p "$SITE/bin"
cp -rs "$ROOT/web/site/." "$SITE/"
rm "$SITE/Web.config"
sed "s/127.0.0.1,14330/127.0.0.1,$DB_PORT/" "$ROOT/web/site/Web.config" >"$SITE/Web.config"
cp "$ROOT/build/PRINENOR.Modules.Web/"*.dll "$SITE/bin/"

# mirror SRC DEST [PRUNE]: links the views and static files under SRC into DEST, skipping the folder PRUNE.
mirror() {
    local src=$1 dest=$2 prune=${3:-}
    (cd "$src" && find . ${prune:+-path "./$prune" -prune -o} -type f \( -iname '*.aspx' -o -iname '*.ascx' -o -iname '*.js' \
        -o -iname '*.css' -o -iname '*.png' -o -iname '*.jpg' -o -iname '*.gif' \) -print) | while read -r f; do
        mkdir -p "$dest/$(dirname "$f")"
        ln -sf "$src/${f#./}" "$dest/$f"
    done
}
# src/PRINENOR/Modules/<Module>/ of 005 and 007 go to /modules/<module>/.
for part in 005_PRINENORModulesBrideDor 007_PRINENORModulesGarneLormainbiz; do
    for mod in "$ROOT/$part/src/PRINENOR/Modules/"*/; do
        [ -d "$mod" ] && mirror "${mod%/}" "$SITE/modules/$(basename "$mod" | tr 'A-Z' 'a-z')"
    done
done
mirror "$ROOT/005_PRINENORModulesBrideDor/src" "$SITE/modules/bridedor" PRINENOR
mirror "$ROOT/007_PRINENORModulesGarneLormainbiz/src" "$SITE/modules/garnelor/mainbiz" PRINENOR
mirror "$ROOT/008_PRINENORModulesBrideDorPadmainbi/src" "$SITE/modules/bridedorpad/mainbiz"

listening() { (exec 3<>"/dev/tcp/127.0.0.1/$1") 2>/dev/null; }
wait_port() { for _ in $(seq 1 "$2"); do listening "$1" && return 0; sleep 0.5; done; return 1; }

# SQL Server stand-in.
if listening "$DB_PORT"; then
    echo "SQL Server stand-in: already listening on 127.0.0.1:$DB_PORT"
elif [ -f "$ROOT/stubs/SqlServer/SqlServer.csproj" ]; then
    (cd "$ROOT" && dotnet build stubs/SqlServer/SqlServer.csproj -nologo -v q -clp:ErrorsOnly) || exit 1
    (cd "$ROOT" && exec dotnet build/SqlServer/SqlServer.dll --port "$DB_PORT" --db "$RUN/db/bridedor.db" --schema db) \
        >"$RUN/logs/sqlserver.log" 2>&1 &
    echo $! >"$RUN/sqlserver.pid"
    if wait_port "$DB_PORT" 60 && kill -0 "$(cat "$RUN/sqlserver.pid")" 2>/dev/null; then
        echo "SQL Server stand-in: 127.0.0.1:$DB_PORT (db $RUN/db/bridedor.db)"
    else
        echo "SQL Server stand-in did not start, see $RUN/logs/sqlserver.log"
    fi
else
    echo "SQL Server stand-in: stubs/SqlServer not there yet, skipped"
fi

# ASP.NET (Mono) behind nginx.
fastcgi-mono-server4 /applications=/:"$SITE" /socket=tcp:127.0.0.1:$FCGI_PORT >"$RUN/logs/fastcgi.log" 2>&1 &
echo $! >"$RUN/fastcgi.pid"

cat >"$RUN/nginx.conf" <<EOF
daemon off;
user $(id -un) $(id -gn);
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/logs/nginx-error.log;
events { worker_connections 64; }
http {
    include /etc/nginx/mime.types;
    access_log $RUN/logs/nginx-access.log;
    client_body_temp_path $RUN/nginx/body;
    fastcgi_temp_path $RUN/nginx/fastcgi;
    proxy_temp_path $RUN/nginx/proxy;
    uwsgi_temp_path $RUN/nginx/uwsgi;
    scgi_temp_path $RUN/nginx/scgi;
    client_max_body_size 20m;
    charset utf-8;
    server {
        listen 127.0.0.1:$WEB_PORT;
        root $SITE;
        index default.aspx;
        location ~* \.(aspx|axd|ashx|asmx)\$ {
            fastcgi_pass 127.0.0.1:$FCGI_PORT;
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
        }
    }
}
EOF
nginx -e "$RUN/logs/nginx-error.log" -c "$RUN/nginx.conf" >"$RUN/logs/nginx.log" 2>&1 &
echo $! >"$RUN/nginx.master.pid"

wait_port "$FCGI_PORT" 40 || { echo "fastcgi-mono-server4 did not start, see $RUN/logs/fastcgi.log"; exit 1; }
wait_port "$WEB_PORT" 20 || { echo "nginx did not start, see $RUN/logs/nginx-error.log"; exit 1; }
echo "web back office: http://127.0.0.1:$WEB_PORT/modules/  (site in $SITE, logs in $RUN/logs, stop: bash web/stop.sh)"
