// Example: runs the legacy data migration from one portal database file into another and prints the counts and the log.
using System;
using System.Collections.Generic;
using priraLio.Data;
using priraLio.Data.Migration;

class MigrateExample
{
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: mono MigrateExample.exe <legacy.db> <current.db> [target site id, default 1]");
            return 2;
        }
        // DBPageSettings and DBModule write to the portal store, here the current database.
        PortalStore.Path = args[1];
        int siteId = args.Length > 2 ? int.Parse(args[2]) : 1;
        LegacyDataMigrationEngine engine = new LegacyDataMigrationEngine(args[0], args[1]);
        Dictionary<int, int> pageMap = new Dictionary<int, int>();
        int pages = engine.MigratePages(siteId, pageMap);
        int modules = engine.MigrateModules(siteId, pageMap);
        int siteSettings = engine.MigrateSiteSettings(siteId);
        Console.WriteLine("Pages: " + pages + ", modules: " + modules + ", site settings: " + siteSettings);
        foreach (string line in engine.MigrationLog)
            Console.WriteLine(line);
        return 0;
    }
}
