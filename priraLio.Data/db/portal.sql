-- Schema and seed of the portal's SQLite store: the portal users (SiteUser) and their custom properties, sites and pages.
-- The portal's sites, pages, module definitions, modules and their settings (written by DBPageSettings, DBModule and the
-- legacy data migration). GUID columns read back as System.Guid through Mono.Data.Sqlite.
CREATE TABLE IF NOT EXISTS mp_Sites (SiteID INTEGER PRIMARY KEY AUTOINCREMENT, SiteGuid GUID, SiteName TEXT NOT NULL DEFAULT '');
INSERT OR IGNORE INTO mp_Sites (SiteID, SiteName) VALUES (1, 'priraLio Portal');
CREATE TABLE IF NOT EXISTS mp_SiteSettings (SiteID INTEGER NOT NULL, SettingName TEXT NOT NULL, SettingValue TEXT,
    UNIQUE (SiteID, SettingName));
CREATE TABLE IF NOT EXISTS mp_Pages (
    PageID INTEGER PRIMARY KEY AUTOINCREMENT, SiteID INTEGER NOT NULL, ParentID INTEGER NOT NULL DEFAULT -1,
    PageName TEXT, PageTitle TEXT, Skin TEXT, PageOrder INTEGER, AuthorizedRoles TEXT, EditRoles TEXT, DraftEditRoles TEXT,
    DraftApprovalRoles TEXT, CreateChildPageRoles TEXT, CreateChildDraftRoles TEXT, RequireSSL INTEGER, AllowBrowserCache INTEGER,
    ShowBreadcrumbs INTEGER, ShowChildPageBreadcrumbs INTEGER, PageKeyWords TEXT, PageDescription TEXT, PageEncoding TEXT,
    AdditionalMetaTags TEXT, UseUrl INTEGER, Url TEXT, OpenInNewWindow INTEGER, ShowChildPageMenu INTEGER, HideMainMenu INTEGER,
    IncludeInMenu INTEGER, MenuImage TEXT, ChangeFrequency TEXT, SiteMapPriority TEXT, PageGuid GUID, ParentGuid GUID,
    HideAfterLogin INTEGER, SiteGuid GUID, CompiledMeta TEXT, CompiledMetaUtc DATETIME, IncludeInSiteMap INTEGER, IsClickable INTEGER,
    ShowHomeCrumb INTEGER, IsPending INTEGER, CanonicalOverride TEXT, IncludeInSearchMap INTEGER, EnableComments INTEGER,
    IncludeInChildSiteMap INTEGER, ExpandOnSiteMap INTEGER, PubTeamId GUID, BodyCssClass TEXT, MenuCssClass TEXT, PublishMode INTEGER,
    CreatedBy GUID, CreatedFromIp TEXT, MenuDescription TEXT, LinkRel TEXT, PageHeading TEXT, ShowPageHeading INTEGER,
    PubDateUtc DATETIME, LastModifiedUTC DATETIME, PCreatedUtc DATETIME, PLastModUtc DATETIME);
CREATE TABLE IF NOT EXISTS mp_ModuleDefinitions (ModuleDefID INTEGER PRIMARY KEY AUTOINCREMENT, FeatureGuid GUID, FeatureName TEXT);
CREATE TABLE IF NOT EXISTS mp_Modules (
    ModuleID INTEGER PRIMARY KEY AUTOINCREMENT, PageID INTEGER NOT NULL, SiteID INTEGER NOT NULL, SiteGuid GUID,
    ModuleDefID INTEGER NOT NULL, ModuleOrder INTEGER, PaneName TEXT, ModuleTitle TEXT, ViewRoles TEXT, AuthorizedEditRoles TEXT,
    DraftEditRoles TEXT, DraftApprovalRoles TEXT, CacheTime INTEGER, ShowTitle INTEGER, AvailableForMyPage INTEGER,
    AllowMultipleInstancesOnMyPage INTEGER, Icon TEXT, CreatedByUserID INTEGER, CreatedDate DATETIME, CountOfUseOnMyPage INTEGER,
    Guid GUID, FeatureGuid GUID, HideFromAuth INTEGER, HideFromUnAuth INTEGER, HeadElement TEXT, PublishMode INTEGER);
CREATE TABLE IF NOT EXISTS mp_ModuleSettings (
    ModuleID INTEGER NOT NULL, SettingName TEXT NOT NULL, SettingValue TEXT, ControlType TEXT, ControlSrc TEXT, SortOrder INTEGER,
    GroupName TEXT, RequiredByFeaturesGuid GUID, UNIQUE (ModuleID, SettingName));
CREATE TABLE IF NOT EXISTS mp_Users (
    UserID INTEGER PRIMARY KEY AUTOINCREMENT,
    LoginName TEXT NOT NULL UNIQUE COLLATE NOCASE,
    Password TEXT NOT NULL,
    Email TEXT NOT NULL DEFAULT '',
    FirstName TEXT NOT NULL DEFAULT '',
    LastName TEXT NOT NULL DEFAULT '',
    MobilePin TEXT NOT NULL DEFAULT '',
    SSOToken TEXT NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS mp_UserProperties (
    UserID INTEGER NOT NULL,
    PropertyName TEXT NOT NULL,
    PropertyValue TEXT,
    PRIMARY KEY (UserID, PropertyName)
);
-- The seed administrator; MobilePin matches the PIN of the seed employee in priraLio.Web.RS/db, SSOToken the seed user
-- of the com.Bliss stand-in's store.
INSERT OR IGNORE INTO mp_Users (UserID, LoginName, Password, Email, FirstName, LastName, MobilePin, SSOToken)
VALUES (1, 'admin', 'admin', 'admin@example.com', 'Ann', 'Admin', '1001', 'sso-admin-0001');
