// Part of the SQL Server stand-in (stubs/SqlServer): SQL types, value conversions and the functions SQLite lacks.
using System.Globalization;
using System.Text.RegularExpressions;

namespace SqlServerStub;

/// <summary>An error reported to the client as a TDS ERROR token.</summary>
class SqlErr(string message, int number = 50000, int cls = 16) : Exception(message)
{
    public int Number = number, Class = cls;
    public string Proc;   // the procedure the error happened in
}

/// <summary>A SQL Server type: base name (lower case), length (-1 = max), precision and scale.</summary>
record SqlType(string Name, int Len = 0, int Prec = 0, int Scale = 0)
{
    static readonly string[] Ints = ["int", "bigint", "smallint"], Decs = ["decimal", "numeric", "money"];
    public bool IsInt => Ints.Contains(Name);
    public bool IsDec => Decs.Contains(Name);
    public bool IsNum => IsInt || IsDec || Name is "bit" or "float";
    public bool IsDate => Name is "datetime" or "date";
    public bool IsStr => !IsNum && !IsDate;
    public bool IsMax => Len < 0 || Len > 4000;

    public static readonly SqlType Int = new("int"), BigInt = new("bigint"), Bit = new("bit"), Float = new("float"),
        DateTime = new("datetime"), NVarMax = new("nvarchar", -1), Dec38 = new("decimal", 0, 38, 0), Money = new("money", 0, 19, 4);

    /// <summary>Parses a declared type such as "decimal(18,2)", "nvarchar(max)" or "INTEGER".</summary>
    public static SqlType Parse(string decl)
    {
        if (string.IsNullOrWhiteSpace(decl)) return null;
        var m = Regex.Match(decl.Trim().ToLowerInvariant(), @"^([a-z_0-9]+)\s*(?:\(\s*(max|-?\d+)\s*(?:,\s*(\d+)\s*)?\))?");
        if (!m.Success) return null;
        string n = m.Groups[1].Value;
        int a = m.Groups[2].Value == "max" ? -1 : m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
        int b = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) : 0;
        if (n == "integer") n = "int";
        if (n is "decimal" or "numeric") return new SqlType(n, 0, a == 0 ? 18 : a, b);
        if (n == "money") return new SqlType(n, 0, 19, 4);
        // A char type written without a length gets 30 here in every context, whereas SQL Server
        // uses 30 only in CAST and CONVERT and 1 in declarations. A declared length of 0 becomes 1
        // here, where SQL Server rejects it.
        if (n is "varchar" or "nvarchar" or "char" or "nchar") return new SqlType(n, a == 0 ? (m.Groups[2].Success ? 1 : 30) : a);
        return new SqlType(n, a);
    }
    public override string ToString() => IsDec && !Name.Contains("money") ? $"{Name}({Prec},{Scale})" : Len != 0 ? $"{Name}({Len})" : Name;
}

/// <summary>Value conversions. Stored values are long, double, string (datetime as 'yyyy-MM-dd HH:mm:ss.fff') or null.</summary>
static class Conv
{
    public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Stored datetime text keeps whole milliseconds, whereas SQL Server's datetime rounds them to
    /// steps of .000, .003 and .007 seconds.
    /// </summary>
    public const string DF = "yyyy-MM-dd HH:mm:ss.fff";
    static readonly DateTime Base = new(1900, 1, 1);
    static readonly string[] IsoFormats = [DF, "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss", "yyyyMMdd", "yyyy-MM-dd HH:mm:ss.fffffff", "yyyy-MM-ddTHH:mm:ss.fffffff"];

    public static object N(object v) => v is DBNull ? null : v;
    public static string Date(DateTime d) => d.ToString(DF, Inv);
    public static bool IsCanon(string s, out DateTime d)
    {
        d = default;
        return s.Length == 23 && s[4] == '-' && s[10] == ' ' && DateTime.TryParseExact(s, DF, Inv, DateTimeStyles.None, out d);
    }

