# Stand-in for SQL Server (sourced by build-and-test.sh): starts an own PostgreSQL cluster and the
# TDS stand-in on 127.0.0.1 in the background, waits until both answer and registers their stops.
# Settings: SQLSERVER_PGDATA (cluster folder), SQLSERVER_PGPORT (54330), SQLSERVER_STANDIN_PORT (14330).
SQLSERVER_PGDATA=${SQLSERVER_PGDATA:-/tmp/enterprise-sqlserver-pg}
SQLSERVER_PGPORT=${SQLSERVER_PGPORT:-54330}
SQLSERVER_STANDIN_PORT=${SQLSERVER_STANDIN_PORT:-14330}
export SQLSERVER_STANDIN_PORT
export SQLSERVER_STANDIN_PG="Host=127.0.0.1;Port=$SQLSERVER_PGPORT;Username=postgres"
sqlserver_pgbin=$(ls -d /usr/lib/postgresql/*/bin | sort -V | tail -1)
# PostgreSQL refuses to run as root, so root hands its commands to the postgres user.
sqlserver_pg() { if [ "$(id -u)" = 0 ]; then su postgres -s /bin/sh -c "$1"; else sh -c "$1"; fi; }
sqlserver_wait() { for _ in $(seq 1 60); do (echo >"/dev/tcp/127.0.0.1/$1") 2>/dev/null && return 0; sleep 0.5; done; echo "port $1 does not answer" >&2; return 1; }
if ! sqlserver_pg "$sqlserver_pgbin/pg_ctl -D $SQLSERVER_PGDATA status" >/dev/null 2>&1; then
  # A stopped cluster is made afresh, so each run starts from empty databases.
  if [ -f "$SQLSERVER_PGDATA/PG_VERSION" ]; then rm -rf "$SQLSERVER_PGDATA"; fi
  sqlserver_pg "$sqlserver_pgbin/initdb -D $SQLSERVER_PGDATA -U postgres -A trust -E UTF8 --locale=C.UTF-8 >/dev/null"
  sqlserver_pg "$sqlserver_pgbin/pg_ctl -D $SQLSERVER_PGDATA -l $SQLSERVER_PGDATA/server.log -w -o '-p $SQLSERVER_PGPORT -k /tmp -c listen_addresses=127.0.0.1' start >/dev/null"
  STOP_COMMANDS+=("sqlserver_pg '$sqlserver_pgbin/pg_ctl -D $SQLSERVER_PGDATA -m fast stop' >/dev/null")
fi
sqlserver_wait "$SQLSERVER_PGPORT"
if ! (echo >"/dev/tcp/127.0.0.1/$SQLSERVER_STANDIN_PORT") 2>/dev/null; then
  mono stubs/SqlServer/bin/Debug/SqlServerStandIn.exe >"$SQLSERVER_PGDATA.standin.log" 2>&1 &
  STOP_COMMANDS+=("kill $!")
fi
sqlserver_wait "$SQLSERVER_STANDIN_PORT"
