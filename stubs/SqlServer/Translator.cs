// Part of the SQL Server stand-in (stubs/SqlServer): translates T-SQL fragments (ScriptDom) into SQLite SQL.
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStub;

/// <summary>A table, view or derived table in scope: its alias and its columns with their SQL types (null when unknown).</summary>
class Src(string alias, string name, List<(string Name, SqlType Type)> cols)
{
    public string Alias = alias, Name = name;
    public List<(string Name, SqlType Type)> Cols = cols;
}

/// <summary>What a top-level query returns: column names and static types (null entries when unknown), and SELECT @v = targets.</summary>
class QInfo
{
    public List<string> Names = [];
    public List<SqlType> Types = [];
    public List<string> Assign = [];
    public bool Complete = true;
}

class Translator(Func<string, SqlType> varType)
{
    readonly List<List<Src>> scopes = [];
    readonly Dictionary<string, List<(string, SqlType)>> ctes = new(StringComparer.OrdinalIgnoreCase);
    public Table Trigger;   // while a trigger's body is translated: its table, whose row (OLD, NEW) the deleted and inserted tables read

    public static string Q(string id) => "`" + id.Replace("`", "``") + "`";   // backticks: SQLite never reads them as a string
    public static string Lit(string s) => s == null ? "NULL" : "'" + s.Replace("'", "''") + "'";
    public static string VarKey(string name) => new string(name.TrimStart('@').ToLowerInvariant().Select(c => char.IsAsciiLetterOrDigit(c) ? c : '_').ToArray());
    static SqlErr NotSup(TSqlFragment f) => new($"The SQL Server stand-in does not support {f.GetType().Name} (line {f.StartLine}).", 50001);

    public static string TypeText(DataTypeReference d)
    {
        var name = d.Name.BaseIdentifier.Value.ToLowerInvariant();
        var ps = d is ParameterizedDataTypeReference p ? p.Parameters.Select(x => x is MaxLiteral ? "max" : x.Value).ToList() : [];
        return ps.Count > 0 ? $"{name}({string.Join(",", ps)})" : name;
    }
    public static SqlType TypeOf(DataTypeReference d) => SqlType.Parse(TypeText(d));
    static string Cv(string sql, SqlType t, int mode, string style = "NULL") => $"cv({sql}, {Lit(t.ToString())}, {style}, {mode})";

    // ---------- statements ----------

    public string Select(SelectStatement s, out QInfo info)
    {
        if (s.Into != null) throw NotSup(s);
        var with = With(s.WithCtesAndXmlNamespaces);
        return with + Query(s.QueryExpression, out info);
    }

    string With(WithCtesAndXmlNamespaces w)
    {
        if (w == null) return "";
        var parts = new List<string>();
        foreach (var c in w.CommonTableExpressions)
        {
            var cols = c.Columns.Select(x => x.Value).ToList();
            ctes[c.ExpressionName.Value] = cols.Count > 0 ? cols.Select(n => (n, (SqlType)null)).ToList() : null;   // seen by a recursive member
            var sql = Query(c.QueryExpression, out var qi);
            if (cols.Count == 0 && qi.Complete) cols = qi.Names;
            ctes[c.ExpressionName.Value] = cols.Select((n, i) => (n, i < qi.Types.Count ? qi.Types[i] : null)).ToList();
            parts.Add(Q(c.ExpressionName.Value) + (c.Columns.Count > 0 ? "(" + string.Join(", ", c.Columns.Select(x => Q(x.Value))) + ")" : "") + " AS (" + sql + ")");
        }
        return "WITH RECURSIVE " + string.Join(", ", parts) + " ";
    }

