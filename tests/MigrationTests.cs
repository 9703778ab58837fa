// Test of the legacy data migration, run through its example program on two portal database files.
using System.Diagnostics;
using Microsoft.Data.Sqlite;
using Xunit;

namespace priraLio.Tests;

public class MigrationTests
{
    private const string Feature = "aaaaaaaa-0000-0000-0000-000000000001";

    [Fact]
    public void MigrationCopiesPagesModulesAndSettingsAndSkipsOrphansWithoutDuplicatingSettings()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "priraLio.slnx"))) root = Path.GetDirectoryName(root);
        string work = Directory.CreateTempSubdirectory("priraLio-migration-").FullName;
        string legacy = Path.Combine(work, "legacy.db"), current = Path.Combine(work, "current.db");
        Execute(legacy, @"
CREATE TABLE mp_Sites (SiteID INTEGER PRIMARY KEY);
CREATE TABLE mp_SiteSettings (SiteID INTEGER, SettingName TEXT, SettingValue TEXT);
CREATE TABLE mp_Pages (PageID INTEGER PRIMARY KEY, ParentID INTEGER, SiteID INTEGER, AuthorizedRoles TEXT, PageName TEXT,
  PageTitle TEXT, Skin TEXT, PageOrder INTEGER, UseUrl INTEGER, Url TEXT, OpenInNewWindow INTEGER, ShowInNav INTEGER,
  ShowHomeCrumb INTEGER, IncludeInSearch INTEGER, IsClickable INTEGER, RequireSSL INTEGER, IsPending INTEGER, ChangeFrequency TEXT,
  SiteMapPriority TEXT, PageGuid GUID, SiteGuid GUID, CreatedByUserID INTEGER, CreatedDate DATETIME, LastModifiedByUserID INTEGER,
  LastModifiedDate DATETIME, MetaDescription TEXT, MetaKeywords TEXT, HideFromAuthenticated INTEGER, HideFromUnauthenticated INTEGER);
CREATE TABLE mp_ModuleDefinitions (ModuleDefID INTEGER PRIMARY KEY, FeatureGuid GUID, FeatureName TEXT);
CREATE TABLE mp_Modules (ModuleID INTEGER PRIMARY KEY, PageID INTEGER, SiteID INTEGER, ModuleDefID INTEGER, ModuleOrder INTEGER,
  PaneName TEXT, ModuleTitle TEXT, ViewRoles TEXT, AuthorizedEditRoles TEXT, DraftEditRoles TEXT, DraftApprovalRoles TEXT,
  CacheTime INTEGER, ShowTitle INTEGER, AvailableForMyPage INTEGER, AllowMultipleInstancesOnMyPage INTEGER, Icon TEXT,
  CreatedByUserID INTEGER, CreatedDate DATETIME, CountOfUseOnMyPage INTEGER, Guid GUID, FeatureGuid GUID, HideFromAuth INTEGER,
  HideFromUnAuth INTEGER, SiteGuid GUID, HeadElement TEXT);
CREATE TABLE mp_ModuleSettings (ModuleID INTEGER, SettingName TEXT, SettingValue TEXT, ControlType TEXT, ControlSrc TEXT,
  SortOrder INTEGER, GroupName TEXT, RequiredByFeaturesGuid GUID);
INSERT INTO mp_Sites VALUES (5);
INSERT INTO mp_SiteSettings VALUES (5, 'Skin', 'blue'), (5, 'Title', 'Old site');
INSERT INTO mp_Pages (PageID, ParentID, SiteID, PageName, PageOrder) VALUES (10, 0, 5, 'Home', 1), (20, 0, 5, 'About', 2), (30, 10, 5, 'News', 1);
INSERT INTO mp_ModuleDefinitions VALUES (7, @feature, 'Html');
INSERT INTO mp_Modules (ModuleID, PageID, SiteID, ModuleDefID, ModuleTitle) VALUES (100, 30, 5, 7, 'News text'), (101, 20, 5, 7, 'About text'), (102, 99, 5, 7, 'Orphan');
INSERT INTO mp_ModuleSettings (ModuleID, SettingName, SettingValue, SortOrder) VALUES (100, 'Rows', '5', 1), (100, 'Style', 'plain', 2);", ("@feature", Feature));
        // The current database: the portal store's own schema, with the feature installed.
        Execute(current, File.ReadAllText(Path.Combine(root, "priraLio.Data/db/portal.sql"))
            + "INSERT INTO mp_ModuleDefinitions (FeatureGuid, FeatureName) VALUES (@feature, 'Html');", ("@feature", Feature));

        string output = Migrate(root, legacy, current);
        Assert.StartsWith("Pages: 3, modules: 2, site settings: 2", output);
        Assert.Contains("Skipping module 102 - parent page not migrated", output);
        Assert.Equal("Home", Scalar(current, "SELECT p.PageName FROM mp_Pages c JOIN mp_Pages p ON p.PageID = c.ParentID WHERE c.PageName = 'News'"));
        Assert.Equal("News", Scalar(current, "SELECT p.PageName FROM mp_Modules m JOIN mp_Pages p ON p.PageID = m.PageID WHERE m.ModuleTitle = 'News text'"));
        Assert.Equal("plain", Scalar(current, "SELECT s.SettingValue FROM mp_ModuleSettings s JOIN mp_Modules m ON m.ModuleID = s.ModuleID WHERE m.ModuleTitle = 'News text' AND s.SettingName = 'Style'"));
        Assert.Equal("Old site", Scalar(current, "SELECT SettingValue FROM mp_SiteSettings WHERE SiteID = 1 AND SettingName = 'Title'"));

        Migrate(root, legacy, current);
        Assert.Equal(2L, Scalar(current, "SELECT COUNT(*) FROM mp_SiteSettings"));
        Assert.Equal(0L, Scalar(current, "SELECT COUNT(*) FROM (SELECT ModuleID, SettingName FROM mp_ModuleSettings GROUP BY ModuleID, SettingName HAVING COUNT(*) > 1)"));
        Directory.Delete(work, true);
    }

    [Fact]
    public void MigrationTakesRootsWithParentMinusOnePagesOfEveryDepthAndFeatureGuidsStoredAsText()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "priraLio.slnx"))) root = Path.GetDirectoryName(root);
        string work = Directory.CreateTempSubdirectory("priraLio-migration-").FullName;
        string legacy = Path.Combine(work, "legacy.db"), current = Path.Combine(work, "current.db");
        // Columns without a declared type, as a legacy store may hold them: the GUIDs read back as text.
        Execute(legacy, @"
CREATE TABLE mp_Sites (SiteID);
CREATE TABLE mp_SiteSettings (SiteID, SettingName, SettingValue);
CREATE TABLE mp_Pages (PageID, ParentID, SiteID, AuthorizedRoles, PageName, PageTitle, Skin, PageOrder, UseUrl, Url, OpenInNewWindow, ShowInNav,
  ShowHomeCrumb, IncludeInSearch, IsClickable, RequireSSL, IsPending, ChangeFrequency, SiteMapPriority, PageGuid, SiteGuid, CreatedByUserID,
  CreatedDate, LastModifiedByUserID, LastModifiedDate, MetaDescription, MetaKeywords, HideFromAuthenticated, HideFromUnauthenticated);
CREATE TABLE mp_ModuleDefinitions (ModuleDefID, FeatureGuid, FeatureName);
CREATE TABLE mp_Modules (ModuleID, PageID, SiteID, ModuleDefID, ModuleOrder, PaneName, ModuleTitle, ViewRoles, AuthorizedEditRoles, DraftEditRoles,
  DraftApprovalRoles, CacheTime, ShowTitle, AvailableForMyPage, AllowMultipleInstancesOnMyPage, Icon, CreatedByUserID, CreatedDate,
  CountOfUseOnMyPage, Guid, FeatureGuid, HideFromAuth, HideFromUnAuth, SiteGuid, HeadElement);
CREATE TABLE mp_ModuleSettings (ModuleID, SettingName, SettingValue);
INSERT INTO mp_Pages (PageID, ParentID, PageName) VALUES (1, -1, 'Home'), (2, 1, 'Docs'), (3, 2, 'Guides'), (4, 3, 'Setup');
INSERT INTO mp_ModuleDefinitions VALUES (7, @feature, 'Html');
INSERT INTO mp_Modules (ModuleID, PageID, ModuleDefID, ModuleTitle) VALUES (100, 4, 7, 'Setup text');", ("@feature", Feature));
        Execute(current, File.ReadAllText(Path.Combine(root, "priraLio.Data/db/portal.sql"))
            + "INSERT INTO mp_ModuleDefinitions (FeatureGuid, FeatureName) VALUES (@feature, 'Html');", ("@feature", Feature));

        Assert.StartsWith("Pages: 4, modules: 1", Migrate(root, legacy, current));
        Assert.Equal("Guides", Scalar(current, "SELECT p.PageName FROM mp_Pages c JOIN mp_Pages p ON p.PageID = c.ParentID WHERE c.PageName = 'Setup'"));
        Assert.Equal("Setup", Scalar(current, "SELECT p.PageName FROM mp_Modules m JOIN mp_Pages p ON p.PageID = m.PageID WHERE m.ModuleTitle = 'Setup text'"));
        Directory.Delete(work, true);
    }

    private static string Migrate(string root, string legacy, string current)
    {
        var process = Process.Start(new ProcessStartInfo("mono", $"\"{root}/priraLio.Data/example/bin/MigrateExample.exe\" \"{legacy}\" \"{current}\"")
        { RedirectStandardOutput = true, UseShellExecute = false });
        string output = process.StandardOutput.ReadToEnd();
        process.WaitForExit();
        Assert.Equal(0, process.ExitCode);
        return output;
    }

    private static void Execute(string file, string sql, params (string Name, object Value)[] parameters)
    {
        using var connection = new SqliteConnection("Data Source=" + file + ";Pooling=false");
        connection.Open();
        var command = new SqliteCommand(sql, connection);
        foreach (var (name, value) in parameters) command.Parameters.AddWithValue(name, value);
        command.ExecuteNonQuery();
    }

    private static object Scalar(string file, string sql)
    {
        using var connection = new SqliteConnection("Data Source=" + file + ";Pooling=false");
        connection.Open();
        return new SqliteCommand(sql, connection).ExecuteScalar();
    }
}
