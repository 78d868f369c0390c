#!/usr/bin/env bash
# Starts the whole site: a throw-away PostgreSQL cluster loaded with db/, the SQL Server
# stand-in of stubs/, fastcgi-mono-server4 serving src/, and nginx in front of it.
#   ./run.sh        start everything, print the address; Ctrl-C stops it all
#   ./run.sh test   start everything on the test ports, run the tests in tests/, stop
set -e
cd "$(dirname "$0")"
root=$PWD
mode=${1:-start}
tds=$(grep -o '127.0.0.1,[0-9]*' src/web.config | cut -d, -f2)
if [ "$mode" = test ]; then pgport=55442 fcgi=9110 web=8090; else pgport=55432 fcgi=9100 web=8080; fi
run=$(mktemp -d /tmp/quarimex.XXXXXX)
chmod 755 "$run"
pids=()
stop() {
    kill "${pids[@]}" 2>/dev/null || true
    $as pg_ctl -D "$run/pg" -m fast stop >/dev/null 2>&1 || true
    rm -rf "$run"
}
trap stop EXIT

dotnet build src/quarimex.csproj -nologo -v q
dotnet build stubs -nologo -v q -o "$run/stub"

mkdir "$run/pg"
as=""
if [ "$(id -u)" = 0 ]; then chown postgres "$run/pg"; as="runuser -u postgres --"; fi
$as initdb -D "$run/pg" --auth=trust -E UTF8 --locale=C.UTF-8 >/dev/null
$as pg_ctl -D "$run/pg" -o "-p $pgport -k $run/pg -c listen_addresses=127.0.0.1" -l "$run/pg/log" -w start >/dev/null
psql -h 127.0.0.1 -p $pgport -U postgres -q -c 'create database "quarimex$2013"'
psql -h 127.0.0.1 -p $pgport -U postgres -q -d 'quarimex$2013' -v ON_ERROR_STOP=1 -f db/quarimex.sql

dotnet "$run/stub/sqlserver-standin.dll" $tds "Host=127.0.0.1;Port=$pgport;Username=postgres;Database=quarimex\$2013" &
pids+=($!)
fastcgi-mono-server4 /applications=/:"$root/src" /socket=tcp:127.0.0.1:$fcgi >"$run/fastcgi.log" 2>&1 &
pids+=($!)
cat > "$run/nginx.conf" <<CONF
daemon off;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events {}
http {
    access_log off;
    client_body_temp_path $run/body;
    fastcgi_temp_path $run/fastcgi;
    proxy_temp_path $run/proxy;
    uwsgi_temp_path $run/uwsgi;
    scgi_temp_path $run/scgi;
    server {
        listen 127.0.0.1:$web;
        root $root/src;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_pass 127.0.0.1:$fcgi;
        }
    }
}
CONF
nginx -p "$run" -c "$run/nginx.conf" &
pids+=($!)

url=http://127.0.0.1:$web/
for i in $(seq 120); do
    [ "$(curl -s -o /dev/null -w '%{http_code}' ${url}quarimex_k_segsis.aspx)" = 200 ] && break
    sleep 1
done
if [ "$mode" = test ]; then
    QUARIMEX_URL=$url dotnet test tests -nologo
else
    echo "Quarimex is at ${url}quarimex_k_segsis.aspx (tree page: ${url}cns/quarimex_cns_tiptree.aspx); Ctrl-C stops it"
    wait
fi