    public string Insert(InsertSpecification i, out Table table)
    {
        var name = TargetName(i.Target);
        table = Db.Table(name) ?? throw new SqlErr($"Invalid object name '{name}'.", 208);
        var t = table;
        var cols = i.Columns.Count > 0 ? i.Columns.Select(c => c.MultiPartIdentifier.Identifiers.Last().Value).ToList()
                                       : t.Cols.Where(c => !c.Name.Equals(t.Identity, StringComparison.OrdinalIgnoreCase)).Select(c => c.Name).ToList();
        var head = "INSERT INTO " + Q(t.Name);
        var extra = t.Defaults.Where(d => !cols.Contains(d.Key, StringComparer.OrdinalIgnoreCase)).ToList();   // defaults added by ALTER TABLE
        switch (i.InsertSource)
        {
            case ValuesInsertSource v when v.IsDefaultValues && t.Defaults.Count == 0: return head + " DEFAULT VALUES";
            case ValuesInsertSource v when v.IsDefaultValues:
                return $"{head} ({string.Join(", ", t.Defaults.Keys.Select(Q))}) VALUES ({string.Join(", ", t.Defaults.Values)})";
            case ValuesInsertSource v:
                var keep = Enumerable.Range(0, cols.Count).Where(k => v.RowValues.Count != 1 || v.RowValues[0].ColumnValues[k] is not DefaultLiteral).ToList();
                extra.AddRange(cols.Where((c, k) => !keep.Contains(k) && t.Defaults.ContainsKey(c)).Select(c => new KeyValuePair<string, string>(c, t.Defaults[c])));
                if (keep.Count + extra.Count == 0) return head + " DEFAULT VALUES";
                scopes.Add([]);
                var rows = v.RowValues.Select(r =>
                {
                    if (r.ColumnValues.Count != cols.Count) throw new SqlErr("There are fewer columns in the INSERT statement than values specified in the VALUES clause, or the reverse.", 109);
                    return "(" + string.Join(", ", keep.Select(k => t.Type(cols[k]) is SqlType ct ? Cv(E(r.ColumnValues[k]), ct, 1) : E(r.ColumnValues[k])).Concat(extra.Select(d => d.Value))) + ")";
                }).ToList();
                scopes.RemoveAt(scopes.Count - 1);
                return $"{head} ({string.Join(", ", keep.Select(k => Q(cols[k])).Concat(extra.Select(d => Q(d.Key))))}) VALUES {string.Join(", ", rows)}";
            case SelectInsertSource s:
                return $"{head} ({string.Join(", ", cols.Select(Q))}) {Query(s.Select, out _)}";
            default: throw NotSup(i.InsertSource);
        }
    }

    public string Update(UpdateSpecification u, out Table table)
    {
        var target = TargetName(u.Target);
        scopes.Add([]);
        var (tname, alias, from, conds) = DmlFrom(target, u.FromClause);
        table = Db.Table(tname) ?? throw new SqlErr($"Invalid object name '{tname}'.", 208);
        var t = table;
        var sets = u.SetClauses.Select(sc =>
        {
            if (sc is not AssignmentSetClause a || a.Column == null) throw NotSup(sc);
            var col = a.Column.MultiPartIdentifier.Identifiers.Last().Value;
            var val = a.AssignmentKind == AssignmentKind.Equals ? E(a.NewValue) : Arith(a.AssignmentKind, E(a.Column), E(a.NewValue));
            return Q(col) + " = " + (t.Type(col) is SqlType ct ? Cv(val, ct, 1) : val);
        }).ToList();
        if (u.WhereClause != null) conds.Add(B(u.WhereClause.SearchCondition));
        scopes.RemoveAt(scopes.Count - 1);
        return $"UPDATE {Q(tname)}{(alias != null ? " AS " + Q(alias) : "")} SET {string.Join(", ", sets)}{from}{(conds.Count > 0 ? " WHERE " + string.Join(" AND ", conds.Select(c => "(" + c + ")")) : "")}";
    }

    public string Delete(DeleteSpecification d, out Table table)
    {
        var target = TargetName(d.Target);
        scopes.Add([]);
        string sql;
        if (d.FromClause == null)
        {
            table = Db.Table(target) ?? throw new SqlErr($"Invalid object name '{target}'.", 208);
            Scope.Add(new Src(target, table.Name, table.Cols));
            sql = "DELETE FROM " + Q(table.Name) + (d.WhereClause != null ? " WHERE " + B(d.WhereClause.SearchCondition) : "");
        }
        else
        {
            var from = string.Join(", ", d.FromClause.TableReferences.Select(TableRef));
            var src = Scope.FirstOrDefault(s => s.Alias.Equals(target, StringComparison.OrdinalIgnoreCase))
                      ?? Scope.FirstOrDefault(s => target.Equals(s.Name, StringComparison.OrdinalIgnoreCase)) ?? throw new SqlErr($"Invalid object name '{target}'.", 208);
            table = Db.Table(src.Name);
            sql = $"DELETE FROM {Q(src.Name)} WHERE rowid IN (SELECT {Q(src.Alias)}.rowid FROM {from}{(d.WhereClause != null ? " WHERE " + B(d.WhereClause.SearchCondition) : "")})";
        }
        scopes.RemoveAt(scopes.Count - 1);
        return sql;
    }

    static string TargetName(TableReference t) => t is NamedTableReference n ? n.SchemaObject.BaseIdentifier.Value : throw NotSup(t);

