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
    static readonly string[] Ints = ["int", "bigint", "smallint", "tinyint"], Decs = ["decimal", "numeric", "money", "smallmoney"];
    public bool IsInt => Ints.Contains(Name);
    public bool IsDec => Decs.Contains(Name);
    public bool IsNum => IsInt || IsDec || Name is "bit" or "float" or "real";
    public bool IsDate => Name is "datetime" or "smalldatetime" or "date" or "datetime2";
    public bool IsBin => Name is "varbinary" or "binary" or "image" or "timestamp" or "rowversion";
    public bool IsStr => !IsNum && !IsDate && !IsBin;
    public bool IsMax => Len < 0 || Len > 4000 || Name is "ntext" or "text" or "xml" or "image";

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
        n = n switch { "integer" => "int", "sysname" => "nvarchar", "double" => "float", "character" => "char", _ => n };
        if (n is "decimal" or "numeric") return new SqlType(n, 0, a == 0 ? 18 : a, b);
        if (n is "money" or "smallmoney") return new SqlType(n, 0, 19, 4);
        if (n is "varchar" or "nvarchar" or "char" or "nchar" or "varbinary" or "binary") return new SqlType(n, a == 0 ? (n.EndsWith("char") && m.Groups[2].Success ? 1 : 30) : a);
        if (n == "sysname") return new SqlType("nvarchar", 128);
        if (n == "uniqueidentifier") return new SqlType("uniqueidentifier", 36);
        return new SqlType(n, n is "ntext" or "text" or "xml" or "image" ? -1 : a);
    }
    public override string ToString() => IsDec && !Name.Contains("money") ? $"{Name}({Prec},{Scale})" : Len != 0 ? $"{Name}({Len})" : Name;
}

/// <summary>Value conversions. Stored values are long, double, string (datetime as 'yyyy-MM-dd HH:mm:ss.fff'), byte[] or null.</summary>
static class Conv
{
    public static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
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

    public static bool TryDate(object v, out DateTime d, int style = 0)
    {
        d = default;
        switch (N(v))
        {
            case string s:
                s = s.Trim();
                if (s == "") { d = Base; return true; }
                if (DateTime.TryParseExact(s, IsoFormats, Inv, DateTimeStyles.None, out d)) return true;
                if (style is 103 or 104 or 105 && DateTime.TryParseExact(s.Replace('.', '/').Replace('-', '/'), ["d/M/yyyy", "d/M/yyyy H:mm", "d/M/yyyy H:mm:ss"], Inv, DateTimeStyles.None, out d)) return true;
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
            case byte[] b: return "0x" + Convert.ToHexString(b);
            default: return Convert.ToString(v, Inv);
        }
    }