    public static bool TryDate(object v, out DateTime d)
    {
        d = default;
        switch (N(v))
        {
            case string s:
                s = s.Trim();
                if (s == "") { d = Base; return true; }
                if (DateTime.TryParseExact(s, IsoFormats, Inv, DateTimeStyles.None, out d)) return true;
                return DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d);
            case long l: d = Base.AddDays(l); return true;
            case double x: d = Base.AddDays(x); return true;
            case DateTime t: d = t; return true;
        }
        return false;
    }

    public static bool TryNum(object v, out double d)
    {
        d = 0;
        switch (N(v))
        {
            case long l: d = l; return true;
            case double x: d = x; return true;
            case bool b: d = b ? 1 : 0; return true;
            case decimal m: d = (double)m; return true;
            case string s:
                s = s.Trim();
                if (s == "") return true;
                if (s.StartsWith('$')) s = s[1..];
                return double.TryParse(s, NumberStyles.Float, Inv, out d);
        }
        return false;
    }

    /// <summary>Text form of a stored value (numbers invariant, datetime values by CONVERT style when asked).</summary>
    public static string Str(object v, int style = -1)
    {
        switch (N(v))
        {
            case null: return null;
            case string s:
                if (style >= 0 && IsCanon(s, out var d)) return DateStr(d, style);
                return s;
            case double x: return x.ToString("R", Inv);
            default: return Convert.ToString(v, Inv);
        }
    }

    /// <summary>
    /// Only style 101 has its own format. Any other style, such as 103 or 120, falls back to style
    /// 0's layout, unlike SQL Server's CONVERT.
    /// </summary>
    static string DateStr(DateTime d, int style) => style switch
    {
        101 => d.ToString("MM/dd/yyyy", Inv),
        _ => $"{d.ToString("MMM", Inv)} {d.Day,2} {d.Year} {(d.Hour % 12 == 0 ? 12 : d.Hour % 12),2}:{d:mm}{(d.Hour < 12 ? "AM" : "PM")}",
    };

    /// <summary>Converts a stored value to type t. mode 0 = CAST/CONVERT (datetime text by style, text truncated), 1 = store,
    /// 3 = lenient (value unchanged on failure), 4 = assignment to a variable or parameter (text truncated).</summary>
    public static object Cv(object v, SqlType t, int style = -1, int mode = 0)
    {
        v = N(v);
        if (v == null || t == null) return v;
        try { return Cv1(v, t, style, mode); }
        catch (SqlErr) when (mode == 3) { return v; }
    }

    static object Cv1(object v, SqlType t, int style, int mode)
    {
        if (t.IsStr)
        {
            var s = v is string s0 && (mode != 0 || !IsCanon(s0, out _)) ? s0 : Str(v, mode == 0 ? Math.Max(style, 0) : -1);
            // In store mode (1), overlong text is kept whole, where SQL Server fails the insert or
            // update with a truncation error.
            return mode is 0 or 4 && t.Len > 0 && s.Length > t.Len ? s[..t.Len] : s;
        }
        if (t.IsDate)
        {
            if (!TryDate(v, out var d)) throw Fail(v, t);
            if (t.Name == "date") d = d.Date;
            return Date(d);
        }
        if (v is string str && t.Name == "bit" && (str.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) || str.Trim().Equals("false", StringComparison.OrdinalIgnoreCase)))
            return str.Trim().Length == 4 ? 1L : 0L;
        if (!TryNum(v, out var x)) throw Fail(v, t);
        if (t.Name == "bit") return x != 0 ? 1L : 0L;
        if (t.IsInt)
        {
            // Text ending in ".0", such as "5.0", converts to int here, whereas SQL Server fails
            // that conversion like any other text with a decimal point.
            if (v is string s2 && s2.Contains('.') && mode < 3 && t.IsInt && !s2.Trim().EndsWith(".0")) throw Fail(v, t);
            return (long)Math.Truncate(x);
        }
        if (t.IsDec) return Math.Round(x, t.Scale, MidpointRounding.AwayFromZero);
        return x;
    }

    static SqlErr Fail(object v, SqlType t) => new($"Conversion failed when converting the value '{Str(v)}' to data type {t.Name}.", 245);

    /// <summary>Converts a stored value into the CLR value sent to the client for type t (throws when it does not fit).</summary>
    public static object Out(object v, SqlType t)
    {
        v = N(v);
        if (v == null) return null;
        if (t.IsStr) return Str(v);
        if (t.IsDate) return TryDate(v, out var d) && v is not long and not double ? d : throw Fail(v, t);
        if (v is string s && (s.Trim() == "" || !TryNum(v, out _)) && t.Name != "bit") throw Fail(v, t);
        var c = Cv(v, t, -1, 1);
        double x = c is long l ? l : (double)c;
        return t.Name switch
        {
            "bit" => x != 0,
            "int" => checked((int)x), "bigint" => checked((long)x), "smallint" => checked((short)x),
            "float" => x,
            _ => Math.Round((decimal)x, t.Scale),
        };
    }

    /// <summary>Guesses the SQL type of an expression column from its values.</summary>
    public static SqlType Infer(IEnumerable<object> values)
    {
        bool str = false, dbl = false, big = false, any = false, dates = true;
        foreach (var v0 in values)
        {
            var v = N(v0);
            if (v == null) continue;
            any = true;
            if (v is string s) { str = true; dates &= IsCanon(s, out _); }
            else if (v is double) dbl = true;
            else if (v is long l && (l > int.MaxValue || l < int.MinValue)) big = true;
        }
        if (!any) return new SqlType("nvarchar", 1);
        if (str) return dates && !dbl ? SqlType.DateTime : SqlType.NVarMax;
        return dbl ? SqlType.Float : big ? SqlType.BigInt : SqlType.Int;
    }
}