    /// <summary>UPDATE ... FROM: the target's own entry leaves the FROM list, inner joins become WHERE conditions.</summary>
    (string table, string alias, string from, List<string> conds) DmlFrom(string target, FromClause fc)
    {
        var conds = new List<string>();
        if (fc == null)
        {
            var t = Db.Table(target);
            Scope.Add(new Src(target, t?.Name ?? target, t?.Cols));
            return (target, null, "", conds);
        }
        var leaves = new List<TableReference>();
        var ons = new List<BooleanExpression>();
        void Flat(TableReference r)
        {
            switch (r)
            {
                case QualifiedJoin j when j.QualifiedJoinType == QualifiedJoinType.Inner: Flat(j.FirstTableReference); Flat(j.SecondTableReference); ons.Add(j.SearchCondition); break;
                case JoinParenthesisTableReference p: Flat(p.Join); break;
                case UnqualifiedJoin { UnqualifiedJoinType: UnqualifiedJoinType.CrossJoin } c: Flat(c.FirstTableReference); Flat(c.SecondTableReference); break;
                case NamedTableReference or QueryDerivedTable: leaves.Add(r); break;
                default: throw NotSup(r);
            }
        }
        foreach (var r in fc.TableReferences) Flat(r);
        var me = leaves.OfType<NamedTableReference>().FirstOrDefault(n => (n.Alias?.Value ?? n.SchemaObject.BaseIdentifier.Value).Equals(target, StringComparison.OrdinalIgnoreCase));
        string tname = me?.SchemaObject.BaseIdentifier.Value ?? target, alias = me?.Alias?.Value;
        var tt = Db.Table(tname);
        Scope.Add(new Src(alias ?? tname, tname, tt?.Cols));
        var rest = leaves.Where(l => l != me).Select(TableRef).ToList();
        conds.AddRange(ons.Select(B));
        return (tname, alias, rest.Count > 0 ? " FROM " + string.Join(", ", rest) : "", conds);
    }

    // ---------- queries ----------

    List<Src> Scope => scopes[^1];

    public string Query(QueryExpression q, out QInfo info)
    {
        switch (q)
        {
            case QuerySpecification s: return Spec(s, out info);
            case QueryParenthesisExpression p: return Query(p.QueryExpression, out info);
            case BinaryQueryExpression b:
                var op = b.BinaryQueryExpressionType switch { BinaryQueryExpressionType.Union => "UNION", BinaryQueryExpressionType.Except => "EXCEPT", _ => "INTERSECT" };
                var sql = Member(b.FirstQueryExpression, out info) + " " + op + (b.All ? " ALL " : " ") + Member(b.SecondQueryExpression, out _);
                return sql + OrderBy(b.OrderByClause) + Limit(null, b.OffsetClause);
            default: throw NotSup(q);
        }
    }

    string Member(QueryExpression q, out QInfo info)
    {
        while (q is QueryParenthesisExpression p) q = p.QueryExpression;
        var sql = Query(q, out info);
        return q.OrderByClause != null || q.OffsetClause != null || q is QuerySpecification { TopRowFilter: not null } ? "SELECT * FROM (" + sql + ")" : sql;
    }

    string Spec(QuerySpecification s, out QInfo info)
    {
        info = new QInfo();
        scopes.Add([]);
        var from = s.FromClause == null ? "" : " FROM " + string.Join(", ", s.FromClause.TableReferences.Select(TableRef));
        var items = new List<string>();
        foreach (var el in s.SelectElements)
            switch (el)
            {
                case SelectScalarExpression e:
                    var name = e.ColumnName?.Value ?? (e.Expression is ColumnReferenceExpression cr && cr.ColumnType == ColumnType.Regular ? cr.MultiPartIdentifier.Identifiers.Last().Value : "");
                    items.Add(E(e.Expression) + (name != "" ? " AS " + Q(name) : ""));
                    info.Names.Add(name);
                    info.Types.Add(T(e.Expression));
                    break;
                case SelectSetVariable v:
                    if (v.AssignmentKind != AssignmentKind.Equals) throw NotSup(v);
                    items.Add(E(v.Expression));
                    info.Assign.Add(v.Variable.Name);
                    info.Types.Add(varType(v.Variable.Name));
                    break;
                case SelectStarExpression st:
                    var q = st.Qualifier?.Identifiers.Last().Value;
                    var srcs = q == null ? Scope : Scope.Where(x => x.Alias.Equals(q, StringComparison.OrdinalIgnoreCase)).ToList();
                    if (q != null && srcs.Count == 0) throw new SqlErr($"The column prefix '{q}' does not match with a table name or alias name used in the query.", 107);
                    if (srcs.Count == 0) throw new SqlErr("SELECT * with no tables specified is not valid.", 263);
                    if (srcs.Any(x => x.Cols == null || x.Cols.Any(c => c.Name == null)))
                    {
                        items.Add(q == null ? "*" : Q(q) + ".*");
                        info.Complete = false;
                        break;
                    }
                    foreach (var x in srcs)
                        foreach (var c in x.Cols)
                        {
                            items.Add(Q(x.Alias) + "." + Q(c.Name) + " AS " + Q(c.Name));
                            info.Names.Add(c.Name);
                            info.Types.Add(c.Type);
                        }
                    break;
                default: throw NotSup(el);
            }
        var sql = "SELECT " + (s.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "") + string.Join(", ", items) + from;
        if (s.WhereClause != null) sql += " WHERE " + B(s.WhereClause.SearchCondition);
        if (s.GroupByClause != null)
            sql += " GROUP BY " + string.Join(", ", s.GroupByClause.GroupingSpecifications.Select(g => g is ExpressionGroupingSpecification eg ? E(eg.Expression) : throw NotSup(g)));
        if (s.HavingClause != null) sql += " HAVING " + B(s.HavingClause.SearchCondition);
        sql += OrderBy(s.OrderByClause) + Limit(s.TopRowFilter, s.OffsetClause);
        scopes.RemoveAt(scopes.Count - 1);
        return sql;
    }

