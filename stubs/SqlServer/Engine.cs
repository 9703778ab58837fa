// Part of the SQL Server stand-in (stubs/SqlServer): the SQLite database and the T-SQL interpreter (batches, procedures, control flow).
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using SQLitePCL;

namespace SqlServerStub;

class Table
{
    public string Name, Identity;
    public List<(string Name, SqlType Type)> Cols = [];
    public SqlType Type(string col) => Cols.FirstOrDefault(c => c.Name.Equals(col, StringComparison.OrdinalIgnoreCase)).Type;
}

class Var(SqlType type, object value)
{
    public SqlType Type = type;
    public object Value = value;
}

/// <summary>Per-connection state.</summary>
class Session
{
    public object Identity;
    public long RowCount;
}

/// <summary>The one SQLite database every connection reaches. All access happens under Lock.</summary>
static class Db
{
    public static readonly object Lock = new();
    public static SqliteConnection Conn;
    static sqlite3 H;
    static Dictionary<string, Table> cat = new(StringComparer.OrdinalIgnoreCase);
    static readonly Dictionary<string, ProcedureStatementBody> procs = new(StringComparer.OrdinalIgnoreCase);
    public static Session Current;

    public static bool Open(string file)
    {
        Conn = new SqliteConnection("Data Source=" + file + ";Pooling=False");
        Conn.Open();
        H = Conn.Handle;
        Fn.Register(Conn, SessionValue);
        // foreign_keys is OFF, and the CREATE TABLE code below writes no FOREIGN KEY clause. So,
        // unlike SQL Server, no reference between tables is ever checked.
        Exec("PRAGMA journal_mode=WAL; PRAGMA synchronous=NORMAL; PRAGMA foreign_keys=OFF");
        bool ready = Query("SELECT 1 FROM sqlite_master WHERE name = '__stub' AND type = 'table'", null).Count > 0
                     && Query("SELECT 1 FROM \"__stub\" WHERE k = 'schema_loaded'", null).Count > 0;
        if (!ready)
        {
            foreach (var r in Query("SELECT type, name FROM sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite%'", null))
                Exec($"DROP {r[0]} IF EXISTS {Translator.Q((string)r[1])}");
            Exec("CREATE TABLE \"__stub\" (k TEXT PRIMARY KEY, v TEXT); CREATE TABLE \"__procs\" (name TEXT PRIMARY KEY COLLATE CI, body TEXT);" +
                 "CREATE TABLE \"__viewcols\" (view TEXT COLLATE CI, col TEXT COLLATE CI, type TEXT)");
        }
        LoadCatalog();
        return !ready;
    }

    public static void MarkLoaded() => Exec("INSERT OR REPLACE INTO \"__stub\" VALUES ('schema_loaded', datetime('now')); PRAGMA wal_checkpoint(TRUNCATE)");

    static object SessionValue(string what) => what switch
    {
        "identity" => Current?.Identity, "rowcount" => Current?.RowCount, _ => null,
    };