    static string DateStr(DateTime d, int style) => style switch
    {
        1 => d.ToString("MM/dd/yy", Inv), 101 => d.ToString("MM/dd/yyyy", Inv), 3 => d.ToString("dd/MM/yy", Inv),
        103 => d.ToString("dd/MM/yyyy", Inv), 104 => d.ToString("dd.MM.yyyy", Inv), 105 => d.ToString("dd-MM-yyyy", Inv),
        108 => d.ToString("HH:mm:ss", Inv), 110 => d.ToString("MM-dd-yyyy", Inv), 111 => d.ToString("yyyy/MM/dd", Inv),
        112 => d.ToString("yyyyMMdd", Inv), 120 => d.ToString("yyyy-MM-dd HH:mm:ss", Inv), 121 => d.ToString(DF, Inv),
        126 => d.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv),
        _ => $"{d.ToString("MMM", Inv)} {d.Day,2} {d.Year} {(d.Hour % 12 == 0 ? 12 : d.Hour % 12),2}:{d:mm}{(d.Hour < 12 ? "AM" : "PM")}",
    };

    /// <summary>Converts a stored value to type t. mode 0 = CAST/CONVERT (datetime text by style, text truncated), 1 = store,
    /// 2 = TRY_ (null on failure), 3 = lenient (value unchanged on failure), 4 = assignment to a variable or parameter (text truncated).</summary>
    public static object Cv(object v, SqlType t, int style = -1, int mode = 0)
    {
        v = N(v);
        if (v == null || t == null) return v;
        try { return Cv1(v, t, style, mode); }
        catch (SqlErr) when (mode >= 2) { return mode == 2 ? null : v; }
    }

    static object Cv1(object v, SqlType t, int style, int mode)
    {
        if (t.IsStr)
        {
            var s = v is string s0 && (mode != 0 || !IsCanon(s0, out _)) ? s0 : Str(v, mode == 0 ? Math.Max(style, 0) : -1);
            return mode is 0 or 4 && t.Len > 0 && s.Length > t.Len ? s[..t.Len] : s;
        }
        if (t.IsDate)
        {
            if (!TryDate(v, out var d, style)) throw Fail(v, t);
            if (t.Name == "date") d = d.Date;
            return Date(d);
        }
        if (t.IsBin) return v is string s1 ? System.Text.Encoding.Unicode.GetBytes(s1) : v;
        if (v is string str && t.Name == "bit" && (str.Trim().Equals("true", StringComparison.OrdinalIgnoreCase) || str.Trim().Equals("false", StringComparison.OrdinalIgnoreCase)))
            return str.Trim().Length == 4 ? 1L : 0L;
        if (v is byte[] || !TryNum(v, out var x)) throw Fail(v, t);
        if (t.Name == "bit") return x != 0 ? 1L : 0L;
        if (t.IsInt)
        {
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
        if (t.IsBin) return v is byte[] ? v : System.Text.Encoding.UTF8.GetBytes(Str(v));
        if (t.IsDate) return TryDate(v, out var d) && v is not long and not double ? d : throw Fail(v, t);
        if (v is string s && (s.Trim() == "" || !TryNum(v, out _)) && t.Name != "bit") throw Fail(v, t);
        var c = Cv(v, t, -1, 1);
        double x = c is long l ? l : (double)c;
        return t.Name switch
        {
            "bit" => x != 0,
            "int" => checked((int)x), "bigint" => checked((long)x), "smallint" => checked((short)x), "tinyint" => checked((byte)x),
            "float" => x, "real" => (float)x,
            _ => Math.Round((decimal)x, t.Scale),
        };
    }

    /// <summary>Guesses the SQL type of an expression column from its values.</summary>
    public static SqlType Infer(IEnumerable<object> values)
    {
        bool str = false, dbl = false, big = false, bin = false, any = false, dates = true;
        foreach (var v0 in values)
        {
            var v = N(v0);
            if (v == null) continue;
            any = true;
            if (v is string s) { str = true; dates &= IsCanon(s, out _); }
            else if (v is double) dbl = true;
            else if (v is byte[]) bin = true;
            else if (v is long l && (l > int.MaxValue || l < int.MinValue)) big = true;
        }
        if (!any) return new SqlType("nvarchar", 1);
        if (bin) return new SqlType("varbinary", -1);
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
        F("concat_", a => string.Concat(a.Select(x => S(Conv.N(x)) ?? "")));
        F("charindex_", a =>
        {
            string n = S(A(a, 0)), h = S(A(a, 1));
            if (n == null || h == null) return null;
            int st = Math.Max(1, a.Length > 2 ? (int)L(A(a, 2)) : 1);
            return st > h.Length + 1 ? 0L : (long)(h.IndexOf(n, st - 1, StringComparison.OrdinalIgnoreCase) + 1);
        });
        F("len_", a => A(a, 0) == null ? null : (long)S(A(a, 0)).TrimEnd(' ').Length);
        F("datalength_", a => A(a, 0) switch { null => null, byte[] b => (long)b.Length, string s => (long)s.Length * 2, _ => 8L });
        F("substring_", a =>
        {
            var s = S(A(a, 0));
            if (s == null || A(a, 1) == null || A(a, 2) == null) return null;
            long st = L(A(a, 1)), n = L(A(a, 2)), from = Math.Max(st, 1), to = Math.Min(st + n, s.Length + 1);
            if (n < 0) throw new SqlErr("Invalid length parameter passed to the substring function.", 537);
            return to <= from ? "" : s.Substring((int)from - 1, (int)(to - from));
        });
        F("left_", a => S(A(a, 0)) is string s && A(a, 1) != null ? s[..(int)Math.Clamp(L(A(a, 1)), 0, s.Length)] : null);
        F("right_", a => S(A(a, 0)) is string s && A(a, 1) != null ? s[(s.Length - (int)Math.Clamp(L(A(a, 1)), 0, s.Length))..] : null);
        F("replace_", a => S(A(a, 0)) is string s && S(A(a, 1)) is string f && S(A(a, 2)) is string r ? (f == "" ? s : s.Replace(f, r, StringComparison.OrdinalIgnoreCase)) : null);
        F("replicate_", a => S(A(a, 0)) is string s && A(a, 1) != null ? string.Concat(Enumerable.Repeat(s, (int)Math.Max(0, L(A(a, 1))))) : null);
        F("space_", a => A(a, 0) == null ? null : new string(' ', (int)Math.Max(0, L(A(a, 0)))));
        F("reverse_", a => S(A(a, 0)) is string s ? new string(s.Reverse().ToArray()) : null);
        F("round_", a =>
        {
            if (A(a, 0) == null) return null;
            Conv.TryNum(A(a, 0), out var x);
            int n = (int)L(A(a, 1));
            double p = Math.Pow(10, n), r = L(A(a, 2)) != 0 ? Math.Truncate(x * p) / p : Math.Round(x * p, MidpointRounding.AwayFromZero) / p;
            return A(a, 0) is long ? (long)r : r;
        });
        F("floor_", a => A(a, 0) is long l ? l : Conv.TryNum(A(a, 0), out var x) && A(a, 0) != null ? Math.Floor(x) : null);
        F("ceiling_", a => A(a, 0) is long l ? l : Conv.TryNum(A(a, 0), out var x) && A(a, 0) != null ? Math.Ceiling(x) : null);
        F("power_", a => Conv.TryNum(A(a, 0), out var x) && Conv.TryNum(A(a, 1), out var y) && A(a, 0) != null ? Math.Pow(x, y) : null);
        F("sqrt_", a => Conv.TryNum(A(a, 0), out var x) && A(a, 0) != null ? Math.Sqrt(x) : null);
        F("sign_", a => Conv.TryNum(A(a, 0), out var x) && A(a, 0) != null ? (long)Math.Sign(x) : null);
        F("isnumeric_", a => A(a, 0) is long or double || (A(a, 0) is string s && s.Trim() != "" && Conv.TryNum(s, out _)) ? 1L : 0L);
        F("isdate_", a => A(a, 0) is string s && s.Trim() != "" && Conv.TryDate(s, out _) ? 1L : 0L);
        F("getdate", a => Conv.Date(DateTime.Now), false);
        F("getutcdate", a => Conv.Date(DateTime.UtcNow), false);
        F("newid", a => Guid.NewGuid().ToString().ToUpperInvariant(), false);
        F("session_", a => session(S(A(a, 0))), false);
        F("dateadd_", a =>
        {
            if (A(a, 1) == null || !Conv.TryDate(A(a, 2), out var d)) return null;
            long n = L(A(a, 1));
            return Conv.Date(Part(S(A(a, 0))) switch
            {
                "year" => d.AddYears((int)n), "quarter" => d.AddMonths((int)n * 3), "month" => d.AddMonths((int)n),
                "week" => d.AddDays(n * 7), "hour" => d.AddHours(n), "minute" => d.AddMinutes(n), "second" => d.AddSeconds(n),
                "millisecond" => d.AddMilliseconds(n), _ => d.AddDays(n),
            });
        });
        F("datediff_", a =>
        {
            if (!Conv.TryDate(A(a, 1), out var x) || !Conv.TryDate(A(a, 2), out var y) || A(a, 1) == null || A(a, 2) == null) return null;
            return Part(S(A(a, 0))) switch
            {
                "year" => (long)(y.Year - x.Year), "quarter" => (long)((y.Year - x.Year) * 4 + (y.Month - 1) / 3 - (x.Month - 1) / 3),
                "month" => (long)((y.Year - x.Year) * 12 + y.Month - x.Month), "week" => (long)((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).Days / 7),
                "hour" => (long)Math.Floor((y - x).TotalHours + (x.Minute * 60 + x.Second) / 3600.0 - (y.Minute * 60 + y.Second) / 3600.0 + 1e-9),
                "minute" => (long)(new DateTime(y.Year, y.Month, y.Day, y.Hour, y.Minute, 0) - new DateTime(x.Year, x.Month, x.Day, x.Hour, x.Minute, 0)).TotalMinutes,
                "second" => (long)(y.AddTicks(-(y.Ticks % TimeSpan.TicksPerSecond)) - x.AddTicks(-(x.Ticks % TimeSpan.TicksPerSecond))).TotalSeconds,
                "millisecond" => (long)(y - x).TotalMilliseconds,
                _ => (long)(y.Date - x.Date).TotalDays,
            };
        });
        F("datepart_", a =>
        {
            if (A(a, 1) == null || !Conv.TryDate(A(a, 1), out var d)) return null;
            return (long)(Part(S(A(a, 0))) switch
            {
                "year" => d.Year, "quarter" => (d.Month - 1) / 3 + 1, "month" => d.Month, "dayofyear" => d.DayOfYear, "week" => ISOWeek.GetWeekOfYear(d),
                "weekday" => (int)d.DayOfWeek + 1, "hour" => d.Hour, "minute" => d.Minute, "second" => d.Second, "millisecond" => d.Millisecond, _ => d.Day,
            });
        });
        c.CreateCollation("CI", (x, y) => string.Compare(x.TrimEnd(' '), y.TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
    }

    static string Part(string p) => p.ToLowerInvariant() switch
    {
        "yy" or "yyyy" or "year" => "year", "qq" or "q" or "quarter" => "quarter", "mm" or "m" or "month" => "month",
        "dy" or "y" or "dayofyear" => "dayofyear", "wk" or "ww" or "week" => "week", "dw" or "w" or "weekday" => "weekday",
        "hh" or "hour" => "hour", "mi" or "n" or "minute" => "minute", "ss" or "s" or "second" => "second", "ms" or "millisecond" => "millisecond",
        _ => "day",
    };

    /// <summary>T-SQL '+': text concatenation when both sides are text, otherwise arithmetic (text converted to a number).</summary>
    static object Plus(object a, object b)
    {
        if (a == null || b == null) return null;
        if (a is string sa && b is string sb) return sa + sb;
        if (a is byte[] || b is byte[]) return null;
        bool da = a is string x && Conv.IsCanon(x, out _), db = b is string y && Conv.IsCanon(y, out _);
        if (da || db)
        {
            Conv.TryDate(da ? a : b, out var d);
            Conv.TryNum(da ? b : a, out var n);
            return Conv.Date(d.AddDays(n));
        }
        if (!Conv.TryNum(a, out var p) || !Conv.TryNum(b, out var q))
            return Conv.Str(a) + Conv.Str(b);
        if (a is long la && b is long lb) return la + lb;
        if (a is string && b is long) return (long)(p + q) == p + q ? (long)(p + q) : p + q;
        if (b is string && a is long) return (long)(p + q) == p + q ? (long)(p + q) : p + q;
        return p + q;
    }
}