    string OrderBy(OrderByClause o) => o == null ? "" : " ORDER BY " + string.Join(", ", o.OrderByElements.Select(x =>
        E(x.Expression) + (T(x.Expression) is { IsStr: false } ? "" : " COLLATE CI") + (x.SortOrder == SortOrder.Descending ? " DESC" : "")));

    string Limit(TopRowFilter top, OffsetClause off)
    {
        if (off != null) return " LIMIT " + (off.FetchExpression != null ? E(off.FetchExpression) : "-1") + " OFFSET " + E(off.OffsetExpression);
        if (top == null || top.Percent) return "";
        return " LIMIT " + E(top.Expression);
    }

    string TableRef(TableReference t)
    {
        switch (t)
        {
            case NamedTableReference n when Trigger != null && n.SchemaObject.BaseIdentifier.Value.ToLowerInvariant() is "deleted" or "inserted":
                var row = n.SchemaObject.BaseIdentifier.Value.Equals("deleted", StringComparison.OrdinalIgnoreCase) ? "OLD." : "NEW.";
                var pseudo = n.Alias?.Value ?? n.SchemaObject.BaseIdentifier.Value;
                Scope.Add(new Src(pseudo, null, Trigger.Cols));
                return "(SELECT " + string.Join(", ", Trigger.Cols.Select(c => row + Q(c.Name) + " AS " + Q(c.Name))) + ") AS " + Q(pseudo);
            case NamedTableReference n:
                var name = n.SchemaObject.BaseIdentifier.Value;
                var schema = n.SchemaObject.SchemaIdentifier?.Value?.ToLowerInvariant();
                if (schema is "sys" or "information_schema") name = "__sys_objects";
                var alias = n.Alias?.Value;
                List<(string, SqlType)> cols = ctes.TryGetValue(name, out var cc) ? cc : Db.Table(name)?.Cols;
                if (cols == null && !ctes.ContainsKey(name)) throw new SqlErr($"Invalid object name '{n.SchemaObject.BaseIdentifier.Value}'.", 208);
                Scope.Add(new Src(alias ?? name, name, cols));
                return Q(name) + (alias != null ? " AS " + Q(alias) : "");
            case QualifiedJoin j:
                var kind = j.QualifiedJoinType switch { QualifiedJoinType.Inner => " INNER JOIN ", QualifiedJoinType.LeftOuter => " LEFT JOIN ", QualifiedJoinType.RightOuter => " RIGHT JOIN ", _ => " FULL JOIN " };
                var left = TableRef(j.FirstTableReference);
                var right = TableRef(j.SecondTableReference);
                return left + kind + right + " ON " + B(j.SearchCondition);
            case UnqualifiedJoin { UnqualifiedJoinType: UnqualifiedJoinType.CrossJoin } u:
                return TableRef(u.FirstTableReference) + " CROSS JOIN " + TableRef(u.SecondTableReference);
            case JoinParenthesisTableReference p: return "(" + TableRef(p.Join) + ")";
            case QueryDerivedTable d:
                var sql = Query(d.QueryExpression, out var qi);
                var names = d.Columns.Count > 0 ? d.Columns.Select(c => c.Value).ToList() : qi.Names;
                if (d.Columns.Count > 0) sql = $"SELECT * FROM (WITH \"__d\"({string.Join(", ", names.Select(Q))}) AS ({sql}) SELECT * FROM \"__d\")";
                Scope.Add(new Src(d.Alias.Value, null, qi.Complete ? names.Select((x, i) => (x, qi.Types[i])).ToList() : null));
                return "(" + sql + ") AS " + Q(d.Alias.Value);
            default: throw NotSup(t);
        }
    }

    // ---------- expressions ----------