    public static void LoadCatalog()
    {
        var c = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);
        var vcols = Query("SELECT view, col, type FROM \"__viewcols\"", null).ToLookup(r => (string)r[0], r => ((string)r[1], (string)r[2]), StringComparer.OrdinalIgnoreCase);
        foreach (var r in Query("SELECT name, sql FROM sqlite_master WHERE type IN ('table', 'view') AND name NOT LIKE 'sqlite%'", null))
        {
            var t = new Table { Name = (string)r[0] };
            foreach (var col in Query($"PRAGMA table_xinfo({Translator.Q(t.Name)})", null))   // xinfo: with computed columns
            {
                if ((long)col[6] == 1) continue;
                string name = (string)col[1], decl = vcols[t.Name].FirstOrDefault(v => v.Item1.Equals(name, StringComparison.OrdinalIgnoreCase)).Item2 ?? (string)col[2];
                t.Cols.Add((name, SqlType.Parse(decl)));
                if ((long)col[5] == 1 && ((string)r[1] ?? "").Contains("AUTOINCREMENT")) t.Identity = name;
            }
            c[t.Name] = t;
        }
        cat = c;
    }

    public static Table Table(string name) => cat.GetValueOrDefault(name);

    public static void Exec(string sql)
    {
        if (raw.sqlite3_exec(H, sql) != 0) throw Error();
    }

    static SqlErr Error()
    {
        var m = raw.sqlite3_errmsg(H).utf8_to_string();
        if (m.StartsWith("UNIQUE constraint failed: "))
            return new SqlErr($"Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key ({m[26..]}).", 2627, 14);
        if (m.StartsWith("NOT NULL constraint failed: "))
            return new SqlErr($"Cannot insert the value NULL into column '{m[28..]}'; column does not allow nulls.", 515);
        if (m.StartsWith("CHECK constraint failed: "))
            return new SqlErr($"The statement conflicted with the CHECK constraint \"{m[25..]}\".", 547, 16);
        if (m.StartsWith("no such table: ")) return new SqlErr($"Invalid object name '{m[15..]}'.", 208);
        if (m.StartsWith("no such column: ")) return new SqlErr($"Invalid column name '{m[16..]}'.", 207);
        return new SqlErr(m, m.Contains("syntax error") ? 102 : 50000);
    }

    /// <summary>Runs one SQLite statement with @variables bound from vars; returns its rows (names and declared types of its columns in the out parameters).</summary>
    public static List<object[]> Query(string sql, Dictionary<string, Var> vars, out string[] names, out string[] decls)
    {
        if (raw.sqlite3_prepare_v2(H, sql, out sqlite3_stmt st) != 0) throw Error();
        try
        {
            for (int i = 1; i <= raw.sqlite3_bind_parameter_count(st); i++)
            {
                var pn = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string();
                if (vars == null || !vars.TryGetValue(pn[1..], out var v)) throw new SqlErr($"Must declare the scalar variable \"{pn}\".", 137, 15);
                _ = Conv.N(v.Value) switch
                {
                    null => raw.sqlite3_bind_null(st, i),
                    long l => raw.sqlite3_bind_int64(st, i, l),
                    double d => raw.sqlite3_bind_double(st, i, d),
                    var o => raw.sqlite3_bind_text(st, i, Conv.Str(o)),
                };
            }
            int n = raw.sqlite3_column_count(st);
            names = new string[n];
            decls = new string[n];
            for (int i = 0; i < n; i++)
            {
                names[i] = raw.sqlite3_column_name(st, i).utf8_to_string();
                decls[i] = raw.sqlite3_column_decltype(st, i).utf8_to_string();
            }
            var rows = new List<object[]>();
            int rc;
            while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
            {
                var row = new object[n];
                for (int i = 0; i < n; i++)
                    row[i] = raw.sqlite3_column_type(st, i) switch
                    {
                        raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, i),
                        raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, i),
                        raw.SQLITE_TEXT => raw.sqlite3_column_text(st, i).utf8_to_string(),
                        _ => null,
                    };
                rows.Add(row);
            }
            if (rc != raw.SQLITE_DONE) throw Error();
            return rows;
        }
        finally { raw.sqlite3_finalize(st); }
    }

    public static List<object[]> Query(string sql, Dictionary<string, Var> vars) => Query(sql, vars, out _, out _);

    public static long Changes => raw.sqlite3_changes(H);
    public static long LastRowId => raw.sqlite3_last_insert_rowid(H);

    public static ProcedureStatementBody Proc(string name)
    {
        if (procs.TryGetValue(name, out var p)) return p;
        var rows = Query("SELECT body FROM \"__procs\" WHERE name = @n", new() { ["n"] = new Var(null, name) });
        if (rows.Count == 0) return null;
        var script = Engine.Parse((string)rows[0][0]);
        return procs[name] = script.Batches.SelectMany(b => b.Statements).OfType<ProcedureStatementBody>().First();
    }

    public static void SaveProc(string name, string body)
    {
        procs.Remove(name);
        Query("INSERT OR REPLACE INTO \"__procs\" (name, body) VALUES (@n, @b)", new() { ["n"] = new Var(null, name), ["b"] = new Var(null, body) });
    }
}

