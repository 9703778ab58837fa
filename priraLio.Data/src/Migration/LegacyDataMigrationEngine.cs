/*
 * Copies pages, modules with their settings, and site settings from one SQLite database into
 * another. Legacy rows are read into DataTables, and each row is then written into the current
 * database. Every read opens its own short-lived connection, while each public migration step
 * opens one connection to the current database for its writes. Pages must be migrated first with
 * the overload that takes a dictionary, because MigrateModules places each module on the new page
 * recorded for its legacy PageID and skips modules with no entry. Each step appends timestamped
 * lines to a shared log, and per-row failures are logged and counted as misses while failures
 * outside a row are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Mono.Data.Sqlite;

namespace priraLio.Data.Migration
{
    /// <summary>
    /// Database migration engine for transferring data from a legacy SQLite database
    /// to the current SQLite database
    /// </summary>
    public class LegacyDataMigrationEngine
    {
        /// <summary>
        /// Mono.Data.Sqlite connection string built from the legacy path; the Extract methods use
        /// it only to run SELECT queries against the legacy database.
        /// </summary>
        private readonly string legacyConnectionString;
        /// <summary>
        /// Connection string for the database that receives the data; it is opened for the write
        /// loops and for reading the current module definitions.
        /// </summary>
        private readonly string currentConnectionString;
        /// <summary>
        /// Collects entries from every call made on this instance and is never cleared, so running
        /// a step twice leaves both runs in the log.
        /// </summary>
        private List<string> migrationLog;

        /// <summary>
        /// Initializes a new instance of the LegacyDataMigrationEngine
        /// </summary>
        /// <param name="legacyDbPath">Path to the legacy database file</param>
        /// <param name="currentDbPath">Path to the current database file</param>
        public LegacyDataMigrationEngine(string legacyDbPath, string currentDbPath)
        {
            // The path is appended as it stands, with no quoting, directly after "URI=file:".
            this.legacyConnectionString = "version=3,URI=file:" + legacyDbPath;
            this.currentConnectionString = "version=3,URI=file:" + currentDbPath;
            this.migrationLog = new List<string>();
        }

        /// <summary>
        /// Gets the migration log containing all execution details
        /// </summary>
        public List<string> MigrationLog
        {
            // Returns the live list rather than a copy, so entries added by later calls also
            // appear in a list obtained earlier.
            get { return this.migrationLog; }
        }

        /// <summary>
        /// Logs a migration message with timestamp
        /// </summary>
        /// <param name="message">Log message to record</param>
        private void LogMessage(string message)
        {
            // Each entry is the UTC time to the second in square brackets, a space, then the
            // message.
            string logEntry = $"[{DateTime.UtcNow:yyyy-MM-dd HH:mm:ss}] {message}";
            this.migrationLog.Add(logEntry);
        }

        /// <summary>
        /// Safely retrieves a value from a DataRow with type conversion
        /// </summary>
        private T GetValue<T>(DataRow row, string columnName, T defaultValue)
        {
            // A column holding DB null returns the default at once. A column name missing from the
            // table makes IsNull throw, and because this check sits outside the try, that
            // exception reaches the caller.
            if (row.IsNull(columnName))
                return defaultValue;

            try
            {
                object value = row[columnName];
                if (value == null || value is System.DBNull)
                    return defaultValue;

                // Guids are parsed from their text form because Convert.ChangeType cannot build a
                // Guid from a string; a malformed string throws here and falls through to the
                // catch, which returns the default.
                if (typeof(T) == typeof(Guid) && value is string)
                    return (T)(object)new Guid((string)value);

                // Other targets go through Convert.ChangeType, which for example turns an Int64
                // column value of 5 into int 5; a value outside int's range throws
                // OverflowException and yields the default.
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch
            {
                // Any failed conversion is swallowed, so callers cannot tell a bad value from a
                // missing one: a PageOrder of "abc" reads as 0 exactly as a null would.
                return defaultValue;
            }
        }

        /// <summary>
        /// Migrates pages from legacy database to current database with parent-child ordering
        /// </summary>
        /// <param name="targetSiteId">Target site ID in new database</param>
        /// <returns>Number of pages successfully migrated</returns>
        public int MigratePages(int targetSiteId)
        {
            // Throwaway map for callers that do not need the legacy-to-new page IDs; the result of
            // this overload gives MigrateModules nothing to place modules on.
            var legacyPageMap = new Dictionary<int, int>();
            return this.MigratePages(targetSiteId, legacyPageMap);
        }

        /// <summary>
        /// Migrates pages while preserving legacy to new page ID mapping for module migration
        /// </summary>
        /// <param name="targetSiteId">Target site ID in new database</param>
        /// <param name="legacyPageMap">Output dictionary mapping legacy page IDs to new page IDs</param>
        /// <returns>Number of pages successfully migrated</returns>
        public int MigratePages(int targetSiteId, Dictionary<int, int> legacyPageMap)
        {
            int migratedCount = 0;

            // A null map is replaced by a local one so the walk can still record IDs, but the
            // caller receives nothing back through it.
            if (legacyPageMap == null)
            {
                legacyPageMap = new Dictionary<int, int>();
            }

            try
            {
                this.LogMessage("Starting page migration...");

                // All legacy pages are loaded into memory once, and every level of the walk below
                // filters this same table instead of querying again.
                DataTable legacyPages = this.ExtractLegacyPages();
                this.LogMessage($"Found {legacyPages.Rows.Count} pages in legacy database");

                // This single connection to the current database is passed to every InsertPage and
                // MigrateDescendantPages call in this run rather than reopened.
                using (SqliteConnection currentConnection = new SqliteConnection(currentConnectionString))
                {
                    currentConnection.Open();

                    // First pass: Root pages (no parent)
                    var rootPages = legacyPages.Rows.Cast<DataRow>()
                        .Where(r => this.GetValue<int>(r, "ParentID", 0) <= 0)
                        .OrderBy(r => this.GetValue<int>(r, "PageOrder", 0))
                        .ToList();

                    // A parent is inserted before its children, so newPageId exists when the
                    // children are created beneath it. Pages whose ParentID matches a root's
                    // PageID are handled in this nested loop, deeper ones by MigrateDescendantPages.
                    foreach (DataRow page in rootPages)
                    {
                        // Roots are inserted with no parent, which InsertPage turns into -1 for
                        // the page create call. A returned ID above zero counts as success.
                        int newPageId = this.InsertPage(currentConnection, page, targetSiteId, null);
                        if (newPageId > 0)
                        {
                            // The new ID is recorded under the legacy PageID; a repeated legacy
                            // PageID overwrites the earlier entry, so the map keeps the last
                            // insert.
                            legacyPageMap[this.GetValue<int>(page, "PageID", 0)] = newPageId;
                            migratedCount++;
                        }

                        // Second pass: Child pages
                        int legacyParentId = this.GetValue<int>(page, "PageID", 0);
                        // Direct children of this root are those whose ParentID equals the root's
                        // legacy PageID. They are inserted in PageOrder beneath the newPageId
                        // returned by the root's insert.
                        var childPages = legacyPages.Rows.Cast<DataRow>()
                            .Where(r => this.GetValue<int>(r, "ParentID", 0) == legacyParentId)
                            .OrderBy(r => this.GetValue<int>(r, "PageOrder", 0))
                            .ToList();

                        foreach (DataRow childPage in childPages)
                        {
                            int newChildPageId = this.InsertPage(currentConnection, childPage, targetSiteId, newPageId);
                            if (newChildPageId > 0)
                            {
                                legacyPageMap[this.GetValue<int>(childPage, "PageID", 0)] = newChildPageId;
                                migratedCount++;
                                // Grandchildren and deeper pages are reached only through a child
                                // that was inserted, so a failed child insert leaves its whole
                                // subtree out of both the count and the map. Example: root A(1),
                                // child B(2, parent 1) and grandchild C(3, parent 2) give A and B
                                // here, then C inside the recursion, for a count of 3.
                                migratedCount += this.MigrateDescendantPages(currentConnection, legacyPages, this.GetValue<int>(childPage, "PageID", 0), newChildPageId, targetSiteId, legacyPageMap);
                            }
                        }
                    }
                }

                this.LogMessage($"Successfully migrated {migratedCount} pages");
                return migratedCount;
            }
            catch (Exception ex)
            {
                this.LogMessage($"ERROR during page migration: {ex.Message}");
                // Rethrowing after logging lets a failure to read the legacy pages or open the
                // current database stop the caller. Per-page failures never reach this catch,
                // since InsertPage catches its own.
                throw;
            }
        }

        /// <summary>
        /// Migrates the descendants of a legacy page beneath its new page, depth first
        /// </summary>
        private int MigrateDescendantPages(SqliteConnection connection, DataTable legacyPages, int legacyParentId, int newParentId, int targetSiteId, Dictionary<int, int> legacyPageMap)
        {
            // Each level scans the whole legacy table for rows whose ParentID equals the given
            // legacy ID. Pages are reached only by walking down from a root, so a page whose
            // ParentID chain never reaches one is not inserted.
            int count = 0;
            var children = legacyPages.Rows.Cast<DataRow>()
                .Where(r => this.GetValue<int>(r, "ParentID", 0) == legacyParentId)
                .OrderBy(r => this.GetValue<int>(r, "PageOrder", 0))
                .ToList();

            foreach (DataRow child in children)
            {
                int newChildId = this.InsertPage(connection, child, targetSiteId, newParentId);
                // Only successful inserts are mapped and descended into.
                if (newChildId > 0)
                {
                    legacyPageMap[this.GetValue<int>(child, "PageID", 0)] = newChildId;
                    count++;
                    // The returned count covers this child plus all of its migrated descendants,
                    // and the caller adds it to its own total.
                    count += this.MigrateDescendantPages(connection, legacyPages, this.GetValue<int>(child, "PageID", 0), newChildId, targetSiteId, legacyPageMap);
                }
            }

            return count;
        }

        /// <summary>
        /// Inserts a single page into the current database
        /// </summary>
        private int InsertPage(SqliteConnection connection, DataRow legacyPage, int targetSiteId, int? parentPageId)
        {
            try
            {
                // Missing or unconvertible columns fall back to the defaults given here. The title
                // defaults to the page name already read, so a page with only a name gets that
                // name as its title.
                string pageName = this.GetValue<string>(legacyPage, "PageName", "Unnamed");
                string pageTitle = this.GetValue<string>(legacyPage, "PageTitle", pageName);
                string authorizedRoles = this.GetValue<string>(legacyPage, "AuthorizedRoles", "All Users");
                string skin = this.GetValue<string>(legacyPage, "Skin", string.Empty);
                string url = this.GetValue<string>(legacyPage, "Url", string.Empty);
                string metaDescription = this.GetValue<string>(legacyPage, "MetaDescription", string.Empty);
                string metaKeywords = this.GetValue<string>(legacyPage, "MetaKeywords", string.Empty);
                int pageOrder = this.GetValue<int>(legacyPage, "PageOrder", 0);
                // Legacy flags are integers, and only the value 1 counts as true: 0, 2, or a null
                // with default 0 all give false. ShowInNav, ShowHomeCrumb, IncludeInSearch and
                // IsClickable default to 1, so a null reads as true.
                bool useUrl = this.GetValue<int>(legacyPage, "UseUrl", 0) == 1;
                bool openInNewWindow = this.GetValue<int>(legacyPage, "OpenInNewWindow", 0) == 1;
                bool showInNav = this.GetValue<int>(legacyPage, "ShowInNav", 1) == 1;
                bool showHomeCrumb = this.GetValue<int>(legacyPage, "ShowHomeCrumb", 1) == 1;
                bool includeInSearch = this.GetValue<int>(legacyPage, "IncludeInSearch", 1) == 1;
                bool isClickable = this.GetValue<int>(legacyPage, "IsClickable", 1) == 1;
                bool requireSSL = this.GetValue<int>(legacyPage, "RequireSSL", 0) == 1;
                bool isPending = this.GetValue<int>(legacyPage, "IsPending", 0) == 1;
                bool hideFromUnauthenticated = this.GetValue<int>(legacyPage, "HideFromUnauthenticated", 0) == 1;
                // The Guid.NewGuid defaults are evaluated on every call, even when the column has
                // a value, so a missing or malformed legacy guid yields a fresh random one per
                // page.
                Guid pageGuid = this.GetValue<Guid>(legacyPage, "PageGuid", Guid.NewGuid());
                Guid siteGuid = this.GetValue<Guid>(legacyPage, "SiteGuid", Guid.NewGuid());
                // A missing LastModifiedDate falls back to the time of migration.
                DateTime lastModifiedDate = this.GetValue<System.DateTime>(legacyPage, "LastModifiedDate", System.DateTime.UtcNow);
                string changeFrequency = this.GetValue<string>(legacyPage, "ChangeFrequency", "Weekly");
                string siteMapPriority = this.GetValue<string>(legacyPage, "SiteMapPriority", "0.5");

                // Legacy values fill their matching positions in this positional call; the literal
                // empty strings, fixed flags and Guid.Empty arguments carry no legacy data. The
                // returned ID is what the rest of the migration keys on.
                int newPageId = DBPageSettings.Create(
                    targetSiteId,
                    parentPageId.GetValueOrDefault(-1),
                    pageName,
                    pageTitle,
                    skin,
                    pageOrder,
                    authorizedRoles ?? string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    requireSSL,
                    true,
                    false,
                    false,
                    metaKeywords,
                    metaDescription,
                    string.Empty,
                    string.Empty,
                    useUrl,
                    url,
                    openInNewWindow,
                    false,
                    false,
                    showInNav,
                    string.Empty,
                    changeFrequency,
                    siteMapPriority,
                    pageGuid,
                    Guid.Empty,
                    hideFromUnauthenticated,
                    siteGuid,
                    string.Empty,
                    DateTime.UtcNow,
                    true,
                    isClickable,
                    showHomeCrumb,
                    isPending,
                    string.Empty,
                    includeInSearch,
                    false,
                    true,
                    false,
                    Guid.Empty,
                    string.Empty,
                    string.Empty,
                    0,
                    Guid.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    string.Empty,
                    true,
                    DateTime.UtcNow);

                // Update the guids and UTC timestamps directly
                if (newPageId > 0)
                {
                    // The follow-up UPDATE runs on the shared connection and writes the legacy
                    // guids and legacy modification time over what the create call stored, so the
                    // new row keeps the legacy identity. It is skipped when no positive ID came
                    // back.
                    using (SqliteCommand updateCmd = connection.CreateCommand())
                    {
                        updateCmd.CommandText = @"
UPDATE mp_Pages
SET PageGuid = :PageGuid,
    SiteGuid = :SiteGuid,
    LastModifiedUTC = :LastModifiedUTC,
    PCreatedUtc = :PCreatedUtc,
    PLastModUtc = :PLastModUtc
WHERE PageID = :PageID;";
                        updateCmd.Parameters.AddWithValue(":PageGuid", pageGuid.ToString());
                        updateCmd.Parameters.AddWithValue(":SiteGuid", siteGuid.ToString());
                        // The same DateTime is bound to three parameters, so LastModifiedUTC,
                        // PCreatedUtc and PLastModUtc end up equal and the page's creation time
                        // becomes the legacy modification time.
                        updateCmd.Parameters.AddWithValue(":LastModifiedUTC", lastModifiedDate);
                        updateCmd.Parameters.AddWithValue(":PCreatedUtc", lastModifiedDate);
                        updateCmd.Parameters.AddWithValue(":PLastModUtc", lastModifiedDate);
                        updateCmd.Parameters.AddWithValue(":PageID", newPageId);
                        updateCmd.ExecuteNonQuery();
                    }
                }

                // This line is written for any returned ID, including zero or negative ones that
                // the callers treat as failure.
                this.LogMessage($"Migrated page: {pageName} (Legacy ID: {this.GetValue<int>(legacyPage, "PageID", 0)} -> New ID: {newPageId})");
                return newPageId;
            }
            catch (Exception ex)
            {
                // Any exception for this page, whether from reading, creating or updating, is
                // logged and reported as 0. The callers read that as a failed insert, and the run
                // moves on to the next sibling.
                this.LogMessage($"ERROR inserting page: {ex.Message}");
                return 0;
            }
        }

        /// <summary>
        /// Migrates modules from legacy database to current database with module definition mapping
        /// </summary>
        /// <param name="targetSiteId">Target site ID in new database</param>
        /// <param name="legacyPageIdToNewPageId">Dictionary mapping legacy page IDs to new page IDs</param>
        /// <returns>Number of modules successfully migrated</returns>
        public int MigrateModules(int targetSiteId, Dictionary<int, int> legacyPageIdToNewPageId)
        {
            int migratedCount = 0;

            try
            {
                this.LogMessage("Starting module migration...");

                // Build mapping of legacy module definitions to current module definitions by Feature Guid
                Dictionary<int, int> legacyModuleDefIdToNewModuleDefId = this.BuildModuleDefinitionMap();
                // An empty definition map, for instance after BuildModuleDefinitionMap caught an
                // error, means every module below is skipped with a warning.
                this.LogMessage($"Built module definition map for {legacyModuleDefIdToNewModuleDefId.Count} feature types");

                // Legacy modules arrive ordered by PageID, then ModuleOrder, and are inserted in
                // that order.
                DataTable legacyModules = this.ExtractLegacyModules();
                this.LogMessage($"Found {legacyModules.Rows.Count} modules in legacy database");

                using (SqliteConnection currentConnection = new SqliteConnection(currentConnectionString))
                {
                    currentConnection.Open();

                    foreach (DataRow legacyModule in legacyModules.Rows)
                    {
                        // A null page map makes the first ContainsKey below throw, which the outer
                        // catch logs and rethrows. An empty map skips every module.
                        int legacyPageId = this.GetValue<int>(legacyModule, "PageID", 0);
                        int legacyModuleDefId = this.GetValue<int>(legacyModule, "ModuleDefID", 0);

                        // Skip if parent page wasn't migrated
                        if (!legacyPageIdToNewPageId.ContainsKey(legacyPageId))
                        {
                            this.LogMessage($"WARNING: Skipping module {this.GetValue<int>(legacyModule, "ModuleID", 0)} - parent page not migrated");
                            continue;
                        }

                        // Skip if module definition wasn't mapped
                        if (!legacyModuleDefIdToNewModuleDefId.ContainsKey(legacyModuleDefId))
                        {
                            this.LogMessage($"WARNING: Skipping module {this.GetValue<int>(legacyModule, "ModuleID", 0)} - module definition not found");
                            continue;
                        }

                        // Both lookups are guarded by the checks above, so these indexers cannot
                        // throw.
                        int newPageId = legacyPageIdToNewPageId[legacyPageId];
                        int newModuleDefId = legacyModuleDefIdToNewModuleDefId[legacyModuleDefId];

                        // InsertModule catches its own errors and returns 0, so one bad module
                        // only lowers the count.
                        int newModuleId = this.InsertModule(currentConnection, legacyModule, targetSiteId, newPageId, newModuleDefId);
                        if (newModuleId > 0)
                        {
                            // Settings are copied only for inserted modules, read by the legacy
                            // ModuleID and written under the new ID. A settings failure does not
                            // undo the module or its count.
                            migratedCount++;

                            // Migrate module settings
                            this.MigrateModuleSettings(currentConnection, this.GetValue<int>(legacyModule, "ModuleID", 0), newModuleId);
                        }
                    }
                }

                this.LogMessage($"Successfully migrated {migratedCount} modules");
                return migratedCount;
            }
            catch (Exception ex)
            {
                this.LogMessage($"ERROR during module migration: {ex.Message}");
                // Failures outside a single module, such as reading the legacy modules or opening
                // the current database, are logged and rethrown.
                throw;
            }
        }

        /// <summary>
        /// Builds mapping of legacy to current module definitions by Feature Guid
        /// </summary>
        private Dictionary<int, int> BuildModuleDefinitionMap()
        {
            // Definitions are matched only through the FeatureGuid both databases carry, never by
            // ID or name.
            Dictionary<int, int> map = new Dictionary<int, int>();

            try
            {
                DataTable legacyModuleDefs = this.ExtractLegacyModuleDefinitions();
                DataTable currentModuleDefs = this.ExtractCurrentModuleDefinitions();

                // Build lookup of current module defs by FeatureGuid
                Dictionary<Guid, int> currentByFeatureGuid = new Dictionary<Guid, int>();
                foreach (DataRow row in currentModuleDefs.Rows)
                {
                    Guid featureGuid = this.GetValue<Guid>(row, "FeatureGuid", Guid.Empty);
                    int moduleDefId = this.GetValue<int>(row, "ModuleDefID", 0);

                    // An empty or unreadable guid is skipped, and when several current definitions
                    // share a guid the first row read wins.
                    if (featureGuid != Guid.Empty && !currentByFeatureGuid.ContainsKey(featureGuid))
                    {
                        currentByFeatureGuid[featureGuid] = moduleDefId;
                    }
                }

                // Map legacy module defs to current module defs
                foreach (DataRow legacyRow in legacyModuleDefs.Rows)
                {
                    int legacyModuleDefId = this.GetValue<int>(legacyRow, "ModuleDefID", 0);
                    Guid featureGuid = this.GetValue<Guid>(legacyRow, "FeatureGuid", Guid.Empty);

                    // Example: legacy definition 7 with guid G and current definition 12 with guid
                    // G give map[7] = 12. A legacy definition whose guid is absent from the
                    // current database gets no entry, and its modules are skipped later.
                    if (featureGuid != Guid.Empty && currentByFeatureGuid.ContainsKey(featureGuid))
                    {
                        map[legacyModuleDefId] = currentByFeatureGuid[featureGuid];
                    }
                }

                this.LogMessage($"Module definition map: {map.Count} legacy definitions mapped to current system");
            }
            catch (Exception ex)
            {
                // Errors here are logged but not rethrown, so the caller gets whatever was mapped
                // before the failure, possibly nothing.
                this.LogMessage($"ERROR building module definition map: {ex.Message}");
            }

            return map;
        }

        /// <summary>
        /// Inserts a single module into the current database
        /// </summary>
        private int InsertModule(SqliteConnection connection, DataRow legacyModule, int targetSiteId, int newPageId, int newModuleDefId)
        {
            try
            {
                string moduleTitle = this.GetValue<string>(legacyModule, "ModuleTitle", "Module");
                string viewRoles = this.GetValue<string>(legacyModule, "ViewRoles", "All Users");
                string editRoles = this.GetValue<string>(legacyModule, "AuthorizedEditRoles", "Admins");
                string draftEditRoles = this.GetValue<string>(legacyModule, "DraftEditRoles", string.Empty);
                string draftApprovalRoles = this.GetValue<string>(legacyModule, "DraftApprovalRoles", string.Empty);
                string paneName = this.GetValue<string>(legacyModule, "PaneName", "contentpane");
                string icon = this.GetValue<string>(legacyModule, "Icon", string.Empty);
                string headElement = this.GetValue<string>(legacyModule, "HeadElement", string.Empty);
                int cacheTime = this.GetValue<int>(legacyModule, "CacheTime", 0);
                bool showTitle = this.GetValue<int>(legacyModule, "ShowTitle", 1) == 1;
                int moduleOrder = this.GetValue<int>(legacyModule, "ModuleOrder", 0);
                bool availableForMyPage = this.GetValue<int>(legacyModule, "AvailableForMyPage", 0) == 1;
                bool allowMultipleInstances = this.GetValue<int>(legacyModule, "AllowMultipleInstancesOnMyPage", 0) == 1;
                bool hideFromAuth = this.GetValue<int>(legacyModule, "HideFromAuth", 0) == 1;
                bool hideFromUnAuth = this.GetValue<int>(legacyModule, "HideFromUnAuth", 0) == 1;
                // publishMode is fixed at 0 for every migrated module rather than read from the
                // legacy row.
                int publishMode = 0;
                // The module guid comes from the legacy column named Guid. As with pages, a
                // missing or malformed value here, in FeatureGuid or in SiteGuid produces a new
                // random guid.
                Guid moduleGuid = this.GetValue<Guid>(legacyModule, "Guid", Guid.NewGuid());
                Guid featureGuid = this.GetValue<Guid>(legacyModule, "FeatureGuid", Guid.NewGuid());
                Guid siteGuid = this.GetValue<Guid>(legacyModule, "SiteGuid", Guid.NewGuid());
                DateTime createdDate = this.GetValue<DateTime>(legacyModule, "CreatedDate", DateTime.UtcNow);

                // Arguments are positional. The page, site and module definition IDs come from the
                // caller, the legacy values fill their matching slots, and the literal 1 carries
                // no legacy data. The returned ID decides success in MigrateModules.
                int newModuleId = DBModule.AddModule(
                    newPageId,
                    targetSiteId,
                    siteGuid,
                    newModuleDefId,
                    moduleOrder,
                    paneName,
                    moduleTitle,
                    viewRoles,
                    editRoles,
                    draftEditRoles,
                    draftApprovalRoles,
                    cacheTime,
                    showTitle,
                    availableForMyPage,
                    allowMultipleInstances,
                    icon,
                    1,
                    createdDate,
                    moduleGuid,
                    featureGuid,
                    hideFromAuth,
                    hideFromUnAuth,
                    headElement,
                    publishMode);

                this.LogMessage($"Migrated module: {moduleTitle} (Legacy ID: {this.GetValue<int>(legacyModule, "ModuleID", 0)} -> New ID: {newModuleId})");
                return newModuleId;
            }
            catch (Exception ex)
            {
                this.LogMessage($"ERROR inserting module: {ex.Message}");
                // Returning 0 on any exception makes MigrateModules skip this module's settings
                // and leave it out of the count.
                return 0;
            }
        }

        /// <summary>
        /// Migrates module settings for a specific module
        /// </summary>
        private void MigrateModuleSettings(SqliteConnection connection, int legacyModuleId, int newModuleId)
        {
            try
            {
                // Settings are read from the legacy database by the legacy module ID, and each
                // call opens its own legacy connection; the writes use the shared connection to
                // the current database.
                DataTable legacySettings = this.ExtractModuleSettings(legacyModuleId);

                foreach (DataRow setting in legacySettings.Rows)
                {
                    string settingName = this.GetValue<string>(setting, "SettingName", string.Empty);
                    string settingValue = this.GetValue<string>(setting, "SettingValue", string.Empty);

                    // Rows without a name are skipped but still counted in the log line below,
                    // which reports rows read rather than rows written.
                    if (string.IsNullOrEmpty(settingName))
                        continue;

                    using (SqliteCommand insertCmd = connection.CreateCommand())
                    {
                        // OR IGNORE makes SQLite drop a row that would violate a constraint
                        // instead of failing, leaving whatever the current database already holds.
                        insertCmd.CommandText = @"
INSERT OR IGNORE INTO mp_ModuleSettings (
    ModuleID, SettingName, SettingValue
)
VALUES (
    :ModuleID, :SettingName, :SettingValue
)";
                        insertCmd.Parameters.AddWithValue(":ModuleID", newModuleId);
                        insertCmd.Parameters.AddWithValue(":SettingName", settingName);
                        insertCmd.Parameters.AddWithValue(":SettingValue", settingValue);
                        insertCmd.ExecuteNonQuery();
                    }
                }

                // The count is the number of legacy rows fetched for this module.
                this.LogMessage($"Migrated {legacySettings.Rows.Count} settings for module {legacyModuleId}");
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, and settings inserted before the failure remain
                // in place.
                this.LogMessage($"ERROR migrating module settings: {ex.Message}");
            }
        }

        /// <summary>
        /// Migrates site-level settings
        /// </summary>
        /// <param name="targetSiteId">Target site ID</param>
        /// <returns>Number of settings migrated</returns>
        public int MigrateSiteSettings(int targetSiteId)
        {
            int migratedCount = 0;

            try
            {
                this.LogMessage("Starting site settings migration...");

                // Only settings of the single legacy site chosen by the LIMIT 1 subquery are read,
                // and all are written under targetSiteId whatever their legacy SiteID.
                DataTable legacySettings = this.ExtractLegacySiteSettings();
                this.LogMessage($"Found {legacySettings.Rows.Count} site settings in legacy database");

                using (SqliteConnection currentConnection = new SqliteConnection(currentConnectionString))
                {
                    currentConnection.Open();

                    foreach (DataRow setting in legacySettings.Rows)
                    {
                        string settingName = this.GetValue<string>(setting, "SettingName", string.Empty);
                        string settingValue = this.GetValue<string>(setting, "SettingValue", string.Empty);

                        if (string.IsNullOrEmpty(settingName))
                            continue;

                        using (SqliteCommand insertCmd = currentConnection.CreateCommand())
                        {
                            insertCmd.CommandText = @"
INSERT OR IGNORE INTO mp_SiteSettings (
    SiteID, SettingName, SettingValue
)
VALUES (
    :SiteID, :SettingName, :SettingValue
)";
                            insertCmd.Parameters.AddWithValue(":SiteID", targetSiteId);
                            insertCmd.Parameters.AddWithValue(":SettingName", settingName);
                            insertCmd.Parameters.AddWithValue(":SettingValue", settingValue);
                            // The count rises for every insert that did not throw, including rows
                            // OR IGNORE dropped, since those complete without an error; an insert
                            // that throws is passed over silently.
                            try
                            {
                                insertCmd.ExecuteNonQuery();
                                migratedCount++;
                            }
                            catch
                            {
                                // Ignore failed setting inserts
                            }
                        }
                    }
                }

                this.LogMessage($"Successfully migrated {migratedCount} site settings");
                return migratedCount;
            }
            catch (Exception ex)
            {
                this.LogMessage($"ERROR during site settings migration: {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// Extracts all pages from legacy database
        /// </summary>
        private DataTable ExtractLegacyPages()
        {
            // The extractors share one shape: open their own connection, run one query, fill a new
            // DataTable through an adapter, and close the connection when the using block ends.
            DataTable result = new DataTable();

            using (SqliteConnection connection = new SqliteConnection(legacyConnectionString))
            {
                connection.Open();

                using (SqliteCommand command = connection.CreateCommand())
                {
                    // The ORDER BY only sets the row order in the table; MigratePages filters by
                    // ParentID and re-sorts by PageOrder itself.
                    command.CommandText = @"
SELECT PageID, ParentID, SiteID, AuthorizedRoles, PageName, PageTitle, 
       Skin, PageOrder, UseUrl, Url, OpenInNewWindow, ShowInNav, 
       ShowHomeCrumb, IncludeInSearch, IsClickable, RequireSSL, 
       IsPending, ChangeFrequency, SiteMapPriority, PageGuid, SiteGuid,
       CreatedByUserID, CreatedDate, LastModifiedByUserID, LastModifiedDate,
       MetaDescription, MetaKeywords, HideFromAuthenticated, HideFromUnauthenticated
FROM mp_Pages
ORDER BY ParentID, PageOrder";

                    SqliteDataAdapter adapter = new SqliteDataAdapter(command);
                    adapter.Fill(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Extracts all modules from legacy database
        /// </summary>
        private DataTable ExtractLegacyModules()
        {
            DataTable result = new DataTable();

            using (SqliteConnection connection = new SqliteConnection(legacyConnectionString))
            {
                connection.Open();

                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = @"
SELECT ModuleID, PageID, SiteID, ModuleDefID, ModuleOrder, PaneName, 
       ModuleTitle, ViewRoles, AuthorizedEditRoles, DraftEditRoles,
       DraftApprovalRoles, CacheTime, ShowTitle, AvailableForMyPage, 
       AllowMultipleInstancesOnMyPage, Icon, CreatedByUserID, CreatedDate,
       CountOfUseOnMyPage, Guid, FeatureGuid, HideFromAuth, HideFromUnAuth,
       SiteGuid, HeadElement
FROM mp_Modules
ORDER BY PageID, ModuleOrder";

                    SqliteDataAdapter adapter = new SqliteDataAdapter(command);
                    adapter.Fill(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Extracts module definitions from legacy database
        /// </summary>
        private DataTable ExtractLegacyModuleDefinitions()
        {
            DataTable result = new DataTable();

            using (SqliteConnection connection = new SqliteConnection(legacyConnectionString))
            {
                connection.Open();

                using (SqliteCommand command = connection.CreateCommand())
                {
                    // Definitions are read here from the legacy database;
                    // ExtractCurrentModuleDefinitions runs the same query against the current one,
                    // and BuildModuleDefinitionMap joins the two on FeatureGuid.
                    command.CommandText = "SELECT ModuleDefID, FeatureGuid, FeatureName FROM mp_ModuleDefinitions";

                    SqliteDataAdapter adapter = new SqliteDataAdapter(command);
                    adapter.Fill(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Extracts module definitions from current database
        /// </summary>
        private DataTable ExtractCurrentModuleDefinitions()
        {
            DataTable result = new DataTable();

            using (SqliteConnection connection = new SqliteConnection(currentConnectionString))
            {
                connection.Open();

                using (SqliteCommand command = connection.CreateCommand())
                {
                    // This read supplies the target side of the definition match, so an empty
                    // result leaves the definition map empty and every module skipped.
                    command.CommandText = "SELECT ModuleDefID, FeatureGuid, FeatureName FROM mp_ModuleDefinitions";

                    SqliteDataAdapter adapter = new SqliteDataAdapter(command);
                    adapter.Fill(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Extracts site-level settings from legacy database
        /// </summary>
        private DataTable ExtractLegacySiteSettings()
        {
            DataTable result = new DataTable();

            using (SqliteConnection connection = new SqliteConnection(legacyConnectionString))
            {
                connection.Open();

                using (SqliteCommand command = connection.CreateCommand())
                {
                    // The subquery picks one SiteID from mp_Sites; with no sites the IN list is
                    // empty and no settings are returned.
                    command.CommandText = @"
SELECT SiteID, SettingName, SettingValue
FROM mp_SiteSettings
WHERE SiteID IN (SELECT SiteID FROM mp_Sites LIMIT 1)
ORDER BY SettingName";

                    SqliteDataAdapter adapter = new SqliteDataAdapter(command);
                    adapter.Fill(result);
                }
            }

            return result;
        }

        /// <summary>
        /// Extracts settings for a specific module
        /// </summary>
        private DataTable ExtractModuleSettings(int moduleId)
        {
            DataTable result = new DataTable();

            using (SqliteConnection connection = new SqliteConnection(legacyConnectionString))
            {
                connection.Open();

                using (SqliteCommand command = connection.CreateCommand())
                {
                    command.CommandText = @"
SELECT ModuleID, SettingName, SettingValue, ControlType, ControlSrc, 
       SortOrder, GroupName, RequiredByFeaturesGuid
FROM mp_ModuleSettings
WHERE ModuleID = :ModuleID
ORDER BY SortOrder";
                    // The module ID is bound as a parameter, and the ORDER BY SortOrder sets the
                    // order in which MigrateModuleSettings performs its inserts.
                    command.Parameters.AddWithValue(":ModuleID", moduleId);

                    SqliteDataAdapter adapter = new SqliteDataAdapter(command);
                    adapter.Fill(result);
                }
            }

            return result;
        }
    }
}