    public string E(ScalarExpression e)
    {
        switch (e)
        {
            case null: return "NULL";
            case ColumnReferenceExpression c:
                if (c.ColumnType == ColumnType.Wildcard) return "*";
                if (c.ColumnType != ColumnType.Regular) throw NotSup(c);
                var ids = c.MultiPartIdentifier.Identifiers;
                return ids.Count == 1 ? Q(ids[0].Value) : Q(ids[^2].Value) + "." + Q(ids[^1].Value);
            case IntegerLiteral or NumericLiteral or RealLiteral: return ((Literal)e).Value;
            case MoneyLiteral m: return m.Value.TrimStart('$');
            case StringLiteral s: return Lit(s.Value);
            case NullLiteral: return "NULL";
            case BinaryLiteral b: return "X'" + b.Value[2..] + (b.Value.Length % 2 == 1 ? "0" : "") + "'";
            case VariableReference v: return "@" + VarKey(v.Name);
            case GlobalVariableExpression g:
                return g.Name.ToUpperInvariant() switch
                {
                    "@@IDENTITY" => "session_('identity')", "@@ROWCOUNT" => "session_('rowcount')", "@@TRANCOUNT" => "session_('trancount')",
                    "@@ERROR" => "0", "@@SPID" => "session_('spid')", "@@VERSION" => Lit("Microsoft SQL Server 2019 (SQL Server stand-in over SQLite)"),
                    "@@SERVERNAME" => Lit("SQLSTUB"), _ => throw NotSup(g),
                };
            case ParenthesisExpression p: return "(" + E(p.Expression) + ")";
            case UnaryExpression u:
                return u.UnaryExpressionType switch { UnaryExpressionType.Negative => "(-" + E(u.Expression) + ")", UnaryExpressionType.BitwiseNot => "(~" + E(u.Expression) + ")", _ => E(u.Expression) };
            case BinaryExpression b:
                {
                    string x = E(b.FirstExpression), y = E(b.SecondExpression);
                    if (b.BinaryExpressionType == BinaryExpressionType.Add)
                        return T(b.FirstExpression) is { IsNum: true } && T(b.SecondExpression) is { IsNum: true } ? $"({x} + {y})" : $"plus({x}, {y})";
                    return b.BinaryExpressionType switch
                    {
                        BinaryExpressionType.Subtract when T(b.FirstExpression) is { IsDate: true } && T(b.SecondExpression) is { IsDate: false } => $"plus({x}, -({y}))",
                        BinaryExpressionType.Subtract => $"({x} - {y})", BinaryExpressionType.Multiply => $"({x} * {y})",
                        BinaryExpressionType.Divide => $"({x} / {y})", BinaryExpressionType.Modulo => $"({x} % {y})",
                        BinaryExpressionType.BitwiseAnd => $"({x} & {y})", BinaryExpressionType.BitwiseOr => $"({x} | {y})",
                        BinaryExpressionType.BitwiseXor => $"(({x} | {y}) - ({x} & {y}))", _ => throw NotSup(b),
                    };
                }
            case FunctionCall f: return Func(f);
            case CastCall c: return Cv(E(c.Parameter), TypeOf(c.DataType), 0);
            case ConvertCall c: return Cv(E(c.Parameter), TypeOf(c.DataType), 0, c.Style == null ? "NULL" : E(c.Style));
            case TryCastCall c: return Cv(E(c.Parameter), TypeOf(c.DataType), 2);
            case TryConvertCall c: return Cv(E(c.Parameter), TypeOf(c.DataType), 2, c.Style == null ? "NULL" : E(c.Style));
            case ScalarSubquery q: return "(" + Query(q.QueryExpression, out _) + ")";
            case SearchedCaseExpression c:
                return "CASE" + string.Concat(c.WhenClauses.Select(w => " WHEN " + B(w.WhenExpression) + " THEN " + E(w.ThenExpression))) + (c.ElseExpression != null ? " ELSE " + E(c.ElseExpression) : "") + " END";
            case SimpleCaseExpression c:
                {
                    var ti = T(c.InputExpression);
                    return "CASE " + E(c.InputExpression) + (ti == null || ti.IsStr ? " COLLATE CI" : "") + string.Concat(c.WhenClauses.Select(w => " WHEN " + Fix(w.WhenExpression, ti) + " THEN " + E(w.ThenExpression))) + (c.ElseExpression != null ? " ELSE " + E(c.ElseExpression) : "") + " END";
                }
            case CoalesceExpression c: return "coalesce(" + string.Join(", ", c.Expressions.Select(E)) + ")";
            case NullIfExpression n: return "nullif(" + E(n.FirstExpression) + ", " + E(n.SecondExpression) + ")";
            case IIfCall i: return "CASE WHEN " + B(i.Predicate) + " THEN " + E(i.ThenExpression) + " ELSE " + E(i.ElseExpression) + " END";
            case LeftFunctionCall l: return "left_(" + string.Join(", ", l.Parameters.Select(E)) + ")";
            case RightFunctionCall r: return "right_(" + string.Join(", ", r.Parameters.Select(E)) + ")";
            case ParameterlessCall p: return p.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp ? "getdate()" : Lit("dbo");
            default: throw NotSup(e);
        }
    }