/// <summary>A parameter passed to a procedure: by name (Name set) or by position, Default = use the declared default.</summary>
record Arg(string Name, object Value, bool Default = false);

class Frame
{
    public Dictionary<string, Var> Vars = [];
    public object Ret;
}

enum Flow { Next, Return }

/// <summary>Runs T-SQL for one client request, writing results into a TDS token stream.</summary>
class Engine(TdsOut o, Session s, bool rpc)
{
    int depth;

    public static TSqlScript Parse(string text)
    {
        var frag = new TSql170Parser(true).Parse(new StringReader(text), out IList<ParseError> errors);
        if (errors.Count > 0) throw new SqlErr($"Incorrect syntax near line {errors[0].Line}: {errors[0].Message}", 102, 15);
        return (TSqlScript)frag;
    }

    /// <summary>Set while loading the schema: failing statements are reported (with their line) and loading goes on.</summary>
    public Action<SqlErr, int> Report;

    public void RunBatch(string text, Frame f)
    {
        var script = Parse(text);
        foreach (var b in script.Batches)
            foreach (var st in b.Statements)
                try
                {
                    if (Run(st, f, text) == Flow.Return) return;
                }
                catch (Exception e) when (Report != null && depth == 0) { Report(e as SqlErr ?? new SqlErr(e.Message), st.StartLine); }
    }

    Translator Tr(Frame f) => new(n => f.Vars.TryGetValue(Translator.VarKey(n), out var v) ? v.Type : null);

    object Eval(ScalarExpression e, Frame f) => Db.Query("SELECT " + Tr(f).E(e), f.Vars)[0][0];
    bool Cond(BooleanExpression b, Frame f) => Db.Query("SELECT CASE WHEN " + Tr(f).B(b) + " THEN 1 ELSE 0 END", f.Vars)[0][0] is long l && l == 1;
    static int ToInt(object v) => v == null ? 0 : Conv.TryNum(v, out var d) ? (int)d : throw new SqlErr($"Conversion failed when converting '{v}' to data type int.", 245);

    void Set(Frame f, string name, object value)
    {
        if (!f.Vars.TryGetValue(Translator.VarKey(name), out var v)) throw new SqlErr($"Must declare the scalar variable \"{name}\".", 137, 15);
        v.Value = Conv.Cv(value, v.Type, -1, 4);
    }

    void Done(long count, ushort cmd) => o.Done(rpc || depth > 0 ? TdsOut.DONEINPROC : TdsOut.DONE, TdsOut.MORE | TdsOut.COUNT, cmd, count);

    Flow RunList(StatementList l, Frame f, string text)
    {
        foreach (var st in l?.Statements ?? [])
        {
            var r = Run(st, f, text);
            if (r != Flow.Next) return r;
        }
        return Flow.Next;
    }

    Flow Run(TSqlStatement st, Frame f, string text)
    {
        switch (st)
        {
            case SelectStatement q: Select(q, f); break;
            case InsertStatement i:
                {
                    if (i.InsertSpecification.OutputClause != null || i.InsertSpecification.OutputIntoClause != null) throw new SqlErr("OUTPUT is not supported by the SQL Server stand-in.", 50001);
                    var sql = Tr(f).Insert(i.InsertSpecification, out var t);
                    Db.Query(sql, f.Vars);
                    var n = Db.Changes;
                    if (t.Identity != null && n > 0) s.Identity = Db.LastRowId;
                    s.RowCount = n;
                    Done(n, 0xC3);
                    break;
                }
            case UpdateStatement u: Dml(Tr(f).Update(u.UpdateSpecification, out _), f, 0xC5); break;
            case DeleteStatement d: Dml(Tr(f).Delete(d.DeleteSpecification, out _), f, 0xC4); break;
            case DeclareVariableStatement d:
                foreach (var el in d.Declarations)
                {
                    var t = Translator.TypeOf(el.DataType);
                    f.Vars[Translator.VarKey(el.VariableName.Value)] = new Var(t, el.Value == null ? null : Conv.Cv(Eval(el.Value, f), t, -1, 4));
                }
                break;
            case SetVariableStatement sv:
                {
                    if (sv.Expression == null || sv.AssignmentKind != AssignmentKind.Equals) throw new SqlErr("SET of this kind is not supported by the SQL Server stand-in.", 50001);
                    Set(f, sv.Variable.Name, Eval(sv.Expression, f));
                    break;
                }
            case IfStatement i:
                if (Cond(i.Predicate, f)) return Run(i.ThenStatement, f, text);
                if (i.ElseStatement != null) return Run(i.ElseStatement, f, text);
                break;
            case BeginEndBlockStatement b: return RunList(b.StatementList, f, text);
            case ReturnStatement r:
                f.Ret = r.Expression == null ? 0 : ToInt(Eval(r.Expression, f));
                return Flow.Return;
            case ExecuteStatement e: Execute(e.ExecuteSpecification, f); break;
            // SET options such as NOCOUNT are ignored here, so a row count goes into every DONE
            // token. SQL Server leaves that count out under SET NOCOUNT ON.
            case SetOnOffStatement: break;
            default:
                Ddl(st, f, text);
                break;
        }
        return Flow.Next;
    }

