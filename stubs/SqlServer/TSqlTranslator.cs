// Stand-in for SQL Server: turns a T-SQL batch into PostgreSQL statements, only as far as the
// project's SQL and schema files need (brackets, N'..', TOP, IDENTITY, T-SQL type names, COUNT as
// int, statements without ';', CREATE PROCEDURE without parameters). isnull, bit comparisons,
// string '+', SCOPE_IDENTITY and the catalog views are PostgreSQL objects (Program.InitSql).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServerStandIn
{
    internal sealed class Statement
    {
        public string Sql;
        // The statement's words in lower case, brackets taken off; the session reads SET, USE,
        // CREATE DATABASE and transaction statements from them.
        public List<string> Words = new List<string>();
        // Names as this statement spells them (an alias after AS first); result columns take them
        // before the spellings of other statements.
        public Dictionary<string, string> Names = new Dictionary<string, string>();
    }

    internal static class TSqlTranslator
    {
        // Names as the SQL spelled them, so result columns keep SQL Server's case.
        public static readonly ConcurrentDictionary<string, string> NameCase = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// tinyint becomes smallint, which also holds negative values and values above 255, and
        /// datetime becomes timestamp, which keeps microseconds where SQL Server rounds datetime to
        /// steps of 1/300 second.
        /// </summary>
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>
        {
            ["nvarchar"] = "varchar", ["varchar"] = "varchar", ["nchar"] = "char", ["ntext"] = "text", ["datetime"] = "timestamp",
            ["datetime2"] = "timestamp", ["smalldatetime"] = "timestamp", ["datetimeoffset"] = "timestamptz",
            ["bit"] = "boolean", ["tinyint"] = "smallint", ["money"] = "numeric(19,4)", ["smallmoney"] = "numeric(10,4)",
            ["uniqueidentifier"] = "uuid", ["sysname"] = "varchar(128)", ["varbinary"] = "bytea", ["binary"] = "bytea", ["image"] = "bytea",
        };

        private static readonly HashSet<string> StatementStarts = new HashSet<string>
        {
            "insert", "update", "delete", "create", "drop", "alter", "truncate", "exec", "execute", "use", "begin", "commit", "rollback", "declare",
        };

        private static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '@' || c == '#' || c == '$';

        private static bool IsSpace(string t) => char.IsWhiteSpace(t[0]) || t.StartsWith("--") || t.StartsWith("/*");

        internal static List<string> Tokenize(string s)
        {
            var t = new List<string>();
            for (int i = 0, j; i < s.Length; i = j)
            {
                char c = s[i];
                j = i + 1;
                if (char.IsWhiteSpace(c))
                    while (j < s.Length && char.IsWhiteSpace(s[j])) j++;
                else if (c == '-' && j < s.Length && s[j] == '-')
                    while (j < s.Length && s[j] != '\n') j++;
                else if (c == '/' && j < s.Length && s[j] == '*')
                    j = s.IndexOf("*/", j + 1) is int e && e >= 0 ? e + 2 : s.Length;
                else if (c == '\'' || c == '"' || c == '[' || ((c == 'N' || c == 'n') && j < s.Length && s[j] == '\''))
                {
                    char close = c == '[' ? ']' : c == '"' ? '"' : '\'';
                    if (c == 'N' || c == 'n') j++;
                    while (j < s.Length)
                    {
                        if (s[j] != close) j++;
                        else if (j + 1 < s.Length && s[j + 1] == close) j += 2;
                        else { j++; break; }
                    }
                }
                else if (IsWordChar(c))
                    while (j < s.Length && IsWordChar(s[j])) j++;
                else if ((c == '<' || c == '>' || c == '!') && j < s.Length && (s[j] == '=' || s[j] == '>'))
                    j++;
                t.Add(s.Substring(i, j - i));
            }
            return t;
        }

        // PostgreSQL folds unquoted names to lower case (ASCII only); quoted names get the same.
        private static string Quote(string name)
        {
            var b = new StringBuilder("\"");
            foreach (char c in name)
                b.Append(c >= 'A' && c <= 'Z' ? (char)(c + 32) : c == '"' ? "\"\"" : c.ToString());
            return b.Append('"').ToString();
        }

        // The name inside [..] or "..", or the word itself.
        private static string Unquote(string tk) =>
            tk.StartsWith("[") ? tk.Substring(1, tk.Length - 2).Replace("]]", "]")
            : tk.StartsWith("\"") ? tk.Substring(1, tk.Length - 2).Replace("\"\"", "\"") : tk;

        private static string Plain(string tk) => Unquote(tk).ToLowerInvariant();

        public static List<Statement> Translate(string sql)
        {
            var toks = Tokenize(sql);
            var result = new List<Statement>();
            var sb = new StringBuilder();
            var st = new Statement();
            int depth = 0, nameStart = -1;
            var beforeClose = new Dictionary<int, string>();
            var afterClose = new Dictionary<int, string>();
            string prev = "";

            int Next(int k)
            {
                for (k++; k < toks.Count && IsSpace(toks[k]); k++) { }
                return k;
            }
            string TokAt(int k) => k < toks.Count ? toks[k].ToLowerInvariant() : "";
            void Flush()
            {
                if (beforeClose.TryGetValue(0, out var limit)) sb.Append(limit);
                st.Sql = sb.ToString().Trim();
                if (st.Words.Count > 0) result.Add(st);
                sb.Clear();
                st = new Statement();
                beforeClose.Clear();
                afterClose.Clear();
                depth = 0;
                prev = "";
            }

            for (int i = 0; i < toks.Count; i++)
            {
                string tk = toks[i], lw = tk.ToLowerInvariant();
                if (IsSpace(tk))
                {
                    sb.Append(tk);
                    continue;
                }
                var w = st.Words;
                if (depth == 0 && (tk == ";" || (w.Count > 0 && StartsStatement(lw, w, prev))))
                {
                    Flush();
                    if (tk == ";") continue;
                    w = st.Words;
                }
                w.Add(Plain(tk));
                if (IsWordChar(tk[0]) && !tk.StartsWith("@") && tk != lw)
                    NameCase[lw] = tk;
                else if ((tk[0] == '[' || tk[0] == '"') && Unquote(tk) != Plain(tk))
                    NameCase[Plain(tk)] = Unquote(tk);
                if ((IsWordChar(tk[0]) && !tk.StartsWith("@") || tk[0] == '[' || tk[0] == '"') && (prev == "as" || !st.Names.ContainsKey(Plain(tk))))
                    st.Names[Plain(tk)] = Unquote(tk);

                if (tk == "(" && w[0] == "insert" && depth == 0 && TokAt(Next(i)) == ")" && TokAt(Next(Next(i))) == "values"
                    && TokAt(Next(Next(Next(i)))) == "(" && TokAt(Next(Next(Next(Next(i))))) == ")")
                {
                    // INSERT INTO t () VALUES (), as the OLE DB layer of the order records sends it.
                    sb.Append(" default values");
                    w.Add("values");
                    i = Next(Next(Next(Next(i))));
                    lw = ")";
                }
                else if (tk == "(")
                {
                    depth++;
                    sb.Append(tk);
                }
                else if (tk == ")")
                {
                    if (beforeClose.TryGetValue(depth, out var limit)) { sb.Append(limit); beforeClose.Remove(depth); }
                    sb.Append(tk);
                    if (afterClose.TryGetValue(depth, out var wrap)) { sb.Append(wrap); afterClose.Remove(depth); }
                    depth--;
                }
                else if (tk[0] == '[' || tk[0] == '"')
                    sb.Append(Quote(Unquote(tk)));
                else if (tk.Length > 1 && (tk[0] == 'N' || tk[0] == 'n') && tk[1] == '\'')
                    sb.Append(tk.Substring(1));
                else if (lw.StartsWith("0x"))
                    sb.Append("'\\x" + lw.Substring(2) + "'::bytea");
                else if (lw == "@@identity")
                    sb.Append("scope_identity()");
                else if (lw == "as" && depth == 0 && w.Count >= 4 && (w[0] == "create" || w[0] == "alter") && (w[1] == "procedure" || w[1] == "proc"))
                {
                    // CREATE PROCEDURE: the rest of the batch is the body, kept as one SQL procedure.
                    string name = sb.ToString(nameStart, sb.Length - nameStart).Trim();
                    // The body becomes a PostgreSQL SQL procedure with no parameters, and unlike a
                    // SQL Server procedure it returns no result set from a SELECT in its body.
                    var body = Translate(string.Concat(toks.Skip(i + 1)));
                    sb.Clear().Append("create or replace procedure " + name + "() language sql as $tsql$\n")
                      .Append(string.Join(";\n", body.Select(b => b.Sql))).Append("\n$tsql$");
                    Flush();
                    // The comment keeps the name's case for sys.objects.
                    string spelled = Unquote(toks.Take(i).Last(x => !IsSpace(x) && x != "as"));
                    st.Words.Add("comment");
                    sb.Append("comment on procedure " + name + " is '" + spelled.Replace("'", "''") + "'");
                    break;
                }
                else if (lw == "top" && (prev == "select" || prev == "distinct"))
                {
                    int k = Next(i);
                    string n = toks[k];
                    if (n == "(")
                    {
                        n = "";
                        for (k = Next(k); k < toks.Count && toks[k] != ")"; k = Next(k)) n += toks[k];
                    }
                    beforeClose[depth] = "\nlimit " + n;
                    i = k;
                }
                else if (lw == "identity")
                {
                    // By default the generated identity lets an INSERT give the column its own
                    // value, which SQL Server refuses unless IDENTITY_INSERT is on; without (seed,
                    // increment), PostgreSQL starts at 1 and steps by 1, as SQL Server does.
                    sb.Append("generated by default as identity");
                    int k = Next(i);
                    if (TokAt(k) == "(")
                    {
                        int a = Next(k), comma = Next(a), b = Next(comma);
                        sb.Append(" (start with " + toks[a] + " increment by " + toks[b] + ")");
                        i = Next(b);
                    }
                }
                else if (lw == "count" && TokAt(Next(i)) == "(")
                {
                    sb.Append("cast(count");
                    afterClose[depth + 1] = " as int)";
                }
                else if (lw == "clustered" || lw == "nonclustered")
                {
                }
                else if ((lw == "on" || lw == "textimage_on") && Plain(TokAt(Next(i))) == "primary")
                {
                    // Filegroup clauses, like CLUSTERED and NONCLUSTERED above, are dropped, so
                    // keys get ordinary PostgreSQL indexes and rows are not stored in key order.
                    i = Next(i);
                    lw = "primary";
                }
                else if (Types.TryGetValue(lw, out var type) && IsTypePosition(w, prev))
                {
                    int k = Next(i), e = k;
                    bool max = TokAt(k) == "(" && TokAt(Next(k)) == "max";
                    if (TokAt(k) == "(")
                    {
                        while (TokAt(e) != ")") e = Next(e);
                        i = e;
                    }
                    sb.Append(max ? (type == "bytea" ? "bytea" : "text") : type);
                    // Text columns from CREATE or ALTER TABLE get sys.ci, which ignores case but
                    // not accents; LIKE becomes ILIKE under collation C, which folds only ASCII
                    // letters, so there Ä and ä stay apart, unlike under SQL Server's
                    // case-insensitive collations.
                    if (!max && type != "bytea" && e > k) sb.Append(string.Concat(toks.Skip(k).Take(e - k + 1)));
                    // String columns compare without regard to case, as under SQL Server's CI collation.
                    if (w.Count > 1 && (w[0] == "create" || w[0] == "alter") && w[1] == "table" && (type == "varchar" || type == "char" || type == "text"))
                        sb.Append(" collate sys.ci");
                }
                else if (lw == "like")
                    sb.Append(prev == "not" ? "ilike" : "collate \"C\" ilike");
                else if (lw == "not" && TokAt(Next(i)) == "like")
                    sb.Append("collate \"C\" not");
                else
                    sb.Append(tk);

                if ((lw == "procedure" || lw == "proc") && w.Count == 2) nameStart = sb.Length;
                prev = lw;
            }
            Flush();
            return result;
        }

        // A type name follows a column name in table DDL, or AS in CAST; elsewhere the word is a name.
        private static bool IsTypePosition(List<string> w, string prev) =>
            prev == "as" || (w.Count > 2 && (w[0] == "create" || w[0] == "alter") && w[1] == "table"
                             && prev != "(" && prev != "," && prev != "." && prev != "add" && prev != "column" && prev != "table");

        private static bool StartsStatement(string lw, List<string> w, string prev)
        {
            if (prev == "on" || prev == "delete" || prev == "update" || prev == "then") return false;
            if (StatementStarts.Contains(lw)) return true;
            if (lw == "set") return !(w[0] == "update" && !w.Contains("set"));
            if (lw == "select")
                return prev != "union" && prev != "all" && prev != "except" && prev != "intersect" && prev != "as"
                    && w[0] != "with" && !(w[0] == "insert" && !w.Contains("values"));
            return false;
        }
    }
}