    static string Arith(AssignmentKind k, string x, string y) => k switch
    {
        AssignmentKind.AddEquals => $"plus({x}, {y})", AssignmentKind.SubtractEquals => $"({x} - {y})", AssignmentKind.MultiplyEquals => $"({x} * {y})",
        AssignmentKind.DivideEquals => $"({x} / {y})", AssignmentKind.ModEquals => $"({x} % {y})", _ => throw new SqlErr("Unsupported compound assignment.", 50001),
    };

    string Func(FunctionCall f)
    {
        var n = f.FunctionName.Value.ToUpperInvariant();
        bool part = n is "DATEADD" or "DATEDIFF" or "DATEPART";
        var a = f.Parameters.Select((x, i) => part && i == 0 ? null : E(x)).ToList();
        string Call(string name, int min, int max)
        {
            if (a.Count < min || a.Count > max) throw new SqlErr($"The {n} function requires {min} argument(s).", 174);
            return name + "(" + string.Join(", ", a) + ")";
        }
        string Part() => Lit(f.Parameters[0] is ColumnReferenceExpression c ? c.MultiPartIdentifier.Identifiers.Last().Value : ((Literal)f.Parameters[0]).Value);
        if (f.OverClause != null) throw NotSup(f);
        switch (n)
        {
            case "COUNT" or "COUNT_BIG" or "SUM" or "AVG" or "MIN" or "MAX":
                return (n == "COUNT_BIG" ? "COUNT" : n) + "(" + (f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "") + string.Join(", ", a) + ")";
            case "GETDATE" or "SYSDATETIME" or "CURRENT_TIMESTAMP": return "getdate()";
            case "GETUTCDATE" or "SYSUTCDATETIME": return "getutcdate()";
            case "ISNULL":
                {
                    if (a.Count != 2) throw new SqlErr("The isnull function requires 2 argument(s).", 174);
                    var t0 = T(f.Parameters[0]);
                    return $"ifnull({a[0]}, {(t0 != null && T(f.Parameters[1]) is SqlType t1 && t1.IsStr != t0.IsStr ? Cv(a[1], t0, 3) : a[1])})";
                }
            case "COALESCE": return Call("coalesce", 2, 99);
            case "NULLIF": return Call("nullif", 2, 2);
            case "CHARINDEX": return Call("charindex_", 2, 3);
            case "PATINDEX": throw NotSup(f);
            case "LEN": return Call("len_", 1, 1);
            case "DATALENGTH": return Call("datalength_", 1, 1);
            case "LTRIM": return Call("ltrim", 1, 1);
            case "RTRIM": return Call("rtrim", 1, 1);
            case "TRIM": return Call("trim", 1, 1);
            case "UPPER": return Call("upper", 1, 1);
            case "LOWER": return Call("lower", 1, 1);
            case "SUBSTRING": return Call("substring_", 3, 3);
            case "LEFT": return Call("left_", 2, 2);
            case "RIGHT": return Call("right_", 2, 2);
            case "REPLACE": return Call("replace_", 3, 3);
            case "REPLICATE": return Call("replicate_", 2, 2);
            case "SPACE": return Call("space_", 1, 1);
            case "REVERSE": return Call("reverse_", 1, 1);
            case "CONCAT": return Call("concat_", 1, 254);
            case "ABS": return Call("abs", 1, 1);
            case "ROUND": return Call("round_", 2, 3);
            case "FLOOR": return Call("floor_", 1, 1);
            case "CEILING": return Call("ceiling_", 1, 1);
            case "POWER": return Call("power_", 2, 2);
            case "SQRT": return Call("sqrt_", 1, 1);
            case "SIGN": return Call("sign_", 1, 1);
            case "ISNUMERIC": return Call("isnumeric_", 1, 1);
            case "ISDATE": return Call("isdate_", 1, 1);
            case "NEWID": return "newid()";
            case "SCOPE_IDENTITY" or "IDENT_CURRENT": return "session_('identity')";
            case "DB_NAME": return "session_('db')";
            case "OBJECT_ID": return $"(SELECT object_id FROM \"__sys_objects\" WHERE name = cv({a[0]}, 'sysname', NULL, 0) COLLATE CI OR {Lit("dbo.")} || name = {a[0]} COLLATE CI OR '[dbo].[' || name || ']' = {a[0]} COLLATE CI)";
            case "USER_NAME" or "SUSER_SNAME" or "SUSER_NAME" or "CURRENT_USER": return Lit("dbo");
            case "DATEADD": return $"dateadd_({Part()}, {a[1]}, {a[2]})";
            case "DATEDIFF": return $"datediff_({Part()}, {a[1]}, {a[2]})";
            case "DATEPART": return $"datepart_({Part()}, {a[1]})";
            case "YEAR" or "MONTH" or "DAY": return $"datepart_({Lit(n.ToLowerInvariant())}, {a[0]})";
            default: throw new SqlErr($"'{f.FunctionName.Value}' is not a recognized built-in function name.", 195);
        }
    }