    void Dml(string sql, Frame f, ushort cmd)
    {
        Db.Query(sql, f.Vars);
        s.RowCount = Db.Changes;
        Done(s.RowCount, cmd);
    }

    void Select(SelectStatement q, Frame f)
    {
        var sql = Tr(f).Select(q, out var info);
        var rows = Db.Query(sql, f.Vars, out var names, out var decls);
        s.RowCount = rows.Count;
        if (info.Assign.Count > 0)
        {
            if (rows.Count > 0)
                for (int i = 0; i < info.Assign.Count; i++) Set(f, info.Assign[i], rows[^1][i]);
            Done(rows.Count, 0xC1);
            return;
        }
        var cols = new List<TdsOut.Col>();
        for (int i = 0; i < names.Length; i++)
        {
            bool known = info.Complete && i < info.Types.Count;
            var t = (known ? info.Types[i] : null) ?? SqlType.Parse(decls[i]);
            int k = i;
            // SQL Server takes result column metadata from the query alone. Here a column's type
            // can also be chosen from the values actually returned, so it may differ from run to
            // run with the rows.
            if (t == null || !rows.All(r => Fits(r[k], t))) t = Conv.Infer(rows.Select(r => r[k]));
            cols.Add(new TdsOut.Col(known ? info.Names[i] : names[i], t));
        }
        o.Result(cols, rows);
        Done(rows.Count, 0xC1);
    }

    static bool Fits(object v, SqlType t)
    {
        try { return !(Conv.Out(v, t) is string str && t.Len > 0 && str.Length > Math.Min(t.Len, 4000)); }
        catch (Exception) { return false; }
    }

    void Execute(ExecuteSpecification spec, Frame f)
    {
        switch (spec.ExecutableEntity)
        {
            case ExecutableProcedureReference p:
                {
                    if (p.ProcedureReference.ProcedureVariable != null) throw new SqlErr("EXEC @procname is not supported by the SQL Server stand-in.", 50001);
                    var name = p.ProcedureReference.ProcedureReference.Name.BaseIdentifier.Value;
                    Call(name, p.Parameters.Select(a => new Arg(a.Variable?.Name, Eval(a.ParameterValue, f))).ToList());
                    break;
                }
            default: throw new SqlErr("This form of EXEC is not supported by the SQL Server stand-in.", 50001);
        }
    }

