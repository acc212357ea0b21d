// Stand-in for SQL Server: listens on 127.0.0.1 (port from the setting "Port" or
// SQLSERVER_STANDIN_PORT), speaks TDS to System.Data.SqlClient and hands each statement on to
// PostgreSQL (setting "PostgreSql" or SQLSERVER_STANDIN_PG). Each SQL Server database is one
// PostgreSQL database of the same name in lower case; "master" is created on start.
using System;
using System.Configuration;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Npgsql;

namespace SqlServerStandIn
{
    internal static class Program
    {
        internal static string PgBase;

        // Run once in every new database: the dbo schema, the T-SQL functions and operators the
        // translated statements call, and the catalog views sys.schemas and sys.objects.
        private const string InitSql = @"
create schema if not exists dbo; create schema if not exists sys;
create collation sys.ci (provider = icu, locale = 'und-u-ks-level2', deterministic = false);
create function sys.isnull(anycompatible, anycompatible) returns anycompatible language sql immutable as 'select coalesce($1, $2)';
create function sys.isnull(boolean, integer) returns boolean language sql immutable as 'select coalesce($1, $2 <> 0)';
create function sys.bit_eq(boolean, integer) returns boolean language sql immutable as 'select $1 = ($2 <> 0)';
create function sys.bit_ne(boolean, integer) returns boolean language sql immutable as 'select $1 <> ($2 <> 0)';
create operator sys.= (leftarg = boolean, rightarg = integer, function = sys.bit_eq, negator = operator(sys.<>));
create operator sys.<> (leftarg = boolean, rightarg = integer, function = sys.bit_ne, negator = operator(sys.=));
create operator sys.+ (leftarg = text, rightarg = text, function = textcat);
update pg_cast set castcontext = 'a' where (castsource, casttarget) in (('int4'::regtype, 'bool'::regtype), ('bool'::regtype, 'int4'::regtype));
create function sys.scope_identity() returns numeric(38,0) language plpgsql as 'begin return lastval(); exception when others then return null; end';
create function sys.ident_current(t text) returns numeric(38,0) language plpgsql as $$
declare s text; v numeric; begin
  select pg_get_serial_sequence(a.attrelid::regclass::text, a.attname) into s from pg_attribute a
   where a.attrelid = lower(replace(replace(t, '[', ''), ']', ''))::regclass and a.attidentity <> '';
  if s is null then return null; end if;
  execute 'select last_value from ' || s into v; return v; end $$;
create function sys.getdate() returns timestamp language sql stable as 'select localtimestamp';
create function sys.len(text) returns int language sql immutable as 'select length(rtrim($1))';
create view sys.schemas as select n.oid::int as schema_id, n.nspname::varchar(128) as name from pg_namespace n
  where n.nspname not like 'pg\_%' and n.nspname not in ('information_schema', 'public');
create view sys.objects as
  select p.oid::int as object_id, coalesce(obj_description(p.oid, 'pg_proc'), p.proname)::varchar(128) as name, p.pronamespace::int as schema_id,
    (case p.prokind when 'p' then 'P' else 'FN' end)::char(2) as type,
    (case p.prokind when 'p' then 'SQL_STORED_PROCEDURE' else 'SQL_SCALAR_FUNCTION' end)::varchar(60) as type_desc
  from pg_proc p join sys.schemas s on s.schema_id = p.pronamespace where s.name <> 'sys'
  union all
  select c.oid::int, c.relname::varchar(128), c.relnamespace::int, (case c.relkind when 'v' then 'V' else 'U' end)::char(2),
    (case c.relkind when 'v' then 'VIEW' else 'USER_TABLE' end)::varchar(60)
  from pg_class c join sys.schemas s on s.schema_id = c.relnamespace where c.relkind in ('r', 'v') and s.name <> 'sys';";

        private static void Main(string[] args)
        {
            string port = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PORT") ?? ConfigurationManager.AppSettings["Port"];
            PgBase = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_PG") ?? ConfigurationManager.AppSettings["PostgreSql"];
            if (!DatabaseExists("master"))
                CreateDatabase("master");
            // Only the loopback address is bound, so other machines can't connect, unlike SQL
            // Server, which listens on the addresses its network configuration names.
            var listener = new TcpListener(IPAddress.Loopback, int.Parse(port));
            listener.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + port);
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => new TdsSession(client).Run()) { IsBackground = true }.Start();
            }
        }

        internal static string ConnectionString(string database) =>
            new NpgsqlConnectionStringBuilder(PgBase) { Database = database.ToLowerInvariant(), SearchPath = "dbo,sys,public" }.ConnectionString;

        private static NpgsqlConnection Maintenance()
        {
            var c = new NpgsqlConnection(new NpgsqlConnectionStringBuilder(PgBase) { Database = "postgres", Pooling = false }.ConnectionString);
            c.Open();
            return c;
        }

        internal static bool DatabaseExists(string name)
        {
            using (var c = Maintenance())
            using (var cmd = new NpgsqlCommand("select count(*) from pg_database where datname = @n", c))
            {
                cmd.Parameters.AddWithValue("n", name.ToLowerInvariant());
                return (long)cmd.ExecuteScalar() > 0;
            }
        }

        internal static void CreateDatabase(string name)
        {
            using (var c = Maintenance())
                new NpgsqlCommand("create database \"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\"", c).ExecuteNonQuery();
            using (var c = new NpgsqlConnection(ConnectionString(name)))
            {
                c.Open();
                // Each new database gets only InitSql's objects, where SQL Server copies its model
                // database; in them scope_identity reads lastval(), the last sequence value of the
                // whole session rather than of the current scope.
                new NpgsqlCommand(InitSql, c).ExecuteNonQuery();
            }
        }

        internal static void DropDatabase(string name)
        {
            // WITH (FORCE) ends other sessions on the database and then drops it, where SQL
            // Server's DROP DATABASE fails while the database is in use.
            NpgsqlConnection.ClearAllPools();
            using (var c = Maintenance())
                new NpgsqlCommand("drop database \"" + name.ToLowerInvariant().Replace("\"", "\"\"") + "\" with (force)", c).ExecuteNonQuery();
        }
    }
}