/// <summary>Scalar functions registered on the SQLite connection.</summary>
static class Fn
{
    static object R(object v) => v ?? DBNull.Value;
    static object A(object[] a, int i) => i < a.Length ? Conv.N(a[i]) : null;
    static long L(object v) => Conv.TryNum(v, out var d) ? (long)d : 0;
    static string S(object v) => Conv.Str(v);

    public static void Register(Microsoft.Data.Sqlite.SqliteConnection c, Func<string, object> session)
    {
        void F(string name, Func<object[], object> f, bool det = true) => c.CreateFunction(name, (object[] a) => R(f(a)), det);
        F("cv", a => Conv.Cv(A(a, 0), SqlType.Parse(S(A(a, 1))), A(a, 2) == null ? -1 : (int)L(A(a, 2)), (int)L(A(a, 3))));
        F("plus", a => Plus(A(a, 0), A(a, 1)));
        F("charindex_", a =>
        {
            string n = S(A(a, 0)), h = S(A(a, 1));
            if (n == null || h == null) return null;
            int st = Math.Max(1, a.Length > 2 ? (int)L(A(a, 2)) : 1);
            return st > h.Length + 1 ? 0L : (long)(h.IndexOf(n, st - 1, StringComparison.OrdinalIgnoreCase) + 1);
        });
        F("len_", a => A(a, 0) == null ? null : (long)S(A(a, 0)).TrimEnd(' ').Length);
        F("isdate_", a => A(a, 0) is string s && s.Trim() != "" && Conv.TryDate(s, out _) ? 1L : 0L);
        F("getdate", a => Conv.Date(DateTime.Now), false);
        F("session_", a => session(S(A(a, 0))), false);
        c.CreateCollation("CI", (x, y) => string.Compare(x.TrimEnd(' '), y.TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>T-SQL '+': text concatenation when both sides are text, otherwise arithmetic (text converted to a number).</summary>
    static object Plus(object a, object b)
    {
        if (a == null || b == null) return null;
        if (a is string sa && b is string sb) return sa + sb;
        // When either side is text that is not numeric, both are joined as text, whereas SQL
        // Server fails converting the text to the number's type.
        if (!Conv.TryNum(a, out var p) || !Conv.TryNum(b, out var q))
            return Conv.Str(a) + Conv.Str(b);
        if (a is long la && b is long lb) return la + lb;
        if (a is string && b is long) return (long)(p + q) == p + q ? (long)(p + q) : p + q;
        if (b is string && a is long) return (long)(p + q) == p + q ? (long)(p + q) : p + q;
        return p + q;
    }
}
