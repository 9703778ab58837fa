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
        // SELECT INTO is rejected here, though SQL Server supports it.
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
        switch (i.InsertSource)
        {
            case ValuesInsertSource v when !v.IsDefaultValues:
                scopes.Add([]);
                var rows = v.RowValues.Select(r =>
                {
                    if (r.ColumnValues.Count != cols.Count) throw new SqlErr("There are fewer columns in the INSERT statement than values specified in the VALUES clause, or the reverse.", 109);
                    return "(" + string.Join(", ", cols.Select((c, k) => t.Type(c) is SqlType ct ? Cv(E(r.ColumnValues[k]), ct, 1) : E(r.ColumnValues[k]))) + ")";
                }).ToList();
                scopes.RemoveAt(scopes.Count - 1);
                return $"{head} ({string.Join(", ", cols.Select(Q))}) VALUES {string.Join(", ", rows)}";
            case SelectInsertSource s:
                return $"{head} ({string.Join(", ", cols.Select(Q))}) {Query(s.Select, out _)}";
            default: throw NotSup(i.InsertSource);
        }
    }

    public string Update(UpdateSpecification u, out Table table)
    {
        var target = TargetName(u.Target);
        scopes.Add([]);
        // An UPDATE with a FROM clause is rejected, unlike SQL Server, which allows joins there.
        if (u.FromClause != null) throw NotSup(u.FromClause);
        table = Db.Table(target) ?? throw new SqlErr($"Invalid object name '{target}'.", 208);
        var t = table;
        Scope.Add(new Src(target, t.Name, t.Cols));
        var sets = u.SetClauses.Select(sc =>
        {
            if (sc is not AssignmentSetClause a || a.Column == null) throw NotSup(sc);
            var col = a.Column.MultiPartIdentifier.Identifiers.Last().Value;
            if (a.AssignmentKind != AssignmentKind.Equals) throw NotSup(sc);
            var val = E(a.NewValue);
            return Q(col) + " = " + (t.Type(col) is SqlType ct ? Cv(val, ct, 1) : val);
        }).ToList();
        var where = u.WhereClause != null ? " WHERE " + B(u.WhereClause.SearchCondition) : "";
        scopes.RemoveAt(scopes.Count - 1);
        return $"UPDATE {Q(t.Name)} SET {string.Join(", ", sets)}{where}";
    }

    public string Delete(DeleteSpecification d, out Table table)
    {
        var target = TargetName(d.Target);
        scopes.Add([]);
        // A DELETE with a FROM clause is rejected, although SQL Server supports it.
        if (d.FromClause != null) throw NotSup(d.FromClause);
        table = Db.Table(target) ?? throw new SqlErr($"Invalid object name '{target}'.", 208);
        Scope.Add(new Src(target, table.Name, table.Cols));
        var sql = "DELETE FROM " + Q(table.Name) + (d.WhereClause != null ? " WHERE " + B(d.WhereClause.SearchCondition) : "");
        scopes.RemoveAt(scopes.Count - 1);
        return sql;
    }

    static string TargetName(TableReference t) => t is NamedTableReference n ? n.SchemaObject.BaseIdentifier.Value : throw NotSup(t);

    // ---------- queries ----------

    List<Src> Scope => scopes[^1];

    public string Query(QueryExpression q, out QInfo info)
    {
        switch (q)
        {
            case QuerySpecification s: return Spec(s, out info);
            // Only UNION and UNION ALL without ORDER BY are accepted; SQL Server also has EXCEPT
            // and INTERSECT.
            case BinaryQueryExpression { BinaryQueryExpressionType: BinaryQueryExpressionType.Union, OrderByClause: null } b:
                return Query(b.FirstQueryExpression, out info) + (b.All ? " UNION ALL " : " UNION ") + Query(b.SecondQueryExpression, out _);
            default: throw NotSup(q);
        }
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
        // HAVING, TOP and OFFSET are rejected here, although SQL Server supports all three.
        if (s.HavingClause != null || s.TopRowFilter != null || s.OffsetClause != null) throw NotSup(s);
        sql += OrderBy(s.OrderByClause);
        scopes.RemoveAt(scopes.Count - 1);
        return sql;
    }

    string OrderBy(OrderByClause o) => o == null ? "" : " ORDER BY " + string.Join(", ", o.OrderByElements.Select(x =>
        E(x.Expression) + (T(x.Expression) is { IsStr: false } ? "" : " COLLATE CI") + (x.SortOrder == SortOrder.Descending ? " DESC" : "")));

    string TableRef(TableReference t)
    {
        switch (t)
        {
            // Here deleted and inserted read a single row through OLD or NEW, whereas in SQL
            // Server these tables hold every row the triggering statement changed.
            case NamedTableReference n when Trigger != null && n.SchemaObject.BaseIdentifier.Value.ToLowerInvariant() is "deleted" or "inserted":
                var row = n.SchemaObject.BaseIdentifier.Value.Equals("deleted", StringComparison.OrdinalIgnoreCase) ? "OLD." : "NEW.";
                var pseudo = n.Alias?.Value ?? n.SchemaObject.BaseIdentifier.Value;
                Scope.Add(new Src(pseudo, null, Trigger.Cols));
                return "(SELECT " + string.Join(", ", Trigger.Cols.Select(c => row + Q(c.Name) + " AS " + Q(c.Name))) + ") AS " + Q(pseudo);
            case NamedTableReference n:
                var name = n.SchemaObject.BaseIdentifier.Value;
                var alias = n.Alias?.Value;
                List<(string, SqlType)> cols = ctes.TryGetValue(name, out var cc) ? cc : Db.Table(name)?.Cols;
                if (cols == null && !ctes.ContainsKey(name)) throw new SqlErr($"Invalid object name '{n.SchemaObject.BaseIdentifier.Value}'.", 208);
                Scope.Add(new Src(alias ?? name, name, cols));
                return Q(name) + (alias != null ? " AS " + Q(alias) : "");
            case QualifiedJoin j:
                // Only inner and left outer joins are accepted; SQL Server also has RIGHT, FULL
                // and CROSS joins.
                var kind = j.QualifiedJoinType switch { QualifiedJoinType.Inner => " INNER JOIN ", QualifiedJoinType.LeftOuter => " LEFT JOIN ", _ => throw NotSup(j) };
                var left = TableRef(j.FirstTableReference);
                var right = TableRef(j.SecondTableReference);
                return left + kind + right + " ON " + B(j.SearchCondition);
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
                if (c.ColumnType != ColumnType.Regular) throw NotSup(c);
                var ids = c.MultiPartIdentifier.Identifiers;
                return ids.Count == 1 ? Q(ids[0].Value) : Q(ids[^2].Value) + "." + Q(ids[^1].Value);
            case IntegerLiteral i: return i.Value;
            case StringLiteral s: return Lit(s.Value);
            case NullLiteral: return "NULL";
            case VariableReference v: return "@" + VarKey(v.Name);
            // @@ROWCOUNT is the only global variable translated; others such as @@IDENTITY are
            // rejected, though SQL Server has them.
            case GlobalVariableExpression g when g.Name.Equals("@@ROWCOUNT", StringComparison.OrdinalIgnoreCase): return "session_('rowcount')";
            case ParenthesisExpression p: return "(" + E(p.Expression) + ")";
            case UnaryExpression { UnaryExpressionType: UnaryExpressionType.Negative } u: return "(-" + E(u.Expression) + ")";
            case BinaryExpression b:
                {
                    string x = E(b.FirstExpression), y = E(b.SecondExpression);
                    if (b.BinaryExpressionType == BinaryExpressionType.Add)
                        return T(b.FirstExpression) is { IsNum: true } && T(b.SecondExpression) is { IsNum: true } ? $"({x} + {y})" : $"plus({x}, {y})";
                    // Modulo and the bitwise operators fall through to the error, though SQL
                    // Server supports them.
                    return b.BinaryExpressionType switch
                    {
                        BinaryExpressionType.Subtract => $"({x} - {y})", BinaryExpressionType.Multiply => $"({x} * {y})",
                        BinaryExpressionType.Divide => $"({x} / {y})", _ => throw NotSup(b),
                    };
                }
            case FunctionCall f: return Func(f);
            case CastCall c: return Cv(E(c.Parameter), TypeOf(c.DataType), 0);
            case ConvertCall c: return Cv(E(c.Parameter), TypeOf(c.DataType), 0, c.Style == null ? "NULL" : E(c.Style));
            case ScalarSubquery q: return "(" + Query(q.QueryExpression, out _) + ")";
            case SearchedCaseExpression c:
                return "CASE" + string.Concat(c.WhenClauses.Select(w => " WHEN " + B(w.WhenExpression) + " THEN " + E(w.ThenExpression))) + (c.ElseExpression != null ? " ELSE " + E(c.ElseExpression) : "") + " END";
            case CoalesceExpression c: return "coalesce(" + string.Join(", ", c.Expressions.Select(E)) + ")";
            case NullIfExpression n: return "nullif(" + E(n.FirstExpression) + ", " + E(n.SecondExpression) + ")";
            default: throw NotSup(e);
        }
    }

    string Func(FunctionCall f)
    {
        var n = f.FunctionName.Value.ToUpperInvariant();
        var a = f.Parameters.Select(E).ToList();
        string Call(string name, int min, int max)
        {
            if (a.Count < min || a.Count > max) throw new SqlErr($"The {n} function requires {min} argument(s).", 174);
            return name + "(" + string.Join(", ", a) + ")";
        }
        // Window functions (OVER) and DISTINCT aggregates are rejected, though SQL Server supports
        // both.
        if (f.OverClause != null || f.UniqueRowFilter == UniqueRowFilter.Distinct) throw NotSup(f);
        switch (n)
        {
            // MIN and AVG are not among these cases, so they reach the default error although they
            // are SQL Server built-ins.
            case "COUNT" or "SUM" or "MAX": return Call(n, 1, 1);
            case "GETDATE": return "getdate()";
            case "ISNULL":
                {
                    if (a.Count != 2) throw new SqlErr("The isnull function requires 2 argument(s).", 174);
                    var t0 = T(f.Parameters[0]);
                    // When both arguments are text, the replacement is not cut to the first
                    // argument's length as SQL Server's ISNULL does; for example, a NULL
                    // varchar(2) with 'abcd' gives 'abcd' here but 'ab' in SQL Server.
                    return $"ifnull({a[0]}, {(t0 != null && T(f.Parameters[1]) is SqlType t1 && t1.IsStr != t0.IsStr ? Cv(a[1], t0, 3) : a[1])})";
                }
            case "CHARINDEX": return Call("charindex_", 2, 3);
            case "LEN": return Call("len_", 1, 1);
            case "LTRIM": return Call("ltrim", 1, 1);
            case "RTRIM": return Call("rtrim", 1, 1);
            case "ISDATE": return Call("isdate_", 1, 1);
            case "SCOPE_IDENTITY": return "session_('identity')";
            default: throw new SqlErr($"'{f.FunctionName.Value}' is not a recognized built-in function name.", 195);
        }
    }

    // ---------- predicates ----------

    public string B(BooleanExpression b)
    {
        switch (b)
        {
            case BooleanComparisonExpression c:
                // Less-than and the != form of not-equal are rejected here, though SQL Server
                // accepts both.
                var op = c.ComparisonType switch
                {
                    BooleanComparisonType.Equals => "=", BooleanComparisonType.GreaterThan => ">", BooleanComparisonType.GreaterThanOrEqualTo => ">=",
                    BooleanComparisonType.LessThanOrEqualTo => "<=", BooleanComparisonType.NotEqualToBrackets => "<>", _ => throw NotSup(c),
                };
                return Cmp(c.FirstExpression, [c.SecondExpression], x => $"{x[0]} {op} {x[1]}");
            case BooleanBinaryExpression bb: return B(bb.FirstExpression) + (bb.BinaryExpressionType == BooleanBinaryExpressionType.And ? " AND " : " OR ") + B(bb.SecondExpression);
            case BooleanNotExpression nb: return "NOT (" + B(nb.Expression) + ")";
            case BooleanParenthesisExpression p: return "(" + B(p.Expression) + ")";
            case BooleanIsNullExpression n: return E(n.Expression) + (n.IsNot ? " IS NOT NULL" : " IS NULL");
            case InPredicate i when i.Subquery != null: return E(i.Expression) + (i.NotDefined ? " NOT IN (" : " IN (") + Query(i.Subquery.QueryExpression, out _) + ")";
            case InPredicate i: return Cmp(i.Expression, i.Values, x => x[0] + (i.NotDefined ? " NOT IN (" : " IN (") + string.Join(", ", x.Skip(1)) + ")");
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
            // Integer literals outside the int range get bigint here, whereas SQL Server types
            // them as numeric.
            case IntegerLiteral i: return long.TryParse(i.Value, out var l) && l is > int.MaxValue or < int.MinValue ? SqlType.BigInt : SqlType.Int;
            case StringLiteral s: return new SqlType(s.IsNational ? "nvarchar" : "varchar", Math.Max(1, s.Value.Length));
            case VariableReference v: return varType(v.Name);
            // Every global variable is typed int here, whatever its type in SQL Server.
            case GlobalVariableExpression: return SqlType.Int;
            case ParenthesisExpression p: return T(p.Expression);
            case UnaryExpression u: return T(u.Expression);
            case BinaryExpression b:
                {
                    SqlType x = T(b.FirstExpression), y = T(b.SecondExpression);
                    if (x == null || y == null) return null;
                    // Text plus text is typed nvarchar(max) here, whereas SQL Server gives a
                    // length that sums both operands' lengths and keeps varchar when neither side
                    // is Unicode.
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
            case ScalarSubquery q:
                {
                    Query(q.QueryExpression, out var qi);
                    return qi.Types.Count > 0 ? qi.Types[0] : null;
                }
            case SearchedCaseExpression c: return c.WhenClauses.Select(w => T(w.ThenExpression)).FirstOrDefault(t => t != null) ?? T(c.ElseExpression);
            case CoalesceExpression c: return c.Expressions.Select(T).FirstOrDefault(t => t != null);
            case NullIfExpression ni: return T(ni.FirstExpression);
            case FunctionCall f:
                var n = f.FunctionName.Value.ToUpperInvariant();
                var a0 = f.Parameters.Count > 0 ? f.Parameters[0] : null;
                return n switch
                {
                    "COUNT" or "CHARINDEX" or "LEN" or "ISDATE" => SqlType.Int,
                    "SUM" => T(a0) is SqlType st && (st.Name == "bit" || st.IsInt && st.Name != "bigint") ? SqlType.Int : T(a0),
                    "MAX" => T(a0),
                    "ISNULL" => T(a0) ?? T(f.Parameters[^1]),
                    "GETDATE" => SqlType.DateTime,
                    "SCOPE_IDENTITY" => SqlType.Dec38,
                    "LTRIM" or "RTRIM" => T(a0) is { IsStr: true } ts ? ts : SqlType.NVarMax,
                    _ => null,
                };
            default: return null;
        }
    }
}