    // ---------- predicates ----------

    public string B(BooleanExpression b)
    {
        switch (b)
        {
            case BooleanComparisonExpression c:
                var op = c.ComparisonType switch
                {
                    BooleanComparisonType.Equals => "=", BooleanComparisonType.GreaterThan => ">", BooleanComparisonType.LessThan => "<",
                    BooleanComparisonType.GreaterThanOrEqualTo or BooleanComparisonType.NotLessThan => ">=",
                    BooleanComparisonType.LessThanOrEqualTo or BooleanComparisonType.NotGreaterThan => "<=",
                    BooleanComparisonType.NotEqualToBrackets or BooleanComparisonType.NotEqualToExclamation => "<>", _ => throw NotSup(c),
                };
                return Cmp(c.FirstExpression, [c.SecondExpression], x => $"{x[0]} {op} {x[1]}");
            case BooleanBinaryExpression bb: return B(bb.FirstExpression) + (bb.BinaryExpressionType == BooleanBinaryExpressionType.And ? " AND " : " OR ") + B(bb.SecondExpression);
            case BooleanNotExpression nb: return "NOT (" + B(nb.Expression) + ")";
            case BooleanParenthesisExpression p: return "(" + B(p.Expression) + ")";
            case BooleanIsNullExpression n: return E(n.Expression) + (n.IsNot ? " IS NOT NULL" : " IS NULL");
            case InPredicate i when i.Subquery != null: return E(i.Expression) + (i.NotDefined ? " NOT IN (" : " IN (") + Query(i.Subquery.QueryExpression, out _) + ")";
            case InPredicate i: return Cmp(i.Expression, i.Values, x => x[0] + (i.NotDefined ? " NOT IN (" : " IN (") + string.Join(", ", x.Skip(1)) + ")");
            case LikePredicate l:
                return E(l.FirstExpression) + (l.NotDefined ? " NOT LIKE " : " LIKE ") + E(l.SecondExpression) + (l.EscapeExpression != null ? " ESCAPE " + E(l.EscapeExpression) : "");
            case BooleanTernaryExpression t:
                return Cmp(t.FirstExpression, [t.SecondExpression, t.ThirdExpression], x => x[0] + (t.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? " NOT BETWEEN " : " BETWEEN ") + x[1] + " AND " + x[2]);
            case ExistsPredicate x: return "EXISTS (" + Query(x.Subquery.QueryExpression, out _) + ")";
            default: throw NotSup(b);
        }
    }

    /// <summary>A comparison with SQL Server's implicit conversions: text compared with a number or a date is converted to it,
    /// and text comparisons are case-insensitive and ignore trailing blanks.</summary>
    string Cmp(ScalarExpression first, IList<ScalarExpression> others, Func<List<string>, string> build)
    {
        var tf = T(first);
        var to = others.Select(T).ToList();
        var other = to.FirstOrDefault(t => t != null && !t.IsStr);
        var parts = new List<string> { tf is { IsStr: true } && other != null ? Cv(E(first), other, 3) : E(first) };
        bool text = (tf == null || tf.IsStr) && to.All(t => t == null || t.IsStr);
        if (text) parts[0] += " COLLATE CI";
        parts.AddRange(others.Select(o => Fix(o, tf)));
        return build(parts);
    }

    string Fix(ScalarExpression x, SqlType want)
    {
        var t = T(x);
        return t is { IsStr: true } && want is { IsStr: false } ? Cv(E(x), want, 3) : E(x);
    }

    // ---------- static types ----------

    SqlType ColType(MultiPartIdentifier id)
    {
        var ids = id.Identifiers;
        string col = ids[^1].Value, q = ids.Count > 1 ? ids[^2].Value : null;
        for (int i = scopes.Count - 1; i >= 0; i--)
            foreach (var s in scopes[i])
            {
                if (q != null && !s.Alias.Equals(q, StringComparison.OrdinalIgnoreCase)) continue;
                if (s.Cols == null) { if (q != null) return null; continue; }
                foreach (var c in s.Cols) if (c.Name != null && c.Name.Equals(col, StringComparison.OrdinalIgnoreCase)) return c.Type;
            }
        return null;
    }

