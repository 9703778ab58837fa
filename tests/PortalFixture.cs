// Test fixture: starts the SQL Server stand-in on a fresh database and the web host on a copy of the site, on free loopback ports.
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace priraLio.Tests;

/// <summary>
/// Binds the "Portal" collection name to one PortalFixture, so xUnit builds the fixture once for
/// every test class marked with that collection and disposes it after they all finish.
/// </summary>
[CollectionDefinition("Portal")]
public class PortalCollection : ICollectionFixture<PortalFixture> { }

/// <summary>
/// Owns one run's child processes and folders. The constructor's order matters: the SQL process
/// must be listening and web.config rewritten with every port before the mail listener and the web
/// host start, and each Start records its process so Dispose can stop it.
/// </summary>
public sealed class PortalFixture : IDisposable
{
    /// <summary>
    /// The folder holding priraLio.slnx, found by climbing parent folders from the test binaries'
    /// folder.
    /// </summary>
    public string Root { get; }
    /// <summary>
    /// A fresh temporary folder for this fixture, holding the database data, the site copy and the
    /// mail and bliss folders; Dispose deletes it.
    /// </summary>
    public string Work { get; }
    public string BaseUrl { get; }
    public int SqlPort { get; }
    private readonly List<Process> processes = new();

    public PortalFixture()
    {
        Root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(Root, "priraLio.slnx"))) Root = Path.GetDirectoryName(Root);
        Work = Directory.CreateTempSubdirectory("priraLio-tests-").FullName;

        SqlPort = FreePort();
        // The SQL process gets its port, a data folder under Work and the RS project's db folder;
        // Start blocks until it prints "SqlServer listening".
        Start("dotnet", $"\"{Root}/stubs/SqlServer/bin/SqlServer.dll\" {SqlPort} \"{Work}/data\" \"{Root}/priraLio.Web.RS/db\"", "SqlServer listening");

        // A copy of the web root with its own portal store, pointed at this run's SQL port and mail folder.
        string site = Path.Combine(Work, "site");
        int smtpPort = FreePort();
        CopyFolder(Path.Combine(Root, "priraLio.Web/site"), site);
        // CopyFolder skipped every RS folder, so the name is free here and the site's RS pages are
        // read straight from the RS source folder rather than from a copy.
        File.CreateSymbolicLink(Path.Combine(site, "RS"), Path.Combine(Root, "priraLio.Web.RS/src"));
        string config = File.ReadAllText(Path.Combine(site, "web.config"))
            .Replace("127.0.0.1,14330", "127.0.0.1," + SqlPort)
            .Replace("/tmp/priraLio/mail", Path.Combine(Work, "mail"))
            .Replace("/tmp/priraLio/bliss", Path.Combine(Work, "bliss"))
            .Replace("port=\"2525\"", $"port=\"{smtpPort}\"");
        File.WriteAllText(Path.Combine(site, "web.config"), config);
        // Created before SmtpPickup starts with this folder; the newsletter test counts the files
        // in it.
        Directory.CreateDirectory(Path.Combine(Work, "mail"));

        Start("dotnet", $"\"{Root}/stubs/SmtpPickup/bin/SmtpPickup.dll\" {smtpPort} \"{Work}/mail\"", "SmtpPickup listening");
        int webPort = FreePort();
        BaseUrl = $"http://127.0.0.1:{webPort}";
        Start("mono", $"\"{Root}/stubs/WebHost/bin/WebHost.exe\" \"{site}\" {webPort}", "WebHost listening");
        // One page request is made and its result discarded before any test uses the host.
        new Browser(BaseUrl).Get("/Default.aspx");
    }

    /// <summary>A browser of its own (with the user agent given, if any), signed in with the login name and password given.</summary>
    public Browser SignIn(string loginName, string password, string userAgent = null)
    {
        var browser = new Browser(BaseUrl, userAgent);
        // The page after the login post is not checked, so a wrong password still returns a
        // browser; each call gets its own Browser, so users' sessions never mix.
        browser.Get("/Secure/Login.aspx").Submit("btnLogin", ("txtLoginName", loginName), ("txtPassword", password));
        return browser;
    }

    /// <summary>A browser of its own, with a new portal user registered (and signed in) through the registration page.</summary>
    public (Browser Browser, Page Page) Register(string loginName, string pin, string employeeId)
    {
        var browser = new Browser(BaseUrl);
        var page = browser.Get("/Secure/Register.aspx").Submit("btnRegister", ("txtLoginName", loginName), ("txtPassword", "secret"),
            ("txtFirstName", "New"), ("txtLastName", "User"), ("txtEmail", loginName + "@example.com"), ("txtPIN", pin), ("txtEmployeeID", employeeId));
        return (browser, page);
    }

    /// <summary>The rows of a query on the SQL Server stand-in's database, each as column name to value; values go as parameters.</summary>
    public List<Dictionary<string, object>> Query(string sql, params (string Name, object Value)[] parameters)
    {
        // Each call opens its own connection to NordaVioMain on this run's SqlPort and closes it
        // on return.
        using var connection = new Microsoft.Data.SqlClient.SqlConnection(
            $"Data Source=127.0.0.1,{SqlPort};Initial Catalog=NordaVioMain;User ID=sa;Password=sa;Encrypt=false;TrustServerCertificate=true");
        connection.Open();
        using var command = new Microsoft.Data.SqlClient.SqlCommand(sql, connection);
        foreach (var (name, value) in parameters) command.Parameters.AddWithValue(name, value);
        // The reader sees only the first result set, so in a batch such as "insert ...; select
        // ..." the rows are those of the select; a statement with no result set yields an empty
        // list.
        using var reader = command.ExecuteReader();
        var rows = new List<Dictionary<string, object>>();
        while (reader.Read())
            rows.Add(Enumerable.Range(0, reader.FieldCount).ToDictionary(reader.GetName, reader.GetValue));
        return rows;
    }

    private void Start(string file, string arguments, string readyLine)
    {
        var process = Process.Start(new ProcessStartInfo(file, arguments)
        {
            RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false
        });
        processes.Add(process);
        var ready = new TaskCompletionSource();
        // Stdout lines other than the ready line are read and dropped, which keeps the redirected
        // pipe drained.
        process.OutputDataReceived += (_, e) => { if (e.Data != null && e.Data.Contains(readyLine)) ready.TrySetResult(); };
        process.ErrorDataReceived += (_, e) => { if (e.Data != null) Console.Error.WriteLine(e.Data); };
        process.BeginOutputReadLine();
        process.BeginErrorReadLine();
        // Waits at most 120 seconds for the ready line, and also fails when the process has
        // already exited by the time that line arrives.
        if (!ready.Task.Wait(TimeSpan.FromSeconds(120)) || process.HasExited)
            throw new InvalidOperationException($"{file} {arguments} did not start");
    }

    private static int FreePort()
    {
        // Binding to port 0 lets the OS choose a free loopback port; stopping the listener
        // releases it so a child process can bind it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    private static void CopyFolder(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (var file in Directory.GetFiles(from)) File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        foreach (var dir in Directory.GetDirectories(from))
        {
            string name = Path.GetFileName(dir);
            // The skip applies at every depth, not only at the top level; File.Copy never
            // overwrites, which the freshly created target allows.
            if (name != "RS" && name != "App_Data") CopyFolder(dir, Path.Combine(to, name));
        }
    }

    public void Dispose()
    {
        foreach (var process in processes)
            if (!process.HasExited) { process.Kill(true); process.WaitForExit(); }
        // An IOException during deletion is swallowed, so teardown never fails a test run.
        try { Directory.Delete(Work, true); } catch (IOException) { }
    }
}
