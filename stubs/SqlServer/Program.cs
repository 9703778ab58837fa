// Part of the SQL Server stand-in (stubs/SqlServer): entry point, TCP listener and schema loading.
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;

namespace SqlServerStub;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 3 || !int.TryParse(args[0], out var port))
        {
            Console.Error.WriteLine("usage: dotnet SqlServer.dll <port> <dataFolder> <schemaFolder>");
            return 2;
        }
        Directory.CreateDirectory(args[1]);
        if (Db.Open(Path.Combine(args[1], "rs.db"))) LoadSchema(args[2]);
        // Binds only to the loopback address, whereas SQL Server can listen on any configured
        // network address.
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SqlServer listening on 127.0.0.1:{port}");
        Console.Out.Flush();
        for (int spid = 51; ; spid = spid >= 30000 ? 51 : spid + 1)
        {
            var c = listener.AcceptTcpClient();
            var conn = new TdsConnection(c, spid);
            new Thread(conn.Run) { IsBackground = true }.Start();
        }
    }

    /// <summary>Runs every *.sql file of the schema folder in ordinal name order, batches split on GO lines.</summary>
    static void LoadSchema(string folder)
    {
        lock (Db.Lock)
        {
            var session = new Session();
            Db.Current = session;
            foreach (var file in Directory.GetFiles(folder, "*.sql").OrderBy(Path.GetFileName, StringComparer.Ordinal))
            {
                var text = File.ReadAllText(file);
                int pos = 0;
                // Splits on GO lines as sqlcmd does; GO is not T-SQL, so SQL Server itself never
                // receives it.
                foreach (var batch in Regex.Split(text, @"^[ \t]*GO[ \t]*;?[ \t]*\r?$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                {
                    pos = text.IndexOf(batch, pos, StringComparison.Ordinal);
                    int line0 = text.Take(pos).Count(ch => ch == '\n');
                    if (batch.Trim() == "") continue;
                    var e = new Engine(new TdsOut(), session, false) { Report = (x, line) => Console.Error.WriteLine($"SqlServer: {Path.GetFileName(file)} line {line0 + line}: {x.Message}") };
                    try { e.RunBatch(batch, new Frame()); }
                    catch (Exception x) { Console.Error.WriteLine($"SqlServer: {Path.GetFileName(file)} line {line0 + 1}: {x.Message}"); }
                }
            }
            Db.MarkLoaded();
            Db.Current = null;
        }
    }
}