    public SqlType T(ScalarExpression e)
    {
        switch (e)
        {
            case ColumnReferenceExpression c: return c.ColumnType == ColumnType.Regular ? ColType(c.MultiPartIdentifier) : null;
            case IntegerLiteral i: return long.TryParse(i.Value, out var l) && l is > int.MaxValue or < int.MinValue ? SqlType.BigInt : SqlType.Int;
            case NumericLiteral num:
                var dot = num.Value.IndexOf('.');
                return new SqlType("numeric", 0, Math.Max(num.Value.Length - 1, 1), dot < 0 ? 0 : num.Value.Length - dot - 1);
            case RealLiteral: return SqlType.Float;
            case MoneyLiteral: return SqlType.Money;
            case StringLiteral s: return new SqlType(s.IsNational ? "nvarchar" : "varchar", Math.Max(1, s.Value.Length));
            case VariableReference v: return varType(v.Name);
            case GlobalVariableExpression g: return g.Name.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase) ? SqlType.Dec38 : g.Name.StartsWith("@@VERSION", StringComparison.OrdinalIgnoreCase) || g.Name.Equals("@@SERVERNAME", StringComparison.OrdinalIgnoreCase) ? SqlType.NVarMax : SqlType.Int;
            case ParenthesisExpression p: return T(p.Expression);
            case UnaryExpression u: return T(u.Expression);
            case BinaryExpression b:
                {
                    SqlType x = T(b.FirstExpression), y = T(b.SecondExpression);
                    if (x == null || y == null) return null;
                    if (x.IsStr && y.IsStr) return b.BinaryExpressionType == BinaryExpressionType.Add ? SqlType.NVarMax : null;
                    if (x.IsDate || y.IsDate) return SqlType.DateTime;
                    if (!x.IsNum && !y.IsNum) return null;
                    if (!x.IsNum) return y;
                    if (!y.IsNum) return x;
                    int R(SqlType t) => t.Name switch { "float" or "real" => 5, "money" or "smallmoney" => 3, "decimal" or "numeric" => 4, "bigint" => 2, "bit" => 0, _ => 1 };
                    var w = R(x) >= R(y) ? x : y;
                    return w.Name == "bit" || (w.IsInt && w.Name != "bigint") ? SqlType.Int : w;
                }
            case CastCall c: return TypeOf(c.DataType);
            case ConvertCall c: return TypeOf(c.DataType);
            case TryCastCall c: return TypeOf(c.DataType);
            case TryConvertCall c: return TypeOf(c.DataType);
            case ScalarSubquery q:
                {
                    Query(q.QueryExpression, out var qi);
                    return qi.Types.Count > 0 ? qi.Types[0] : null;
                }
            case SearchedCaseExpression c: return c.WhenClauses.Select(w => T(w.ThenExpression)).FirstOrDefault(t => t != null) ?? T(c.ElseExpression);
            case SimpleCaseExpression c: return c.WhenClauses.Select(w => T(w.ThenExpression)).FirstOrDefault(t => t != null) ?? T(c.ElseExpression);
            case CoalesceExpression c: return c.Expressions.Select(T).FirstOrDefault(t => t != null);
            case NullIfExpression ni: return T(ni.FirstExpression);
            case IIfCall i: return T(i.ThenExpression) ?? T(i.ElseExpression);
            case LeftFunctionCall or RightFunctionCall: return SqlType.NVarMax;
            case ParameterlessCall p: return p.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp ? SqlType.DateTime : new SqlType("nvarchar", 128);
            case FunctionCall f:
                var n = f.FunctionName.Value.ToUpperInvariant();
                var a0 = f.Parameters.Count > 0 ? f.Parameters[0] : null;
                return n switch
                {
                    "COUNT" or "CHARINDEX" or "LEN" or "DATALENGTH" or "DATEDIFF" or "DATEPART" or "YEAR" or "MONTH" or "DAY" or "ISNUMERIC" or "ISDATE" or "SIGN" or "OBJECT_ID" => SqlType.Int,
                    "COUNT_BIG" => SqlType.BigInt,
                    "SUM" => T(a0) is SqlType st && (st.Name == "bit" || st.IsInt && st.Name != "bigint") ? SqlType.Int : T(a0),
                    "MIN" or "MAX" or "AVG" or "ABS" or "ROUND" or "FLOOR" or "CEILING" => T(a0),
                    "ISNULL" or "COALESCE" => T(a0) ?? T(f.Parameters[^1]),
                    "NULLIF" => T(a0),
                    "GETDATE" or "SYSDATETIME" or "GETUTCDATE" or "SYSUTCDATETIME" or "CURRENT_TIMESTAMP" or "DATEADD" => SqlType.DateTime,
                    "SCOPE_IDENTITY" or "IDENT_CURRENT" => SqlType.Dec38,
                    "POWER" or "SQRT" => SqlType.Float,
                    "LTRIM" or "RTRIM" or "TRIM" or "UPPER" or "LOWER" or "REVERSE" => T(a0) is { IsStr: true } ts ? ts : SqlType.NVarMax,
                    "SUBSTRING" or "LEFT" or "RIGHT" or "REPLACE" or "REPLICATE" or "SPACE" or "CONCAT" or "DB_NAME" or "USER_NAME" or "SUSER_SNAME" or "NEWID" => SqlType.NVarMax,
                    _ => null,
                };
            default: return null;
        }
    }
}
