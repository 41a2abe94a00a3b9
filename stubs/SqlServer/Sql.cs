// Stand-in for SQL Server (not part of the product): translates the T-SQL the product sends into SQLite SQL,
// runs it through Microsoft.Data.Sqlite (one SQLite connection per client connection) and types the result
// columns the way SQL Server would send them (declared types from the table definitions, expressions inferred).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    enum K { Space, Comment, Word, Str, Ident, Num, Param, Sym }

    class Tok
    {
        public K Kind;
        public string Text;
        public Tok(K kind, string text) { Kind = kind; Text = text; }
        public bool Is(string w) { return (Kind == K.Word || Kind == K.Sym) && string.Equals(Text, w, StringComparison.OrdinalIgnoreCase); }
        public bool IsName { get { return Kind == K.Ident || (Kind == K.Word && !Keywords.Contains(Text)); } }
        public string Name { get { return Kind == K.Ident ? Text.Substring(1, Text.Length - 2) : Text; } }
        static readonly HashSet<string> Keywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "END", "NULL", "AS", "FROM", "SELECT", "DISTINCT", "ALL", "CASE", "WHEN", "THEN", "ELSE", "AND", "OR", "NOT", "IS", "IN", "LIKE" };
    }

    enum T { Int1, Int2, Int4, Int8, Bit, Dec, Date, Str }

    class Col
    {
        public string Name;
        public T Type;
        public byte Prec = 38, Scale;
        public bool Plp;
    }

    // One statement's outcome: a result set (Cols != null) or a DONE with an optional row count.
    class Result
    {
        public Col[] Cols;
        public List<object[]> Rows;
        public byte CurCmd;
        public long Count = -1;
    }

    static class TSql
    {
        public static List<Tok> Lex(string s)
        {
            var r = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i];
                int st = i;
                if (char.IsWhiteSpace(c))
                {
                    while (i < n && char.IsWhiteSpace(s[i])) i++;
                    r.Add(new Tok(K.Space, s.Substring(st, i - st)));
                }
                else if (c == '-' && i + 1 < n && s[i + 1] == '-')
                {
                    while (i < n && s[i] != '\n') i++;
                    r.Add(new Tok(K.Comment, s.Substring(st, i - st)));
                }
                else if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = e < 0 ? n : e + 2;
                    r.Add(new Tok(K.Comment, s.Substring(st, i - st)));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
                {
                    if (c != '\'') st = ++i;
                    for (i++; i < n; i++)
                    {
                        if (s[i] != '\'') continue;
                        if (i + 1 < n && s[i + 1] == '\'') i++;
                        else break;
                    }
                    i = Math.Min(i + 1, n);
                    r.Add(new Tok(K.Str, s.Substring(st, i - st)));
                }
                else if (c == '[')
                {
                    int e = s.IndexOf(']', i);
                    i = e < 0 ? n : e + 1;
                    r.Add(new Tok(K.Ident, "\"" + s.Substring(st + 1, Math.Max(0, i - st - 2)).Replace("\"", "\"\"") + "\""));
                }
                else if (c == '"')
                {
                    int e = s.IndexOf('"', i + 1);
                    i = e < 0 ? n : e + 1;
                    r.Add(new Tok(K.Ident, s.Substring(st, i - st)));
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '.')) i++;
                    r.Add(new Tok(K.Num, s.Substring(st, i - st)));
                }
                else if (c == '@' || IsWordChar(c))
                {
                    i++;
                    while (i < n && (IsWordChar(s[i]) || s[i] == '@')) i++;
                    r.Add(new Tok(c == '@' ? K.Param : K.Word, s.Substring(st, i - st)));
                }
                else
                {
                    string two = i + 1 < n ? s.Substring(i, 2) : "";
                    i += two == "<=" || two == ">=" || two == "<>" || two == "!=" || two == "||" ? 2 : 1;
                    r.Add(new Tok(K.Sym, s.Substring(st, i - st)));
                }
            }
            return r;
        }

        static bool IsWordChar(char c) { return char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$'; }

        public static List<Tok> Sig(List<Tok> t) { return t.Where(x => x.Kind != K.Space && x.Kind != K.Comment).ToList(); }

        static readonly HashSet<string> Starts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "INSERT", "UPDATE", "DELETE", "CREATE", "DROP", "ALTER", "DECLARE", "EXEC", "EXECUTE", "TRUNCATE", "USE", "SELECT", "SET" };

        // Statements end at ';' or where a new statement keyword starts at the top level (T-SQL needs no separator).
        public static List<List<Tok>> Split(List<Tok> toks)
        {
            var all = new List<List<Tok>>();
            var cur = new List<Tok>();
            string head = null, prev = null;
            bool sawValues = false, sawSet = false;
            int depth = 0;
            foreach (var t in toks)
            {
                if (t.Kind == K.Space || t.Kind == K.Comment) { cur.Add(t); continue; }
                if (t.Is("(")) depth++;
                else if (t.Is(")")) depth--;
                else if (depth == 0 && t.Is(";")) { all.Add(cur); cur = new List<Tok>(); head = null; continue; }
                else if (depth == 0 && t.Kind == K.Word && head != null && Starts.Contains(t.Text))
                {
                    string u = t.Text.ToUpperInvariant();
                    bool cont = (u == "SELECT" && (prev == "UNION" || prev == "ALL" || prev == "EXCEPT" || prev == "INTERSECT" || (head == "INSERT" && !sawValues)))
                        || (u == "SET" && head == "UPDATE" && !sawSet);
                    if (!cont) { all.Add(cur); cur = new List<Tok>(); head = null; }
                }
                if (head == null) { head = t.Text.ToUpperInvariant(); sawValues = sawSet = false; }
                if (depth == 0 && t.Is("VALUES")) sawValues = true;
                if (depth == 0 && t.Is("SET")) sawSet = true;
                prev = t.Text.ToUpperInvariant();
                cur.Add(t);
            }
            all.Add(cur);
            return all;
        }

        static int Next(List<Tok> t, int i)
        {
            for (i++; i < t.Count; i++) if (t[i].Kind != K.Space && t[i].Kind != K.Comment) return i;
            return t.Count - 1;
        }

        public const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";

        public static string Translate(List<Tok> t)
        {
            var sb = new StringBuilder();
            var frames = new Stack<string[]>(); // { text that closes the paren, pending LIMIT }
            frames.Push(new[] { "", null });
            string prev = null;
            for (int i = 0; i < t.Count; i++)
            {
                var k = t[i];
                if (k.Kind == K.Space || k.Kind == K.Comment) { sb.Append(k.Kind == K.Space ? k.Text : " "); continue; }
                int nx = Next(t, i);
                bool call = nx > i && t[nx].Is("(");
                string u = k.Kind == K.Word ? k.Text.ToUpperInvariant() : null;
                if (u == "TOP" && (prev == "SELECT" || prev == "DISTINCT" || prev == "ALL"))
                {
                    int j = nx;
                    if (t[j].Is("(")) { j = Next(t, j); frames.Peek()[1] = t[j].Text.ToLowerInvariant(); j = Next(t, j); }
                    else frames.Peek()[1] = t[j].Text.ToLowerInvariant();
                    i = j;
                    prev = "TOP";
                    continue;
                }
                // SQL Server compares a varchar column with a number literal as numbers (Item_Category=0001 matches '0001'):
                // a literal with numeric affinity makes SQLite convert the column's text the same way.
                bool numCmp = k.Kind == K.Num && (prev == "=" || prev == "<>" || prev == "!=" || prev == "<" || prev == ">" || prev == "<=" || prev == ">=");
                prev = k.Text.ToUpperInvariant();
                if (numCmp) sb.Append("CAST(" + k.Text + " AS NUMERIC)");
                else if (call && u == "ISNULL") sb.Append("IFNULL");
                else if (call && (u == "GETDATE" || u == "SCOPE_IDENTITY") && t[Next(t, nx)].Is(")"))
                {
                    sb.Append(u == "GETDATE" ? Now : "last_insert_rowid()");
                    i = Next(t, nx);
                }
                else if (call && (u == "MONTH" || u == "DAY" || u == "YEAR"))
                {
                    sb.Append("CAST(strftime('" + (u == "MONTH" ? "%m" : u == "DAY" ? "%d" : "%Y") + "',");
                    frames.Push(new[] { ") AS INTEGER)", null });
                    i = nx;
                }
                else if (k.Is("(")) { sb.Append('('); frames.Push(new[] { ")", null }); }
                else if (k.Is(")") && frames.Count > 1)
                {
                    var f = frames.Pop();
                    sb.Append((f[1] != null ? " LIMIT " + f[1] : "") + f[0]);
                }
                else sb.Append(k.Kind == K.Param ? k.Text.ToLowerInvariant() : k.Text);
            }
            while (frames.Count > 0) { var f = frames.Pop(); if (f[1] != null) sb.Append(" LIMIT " + f[1]); }
            return sb.ToString();
        }

        static string Join(IEnumerable<Tok> t) { return string.Join(" ", t.Select(x => x.Text)); }

        static List<Tok> Spaced(IEnumerable<Tok> t) { return t.SelectMany(x => new[] { x, new Tok(K.Space, " ") }).ToList(); }

        // CREATE TABLE in the db/*.sql dialect: types keep their T-SQL names (with an affinity word added where
        // SQLite needs one), text compares without case, IDENTITY becomes the rowid alias.
        public static string CreateTable(List<Tok> s)
        {
            int open = s.FindIndex(x => x.Is("("));
            var defs = new List<List<Tok>>();
            var cur = new List<Tok>();
            int depth = 0;
            for (int i = open + 1; i < s.Count; i++)
            {
                if (s[i].Is("(")) depth++;
                if (s[i].Is(")") && depth-- == 0) break;
                if (depth == 0 && s[i].Is(",")) { defs.Add(cur); cur = new List<Tok>(); }
                else if (!s[i].Is("CLUSTERED") && !s[i].Is("NONCLUSTERED")) cur.Add(s[i]);
            }
            defs.Add(cur);
            var identity = defs.FirstOrDefault(d => d.Any(x => x.Is("IDENTITY")))?[0].Name;
            var outDefs = new List<string>();
            foreach (var d0 in defs)
            {
                var d = d0[0].Is("CONSTRAINT") ? d0.Skip(2).ToList() : d0;
                if (d.Count == 0) continue;
                if (d[0].Is("PRIMARY") || d[0].Is("UNIQUE"))
                {
                    var keys = d.Where(x => x.IsName && !x.Is("PRIMARY") && !x.Is("KEY") && !x.Is("UNIQUE") && !x.Is("ASC") && !x.Is("DESC")).Select(x => x.Name).ToList();
                    if (identity == null || d[0].Is("UNIQUE")) outDefs.Add(Join(d));
                    else if (keys.Count != 1 || !keys[0].Equals(identity, StringComparison.OrdinalIgnoreCase)) outDefs.Add("UNIQUE " + Join(d.Skip(2)));
                    continue;
                }
                string name = d[0].Text, type = d[1].Text.ToLowerInvariant(), args = "";
                int p = 2;
                if (p < d.Count && d[p].Is("(")) { while (!d[p].Is(")")) args += d[p++].Text; args += d[p++].Text; }
                var rest = new List<Tok>();
                for (; p < d.Count; p++)
                {
                    if (d[p].Is("IDENTITY")) { if (p + 1 < d.Count && d[p + 1].Is("(")) while (!d[p].Is(")")) p++; continue; }
                    if (d[p].Is("PRIMARY") && p + 1 < d.Count && d[p + 1].Is("KEY"))
                    {
                        p++;
                        if (identity == null) rest.Add(new Tok(K.Word, "PRIMARY KEY"));
                        else if (!d[0].Name.Equals(identity, StringComparison.OrdinalIgnoreCase)) rest.Add(new Tok(K.Word, "UNIQUE"));
                        continue;
                    }
                    rest.Add(d[p]);
                }
                string tail = Translate(Spaced(rest));
                if (identity != null && d[0].Name.Equals(identity, StringComparison.OrdinalIgnoreCase)) { outDefs.Add(name + " INTEGER PRIMARY KEY AUTOINCREMENT " + tail); continue; }
                string lite;
                switch (type)
                {
                    case "decimal": case "numeric": lite = type + " real" + (args == "" ? "(18,0)" : args); break;
                    case "money": case "smallmoney": lite = type + " real"; break;
                    case "datetime": case "smalldatetime": case "date": lite = type + " text"; break;
                    case "varchar": case "nvarchar": case "char": case "nchar": case "text": case "ntext":
                        lite = type + (args.Equals("(max)", StringComparison.OrdinalIgnoreCase) ? "" : args) + " COLLATE NOCASE"; break;
                    default: lite = type + args; break;
                }
                outDefs.Add(name + " " + lite + " " + tail);
            }
            return Join(s.Take(open)) + " (\n  " + string.Join(",\n  ", outDefs) + "\n)";
        }

        // CREATE INDEX: index names are per table in SQL Server but per database in SQLite.
        public static string CreateIndex(List<Tok> s)
        {
            s = s.Where(x => !x.Is("CLUSTERED") && !x.Is("NONCLUSTERED")).ToList();
            int ix = s.FindIndex(x => x.Is("INDEX")), on = s.FindIndex(x => x.Is("ON"));
            s[ix + 1] = new Tok(K.Ident, "\"" + s[on + 1].Name + "_" + s[ix + 1].Name + "\"");
            return Translate(Spaced(s));
        }

        // Alias -> expressions of every select list in the statement, for typing expression columns.
        public static Dictionary<string, List<List<Tok>>> Aliases(List<Tok> s)
        {
            var map = new Dictionary<string, List<List<Tok>>>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < s.Count; i++)
            {
                if (!s[i].Is("SELECT")) continue;
                int j = i + 1;
                while (j < s.Count && (s[j].Is("DISTINCT") || s[j].Is("ALL"))) j++;
                if (j < s.Count && s[j].Is("TOP")) j += j + 1 < s.Count && s[j + 1].Is("(") ? 4 : 2;
                var item = new List<Tok>();
                for (int depth = 0; j < s.Count; j++)
                {
                    if (s[j].Is("(")) depth++;
                    if (s[j].Is(")") && depth-- == 0) break;
                    if (depth == 0 && (s[j].Is("FROM") || s[j].Is("UNION"))) break;
                    if (depth == 0 && s[j].Is(",")) { AddAlias(map, item); item = new List<Tok>(); }
                    else item.Add(s[j]);
                }
                AddAlias(map, item);
            }
            return map;
        }

        static void AddAlias(Dictionary<string, List<List<Tok>>> map, List<Tok> item)
        {
            int n = item.Count;
            if (n == 0) return;
            var last = item[n - 1];
            string alias;
            List<Tok> expr = item;
            if (n >= 3 && item[n - 2].Is("AS") && last.IsName) { alias = last.Name; expr = item.Take(n - 2).ToList(); }
            else if (n >= 2 && last.IsName && !item[n - 2].Is(".") && (item[n - 2].Is(")") || item[n - 2].Kind == K.Num || item[n - 2].Kind == K.Str || item[n - 2].IsName))
            { alias = last.Name; expr = item.Take(n - 1).ToList(); }
            else if (last.IsName && (n == 1 || item[n - 2].Is("."))) alias = last.Name;
            else alias = string.Concat(item.Select(x => x.Text));
            if (!map.TryGetValue(alias, out var list)) map[alias] = list = new List<List<Tok>>();
            list.Add(expr);
        }
    }

    class Engine : IDisposable
    {
        readonly SqliteConnection db;
        static Dictionary<string, Dictionary<string, string>> schema; // table -> column -> declared type
        static readonly Regex DateText = new Regex(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}$");

        public Engine(string path)
        {
            db = new SqliteConnection("Data Source=" + path);
            db.Open();
        }

        public void Dispose() { db.Dispose(); }

        public void Exec0(string sql)
        {
            using (var cmd = db.CreateCommand()) { cmd.CommandText = sql; cmd.ExecuteNonQuery(); }
        }

        public IEnumerable<Result> Run(string tsql, Dictionary<string, object> pars)
        {
            foreach (var st in TSql.Split(TSql.Lex(tsql)))
            {
                var s = TSql.Sig(st);
                if (s.Count == 0) continue;
                string head = s[0].Text.ToUpperInvariant();
                if (head == "SET" || head == "USE") { yield return new Result(); continue; }
                bool ddl = head == "CREATE" || head == "DROP" || head == "ALTER";
                if (head == "CREATE" && s.Count > 1 && (s[1].Is("PROCEDURE") || s[1].Is("PROC"))) yield break;
                string sql = head == "CREATE" && s.Count > 1 && s[1].Is("TABLE") ? TSql.CreateTable(s)
                    : head == "CREATE" && s.Any(x => x.Is("INDEX")) ? TSql.CreateIndex(s) : TSql.Translate(st);
                yield return Exec(sql, s, pars, head);
                if (ddl) schema = null;
            }
        }

        // va_Pager201301 @TableName, @SqlFilter, @KeyFieldName, @OrderBy, @PageIndex (1-based, -1 = all), @PageSize
        // (0 or less = all): the rows of one page, every column of the table or derived table.
        public IEnumerable<Result> Pager(Dictionary<string, object> p)
        {
            Func<string, string> str = k => p.TryGetValue(k, out var v) && v != null ? System.Convert.ToString(v, CultureInfo.InvariantCulture).Trim() : "";
            string tbl = str("tablename"), filter = str("sqlfilter"), order = str("orderby");
            int.TryParse(str("pageindex"), out int index);
            int.TryParse(str("pagesize"), out int size);
            if (tbl.StartsWith("(") && tbl.EndsWith(")")) tbl += " AS T";
            string sql = "SELECT * FROM " + tbl + (filter != "" ? " WHERE " + filter : "") + " ORDER BY " + (order != "" ? order : str("keyfieldname") + " ASC");
            if (index != -1 && size > 0) sql += " LIMIT " + size + " OFFSET " + (Math.Max(index, 1) - 1) * size;
            return Run(sql, new Dictionary<string, object>());
        }

        Result Exec(string sql, List<Tok> orig, Dictionary<string, object> pars, string head)
        {
            using (var cmd = db.CreateCommand())
            {
                cmd.CommandText = sql;
                foreach (var p in pars)
                    if (sql.Contains("@" + p.Key))
                        cmd.Parameters.AddWithValue("@" + p.Key, p.Value is decimal m ? (double)m
                            : p.Value is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) : p.Value ?? DBNull.Value);
                using (var r = cmd.ExecuteReader())
                {
                    var res = new Result { CurCmd = (byte)(head == "INSERT" ? 0xC3 : head == "DELETE" ? 0xC4 : head == "UPDATE" ? 0xC5 : head == "SELECT" ? 0xC1 : 0) };
                    if (r.FieldCount == 0)
                    {
                        if (res.CurCmd >= 0xC3) res.Count = r.RecordsAffected;
                        return res;
                    }
                    var st = r.GetSchemaTable();
                    var rows = new List<object[]>();
                    while (r.Read()) { var v = new object[r.FieldCount]; r.GetValues(v); rows.Add(v); }
                    res.Rows = rows;
                    res.Count = rows.Count;
                    res.Cols = new Col[r.FieldCount];
                    var sch = Schema(db.ConnectionString);
                    var tables = orig.Where(x => x.IsName && sch.ContainsKey(x.Name)).Select(x => sch[x.Name]).Distinct().ToList();
                    Dictionary<string, List<List<Tok>>> aliases = null;
                    for (int i = 0; i < res.Cols.Length; i++)
                    {
                        string bt = st.Rows[i]["BaseTableName"] as string, bc = st.Rows[i]["BaseColumnName"] as string, decl = null;
                        if (!string.IsNullOrEmpty(bc) && bt != null && sch.TryGetValue(bt, out var cols)) cols.TryGetValue(bc, out decl);
                        var c = FromDecl(decl);
                        if (c == null) c = Infer(r.GetName(i), rows, i, tables, aliases ?? (aliases = TSql.Aliases(orig)));
                        c.Name = string.IsNullOrEmpty(bc) && !Regex.IsMatch(r.GetName(i), @"^\w+$") ? "" : r.GetName(i);
                        res.Cols[i] = c;
                        foreach (var row in rows) row[i] = Convert(c, row[i]);
                        if (c.Type == T.Int4 && rows.Any(x => x[i] is long l && (l > int.MaxValue || l < int.MinValue))) c.Type = T.Int8;
                        if (c.Type == T.Str) c.Plp = rows.Any(x => x[i] is string v && v.Length > 4000);
                    }
                    return res;
                }
            }
        }

        static Dictionary<string, Dictionary<string, string>> Schema(string path)
        {
            var s = schema;
            if (s != null) return s;
            s = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            using (var c = new SqliteConnection(path))
            {
                c.Open();
                var names = new List<string>();
                using (var cmd = c.CreateCommand())
                {
                    cmd.CommandText = "SELECT name FROM sqlite_master WHERE type='table'";
                    using (var r = cmd.ExecuteReader()) while (r.Read()) names.Add(r.GetString(0));
                    foreach (var n in names)
                    {
                        var cols = s[n] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                        cmd.CommandText = "SELECT name, type FROM pragma_table_info($t)";
                        cmd.Parameters.Clear();
                        cmd.Parameters.AddWithValue("$t", n);
                        using (var r = cmd.ExecuteReader()) while (r.Read()) cols[r.GetString(0)] = r.GetString(1);
                    }
                }
            }
            return schema = s;
        }

        static Col FromDecl(string decl)
        {
            if (decl == null) return null;
            var m = Regex.Match(decl.ToLowerInvariant(), @"^(\w+)[^(]*(?:\((\d+)(?:,\s*(\d+))?\))?");
            switch (m.Groups[1].Value)
            {
                case "int": case "integer": return new Col { Type = T.Int4 };
                case "bigint": return new Col { Type = T.Int8 };
                case "smallint": return new Col { Type = T.Int2 };
                case "tinyint": return new Col { Type = T.Int1 };
                case "bit": return new Col { Type = T.Bit };
                case "decimal": case "numeric":
                    return new Col { Type = T.Dec, Prec = m.Groups[2].Success ? byte.Parse(m.Groups[2].Value) : (byte)18, Scale = m.Groups[3].Success ? byte.Parse(m.Groups[3].Value) : (byte)0 };
                case "money": return new Col { Type = T.Dec, Prec = 19, Scale = 4 };
                case "smallmoney": return new Col { Type = T.Dec, Prec = 10, Scale = 4 };
                case "datetime": case "smalldatetime": case "date": return new Col { Type = T.Date };
                case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": return new Col { Type = T.Str };
            }
            return null;
        }

        // An expression column: COUNT -> int, SCOPE_IDENTITY -> decimal(38,0), anything built on a decimal column
        // (through aliases of inner select lists too) -> decimal, else by the values SQLite returned.
        static Col Infer(string name, List<object[]> rows, int i, List<Dictionary<string, string>> tables, Dictionary<string, List<List<Tok>>> aliases)
        {
            var exprs = aliases.TryGetValue(name, out var e) ? e : new List<List<Tok>> { TSql.Sig(TSql.Lex(name)) };
            var vals = rows.Select(x => x[i]).Where(x => !(x is DBNull)).ToList();
            if (exprs.Any(x => x.Any(t => t.Is("SCOPE_IDENTITY") || t.Is("last_insert_rowid"))) && vals.All(x => x is long)) return new Col { Type = T.Dec, Scale = 0 };
            if (vals.Any(x => x is string || x is byte[]))
                return new Col { Type = vals.All(x => x is string s && DateText.IsMatch(s)) ? T.Date : T.Str };
            if (exprs.All(x => x.Count > 0 && x[0].Is("COUNT"))) return new Col { Type = T.Int4 };
            int scale = DecScale(exprs, tables, aliases, new HashSet<string>(StringComparer.OrdinalIgnoreCase) { name });
            if (scale >= 0 || vals.Any(x => x is double))
            {
                foreach (var v in vals.OfType<double>())
                {
                    var d = (decimal)v / 1.000000000000000000000000000000000m;
                    scale = Math.Max(scale, Math.Min(6, (decimal.GetBits(d)[3] >> 16) & 0xFF));
                }
                return new Col { Type = T.Dec, Scale = (byte)Math.Max(scale, 2) };
            }
            return new Col { Type = vals.Count == 0 ? T.Str : T.Int4 };
        }

        static int DecScale(List<List<Tok>> exprs, List<Dictionary<string, string>> tables, Dictionary<string, List<List<Tok>>> aliases, HashSet<string> seen)
        {
            int scale = -1;
            foreach (var x in exprs)
                for (int k = 0; k < x.Count; k++)
                {
                    if (!x[k].IsName || (k + 1 < x.Count && (x[k + 1].Is("(") || x[k + 1].Is(".")))) continue;
                    foreach (var t in tables)
                        if (t.TryGetValue(x[k].Name, out var decl) && FromDecl(decl)?.Type == T.Dec) scale = Math.Max(scale, FromDecl(decl).Scale);
                    if (aliases.TryGetValue(x[k].Name, out var inner) && seen.Add(x[k].Name)) scale = Math.Max(scale, DecScale(inner, tables, aliases, seen));
                }
            return scale;
        }

        static object Convert(Col c, object v)
        {
            if (v is DBNull) return null;
            var ci = CultureInfo.InvariantCulture;
            switch (c.Type)
            {
                case T.Int1: case T.Int2: case T.Int4: case T.Int8:
                    return v is long ? v : v is double d ? (long)d : long.Parse((string)v, ci);
                case T.Bit:
                    return v is string s ? s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) : System.Convert.ToDouble(v, ci) != 0;
                case T.Dec:
                    var m = v is long l ? l : v is double dd ? (decimal)dd : decimal.Parse((string)v, NumberStyles.Float, ci);
                    return Math.Round(m, Math.Min((int)c.Scale, 28));
                case T.Date:
                    if (v is string ds && DateTime.TryParse(ds, ci, DateTimeStyles.None, out var dt)) return dt;
                    throw new FormatException("Conversion failed when converting date and/or time from character string '" + v + "'.");
                default:
                    return v is double f ? f.ToString("R", ci) : v is byte[] b ? Encoding.UTF8.GetString(b) : System.Convert.ToString(v, ci);
            }
        }
    }
}