    /// <summary>Calls a stored procedure; returns its RETURN value.</summary>
    public int Call(string name, List<Arg> args)
    {
        var p = Db.Proc(name) ?? throw new SqlErr($"Could not find stored procedure '{name}'.", 2812);
        var pname = p.ProcedureReference.Name.BaseIdentifier.Value;
        var f = new Frame();
        var set = new bool[p.Parameters.Count];
        int pos = 0;
        foreach (var a in args)
        {
            int k = a.Name == null ? pos++ : p.Parameters.ToList().FindIndex(x => x.VariableName.Value.Equals(a.Name, StringComparison.OrdinalIgnoreCase));
            if (k < 0) throw new SqlErr($"{a.Name} is not a parameter for procedure {pname}.", 8145);
            if (k >= p.Parameters.Count) throw new SqlErr($"Procedure or function {pname} has too many arguments specified.", 8144);
            if (a.Default) continue;
            var t = Translator.TypeOf(p.Parameters[k].DataType);
            f.Vars[Translator.VarKey(p.Parameters[k].VariableName.Value)] = new Var(t, Conv.Cv(a.Value, t, -1, 4));
            set[k] = true;
        }
        for (int k = 0; k < set.Length; k++)
        {
            if (set[k]) continue;
            var par = p.Parameters[k];
            if (par.Value == null && par.Modifier != ParameterModifier.Output)
                throw new SqlErr($"Procedure or function '{pname}' expects parameter '{par.VariableName.Value}', which was not supplied.", 201);
            var t = Translator.TypeOf(par.DataType);
            f.Vars[Translator.VarKey(par.VariableName.Value)] = new Var(t, par.Value == null ? null : Conv.Cv(Eval(par.Value, f), t, -1, 4));
        }
        depth++;
        try { RunList(p.StatementList, f, null); }
        catch (SqlErr e) { e.Proc ??= pname; throw; }
        finally { depth--; }
        // Only the RETURN value comes back to the caller. Values assigned to OUTPUT parameters
        // stay in this frame and are dropped, whereas SQL Server passes them back.
        return f.Ret is int r ? r : 0;
    }

    // ---------- DDL ----------

