#!/usr/bin/env bash
# Stops what web/start.sh started (nginx, fastcgi-mono-server4, and the SQL Server stand-in if it started it).
RUN=${WEB_RUN:-$(cd "$(dirname "$0")/.." && pwd)/run}
for name in nginx.master fastcgi sqlserver; do
    f=$RUN/$name.pid
    [ -f "$f" ] || continue
    pid=$(cat "$f")
    if kill "$pid" 2>/dev/null; then
        for _ in $(seq 1 20); do kill -0 "$pid" 2>/dev/null || break; sleep 0.25; done
        kill -9 "$pid" 2>/dev/null
        echo "stopped $name ($pid)"
    fi
    rm -f "$f"
done
