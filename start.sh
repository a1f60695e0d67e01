#!/bin/bash
# Starts the portal on this machine: the SQL Server stand-in (127.0.0.1:1433), the Hall stand-in
# (127.0.0.1:9100), the SMTP and SMS sinks (2525, 9400), the billing stand-in (9401), fastcgi-mono-server4 for the portal (9000) and the tool site (9001), and nginx
# (portal http://127.0.0.1:8080/, tool site http://127.0.0.1:8081/). Pids and logs go to run/.
#   bash start.sh        build if needed, (re)start everything, wait until the portal answers
#   bash start.sh stop   stop what the recorded pids name
set -u
ROOT=$(cd "$(dirname "$0")" && pwd)
RUN=$ROOT/run
PORTAL=$ROOT/site
TOOL=$ROOT/011_web/site
export MONO_IOMAP=all
mkdir -p "$RUN/logs"

stop_all() {
    local f pid
    # the reverse of the start order, then anything else recorded
    for f in "$RUN"/nginx.pid "$RUN"/fastcgi-*.pid "$RUN"/billing.pid "$RUN"/sms.pid "$RUN"/smtp.pid "$RUN"/hall.pid "$RUN"/sqlserver.pid "$RUN"/*.pid; do
        [ -f "$f" ] || continue
        pid=$(cat "$f")
        # only a process that is still ours (its command line names this checkout)
        if [ -n "$pid" ] && grep -qF "$ROOT" "/proc/$pid/cmdline" 2>/dev/null; then
            kill "$pid" 2>/dev/null
            for _ in $(seq 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
            kill -9 "$pid" 2>/dev/null
            echo "stopped $(basename "$f" .pid) ($pid)"
        fi
        rm -f "$f"
    done
}

# start NAME LOG CMD...: runs CMD in its own session, records its pid in run/NAME.pid
start() {
    local name=$1 log=$2; shift 2
    setsid "$@" >"$log" 2>&1 </dev/null &
    echo $! >"$RUN/$name.pid"
}

# wait_ready NAME LOG SECONDS: waits for "ready" in LOG while the process lives
wait_ready() {
    local pid; pid=$(cat "$RUN/$1.pid")
    for _ in $(seq $(($3 * 5))); do
        grep -qx ready "$2" 2>/dev/null && return 0
        kill -0 "$pid" 2>/dev/null || break
        sleep 0.2
    done
    echo "$1 did not become ready; tail of $2:"; tail -n 30 "$2"
    return 1
}

stop_all
[ "${1:-}" = stop ] && exit 0

cd "$ROOT" || exit 1

# Build when a source or project file is newer than the last build.
stamp=$RUN/build.stamp
if [ ! -f "$stamp" ] || [ -n "$(find "$ROOT" \( -path "$RUN" -o -name bin -o -name obj -o -name .git \) -prune -o \
        \( -name '*.cs' -o -name '*.csproj' -o -name '*.props' -o -name '*.sln' \) -newer "$stamp" -print -quit)" ]; then
    echo "building BackEnd.sln ..."
    dotnet build BackEnd.sln -v q -nologo || { echo "build failed"; exit 1; }
    touch "$stamp"
fi

# Assemblies the sites load: every part's output (the modulecontrol part's own copies last), the tool site's.
mkdir -p "$PORTAL/bin"
for d in 0*_*/bin/Debug 008_comixvaviamodulecontrol/bin/Debug; do
    case $d in 011_*) continue ;; esac
    cp -p "$d"/*.dll "$d"/*.pdb "$PORTAL/bin/" 2>/dev/null
done
[ -f 008_comixvaviamodulecontrol/bin/Debug/com.ixvavia.modulecontrol.dll ] ||
    echo "note: 008 (com.ixvavia.modulecontrol) is not built yet; the portal answers with errors until it is"
if ls 011_web/bin/Debug/*.dll >/dev/null 2>&1; then
    mkdir -p "$TOOL/bin"
    cp -p 011_web/bin/Debug/*.dll 011_web/bin/Debug/*.pdb "$TOOL/bin/" 2>/dev/null
fi

# 1. SQL Server stand-in. The database is made anew when the schema or data script is newer than it.
sql=$ROOT/stubs/SqlServer/bin/Debug/SqlServer.dll
if [ -f "$sql" ]; then
    db=$RUN/portal.db
    for s in "$PORTAL/config/schema.sql" "$PORTAL/config/data.sql"; do
        [ -f "$db" ] && [ "$s" -nt "$db" ] && { echo "note: $(basename "$s") changed: new database"; rm -f "$db"; }
    done
    init=()
    for s in "$PORTAL/config/schema.sql" "$PORTAL/config/data.sql"; do
        if [ -f "$s" ]; then init+=(--init "$s"); else echo "note: $s is missing"; fi
    done
    start sqlserver "$RUN/sqlserver.log" dotnet "$sql" --port 1433 --db "$db" "${init[@]}"
    wait_ready sqlserver "$RUN/sqlserver.log" 60 || { stop_all; exit 1; }
else
    echo "note: SQL Server stand-in not built (stubs/SqlServer): skipped"
fi

# stand_in NAME FILE CMD...: starts a built stand-in (FILE) and waits for it; the portal goes on without it.
stand_in() {
    local name=$1 file=$2; shift 2
    if [ -f "$file" ]; then
        start "$name" "$RUN/$name.log" "$@"
        wait_ready "$name" "$RUN/$name.log" 60 || echo "note: going on without it"
    else
        echo "note: $name stand-in not built ($file): skipped"
    fi
}

# 2. Hall stand-in (game hall remoting server), 127.0.0.1:9100.
hall=$ROOT/stubs/Hall/Server/bin/Debug/HallServer.exe
stand_in hall "$hall" mono "$hall" 9100
# 3. SMTP sink (127.0.0.1:2525, mail to run/mail), SMS gateway sink (127.0.0.1:9400, run/sms) and the
# billing stand-in (127.0.0.1:9401: the providers' payment verification, which confirms no payment).
smtp=$ROOT/stubs/Smtp/bin/Debug/Smtp.dll
stand_in smtp "$smtp" dotnet "$smtp" --port 2525 --dir "$RUN/mail"
sms=$ROOT/stubs/Sms/bin/Debug/Sms.dll
stand_in sms "$sms" dotnet "$sms" --port 9400 --dir "$RUN/sms"
billing=$ROOT/stubs/Billing/bin/Debug/Billing.dll
stand_in billing "$billing" dotnet "$billing" --port 9401

# 4. fastcgi-mono-server4 for each site.
start fastcgi-portal "$RUN/fastcgi-portal.log" fastcgi-mono-server4 "/applications=/:$PORTAL" \
    /socket=tcp:127.0.0.1:9000 /loglevels=Standard /printlog
tool_server=""
if ls "$TOOL"/bin/*.dll >/dev/null 2>&1; then
    start fastcgi-tool "$RUN/fastcgi-tool.log" fastcgi-mono-server4 "/applications=/:$TOOL" \
        /socket=tcp:127.0.0.1:9001 /loglevels=Standard /printlog
    tool_server="server { listen 127.0.0.1:8081; root $TOOL; include $RUN/nginx-site.inc; location / { fastcgi_pass 127.0.0.1:9001; include $RUN/nginx-fcgi.inc; } }"
else
    echo "note: tool site not built (011_web): skipped"
fi

# 5. nginx, with a config of its own under run/.
mkdir -p "$RUN/nginx-tmp"
cat >"$RUN/nginx-fcgi.inc" <<EOF
include /etc/nginx/fastcgi_params;
fastcgi_param PATH_INFO "";
fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
EOF
# "/" is the home page (Mono's System.Web has no default documents); static files straight from disk;
# .html pages are routed by the HTTP module, so they go to fastcgi (the tool site's .htm pages too;
# the portal's .htm pages under misc/, help/, oauth/ are static)
cat >"$RUN/nginx-site.inc" <<EOF
location = / { rewrite ^ /index.html last; }
location ~* \.(css|js|jpg|jpeg|png|gif|ico|swf|woff|woff2|ttf|svg)\$ { }
EOF
cat >"$RUN/nginx.conf" <<EOF
daemon off;
worker_processes 1;
pid $RUN/nginx.pid;
error_log $RUN/nginx-error.log;
events { worker_connections 256; }
http {
    include /etc/nginx/mime.types;
    access_log $RUN/nginx-access.log;
    client_body_temp_path $RUN/nginx-tmp/body;
    proxy_temp_path $RUN/nginx-tmp/proxy;
    fastcgi_temp_path $RUN/nginx-tmp/fastcgi;
    uwsgi_temp_path $RUN/nginx-tmp/uwsgi;
    scgi_temp_path $RUN/nginx-tmp/scgi;
    client_max_body_size 20m;
    server {
        listen 127.0.0.1:8080;
        root $PORTAL;
        include $RUN/nginx-site.inc;
        location ~* \.htm\$ { }
        location / { fastcgi_pass 127.0.0.1:9000; include $RUN/nginx-fcgi.inc; }
    }
    $tool_server
}
EOF
start nginx "$RUN/nginx.log" nginx -e "$RUN/nginx-error.log" -p "$RUN" -c "$RUN/nginx.conf"

# 6. Wait until the portal answers (any HTTP status from the site; nginx answers 502 until fastcgi listens).
code=000
deadline=$((SECONDS + 120))
while [ $SECONDS -lt $deadline ]; do
    code=$(curl -s -o /dev/null -w '%{http_code}' --max-time $((deadline - SECONDS + 1)) http://127.0.0.1:8080/)
    case $code in 000|502|504) sleep 1 ;; *) break ;; esac
done
case $code in 000|502|504)
    echo "the portal did not answer on http://127.0.0.1:8080/"
    for l in nginx-error.log nginx.log fastcgi-portal.log sqlserver.log hall.log smtp.log sms.log; do
        [ -f "$RUN/$l" ] && { echo "--- $l"; tail -n 20 "$RUN/$l"; }
    done
    stop_all
    exit 1 ;;
esac
echo "portal: http://127.0.0.1:8080/ (answered $code)"
[ -n "$tool_server" ] && echo "tool site: http://127.0.0.1:8081/"
exit 0