    void Ddl(TSqlStatement st, Frame f, string text)
    {
        var tr = Tr(f);
        switch (st)
        {
            case CreateTableStatement c:
                {
                    var name = c.SchemaObjectName.BaseIdentifier.Value;
                    if (name.StartsWith('#')) throw new SqlErr("Temporary tables are not supported by the SQL Server stand-in.", 50001);
                    var d = c.Definition;
                    var ident = d.ColumnDefinitions.FirstOrDefault(x => x.IdentityOptions != null);
                    var pk = d.TableConstraints.OfType<UniqueConstraintDefinition>().Where(u => u.IsPrimaryKey).SelectMany(u => u.Columns.Select(x => x.Column.MultiPartIdentifier.Identifiers.Last().Value))
                        .Concat(d.ColumnDefinitions.Where(x => x.Constraints.OfType<UniqueConstraintDefinition>().Any(u => u.IsPrimaryKey)).Select(x => x.ColumnIdentifier.Value)).ToList();
                    var defs = new List<string>();
                    foreach (var col in d.ColumnDefinitions)
                    {
                        var cn = Translator.Q(col.ColumnIdentifier.Value);
                        // IDENTITY's seed and increment are dropped: SQLite numbers the column
                        // from 1 upward in steps of 1. The column also becomes the table's primary
                        // key, so a primary key declared on other columns is written as UNIQUE
                        // instead.
                        if (col == ident) { defs.Add(cn + " INTEGER PRIMARY KEY AUTOINCREMENT"); continue; }
                        if (col.ComputedColumnExpression != null) { defs.Add(cn + " " + tr.T(col.ComputedColumnExpression) + " AS (" + tr.E(col.ComputedColumnExpression) + ")"); continue; }
                        var t = Translator.TypeOf(col.DataType);
                        // SQLite does not enforce the length in types such as varchar(n). A longer
                        // string is stored as given, where SQL Server would reject the insert or
                        // update.
                        var sql = cn + " " + t + (t.IsStr ? " COLLATE CI" : "");
                        if (col.Constraints.OfType<NullableConstraintDefinition>().Any(n => !n.Nullable)) sql += " NOT NULL";
                        if (col.DefaultConstraint != null) sql += " DEFAULT (" + tr.E(col.DefaultConstraint.Expression) + ")";
                        if (col.Constraints.OfType<UniqueConstraintDefinition>().Any(u => !u.IsPrimaryKey)) sql += " UNIQUE";
                        defs.Add(sql);
                    }
                    bool identIsPk = ident != null && pk.Count == 1 && pk[0].Equals(ident.ColumnIdentifier.Value, StringComparison.OrdinalIgnoreCase);
                    if (pk.Count > 0 && !identIsPk) defs.Add((ident != null ? "UNIQUE (" : "PRIMARY KEY (") + string.Join(", ", pk.Select(Translator.Q)) + ")");
                    foreach (var u in d.TableConstraints.OfType<UniqueConstraintDefinition>().Where(u => !u.IsPrimaryKey))
                        defs.Add("UNIQUE (" + string.Join(", ", u.Columns.Select(x => Translator.Q(x.Column.MultiPartIdentifier.Identifiers.Last().Value))) + ")");
                    foreach (var ck in d.TableConstraints.OfType<CheckConstraintDefinition>()) defs.Add((ck.ConstraintIdentifier != null ? "CONSTRAINT " + Translator.Q(ck.ConstraintIdentifier.Value) + " " : "") + "CHECK (" + tr.B(ck.CheckCondition) + ")");
                    Db.Exec($"CREATE TABLE {Translator.Q(name)} ({string.Join(", ", defs)})");
                    break;
                }
            case CreateViewStatement v:
                {
                    var name = v.SchemaObjectName.BaseIdentifier.Value;
                    var sql = tr.Select(v.SelectStatement, out var info);
                    Db.Exec($"CREATE VIEW {Translator.Q(name)} AS {sql}");
                    if (info.Complete)
                        for (int i = 0; i < info.Names.Count && i < info.Types.Count; i++)
                            if (info.Types[i] != null)
                                Db.Query("INSERT INTO \"__viewcols\" VALUES (@view, @col, @type)", new() { ["view"] = new Var(null, name), ["col"] = new Var(null, info.Names[i]), ["type"] = new Var(null, info.Types[i].ToString()) });
                    break;
                }
            case CreateProcedureStatement p:
                Db.SaveProc(p.ProcedureReference.Name.BaseIdentifier.Value, text.Substring(p.StartOffset, p.FragmentLength));
                return;
            case CreateTriggerStatement tg when tg.TriggerType != TriggerType.InsteadOf:
                {
                    // An AFTER trigger becomes a SQLite row trigger per action: deleted and inserted are the row it fires for.
                    tr.Trigger = Db.Table(tg.TriggerObject.Name.BaseIdentifier.Value) ?? throw new SqlErr($"Invalid object name '{tg.TriggerObject.Name.BaseIdentifier.Value}'.", 208);
                    IEnumerable<TSqlStatement> Flat(TSqlStatement x) => x is BeginEndBlockStatement b ? b.StatementList.Statements.SelectMany(Flat) : x is SetOnOffStatement ? [] : [x];
                    var body = string.Concat(tg.StatementList.Statements.SelectMany(Flat).Select(x => (x is UpdateStatement u ? tr.Update(u.UpdateSpecification, out _)
                        : throw new SqlErr($"The SQL Server stand-in does not support {x.GetType().Name} in a trigger.", 50001)) + "; "));
                    // SQL Server fires an AFTER trigger once per statement, even when no row
                    // changes. These SQLite triggers fire once per affected row, and not at all
                    // when no row is affected.
                    foreach (var a in tg.TriggerActions)
                        Db.Exec($"CREATE TRIGGER {Translator.Q(tg.Name.BaseIdentifier.Value + "_" + a.TriggerActionType)} AFTER {a.TriggerActionType.ToString().ToUpperInvariant()} ON {Translator.Q(tr.Trigger.Name)} FOR EACH ROW BEGIN {body}END");
                    return;
                }
            default:
                // Statements handled neither in Run nor above end here with an error, where SQL
                // Server runs them. Examples are WHILE, TRY...CATCH, BEGIN TRANSACTION, CREATE
                // FUNCTION and INSTEAD OF triggers.
                throw new SqlErr($"The SQL Server stand-in does not support {st.GetType().Name} (line {st.StartLine}).", 50001);
        }
        Db.LoadCatalog();
    }
}
