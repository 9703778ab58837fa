-- Schema of the shell: company, employees, groups, lookups, settings and page rules (one database holds every object).
CREATE TABLE rs_tblCompany (
    CompanyId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CompanyName nvarchar(100) NOT NULL,
    ConnectionString nvarchar(100) NULL,
    Module nvarchar(50) NULL,
    LandingPageURL nvarchar(255) NULL,
    SiteMapProvider nvarchar(100) NULL,
    CompanyEmail nvarchar(50) NULL,
    CompanyPhone nvarchar(15) NULL,
    PhotoPath nvarchar(255) NULL,
    AttachmentPath nvarchar(255) NULL,
    Street nvarchar(100) NULL,
    City nvarchar(50) NULL,
    State nvarchar(50) NULL,
    Country nvarchar(50) NULL,
    Zip nvarchar(10) NULL
)
GO
CREATE TABLE rs_tblGroup (
    GroupId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    GroupName nvarchar(50) NOT NULL,
    RSRoleName nvarchar(50) NULL,
    CompanyId int NOT NULL
)
GO
CREATE TABLE rs_tblEmployee (
    EmployeeID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CompanyID int NOT NULL,
    PIN nvarchar(15) NULL,
    UserName nvarchar(50) NULL,
    Password nvarchar(25) NULL,
    mpUserId int NULL,
    EnableLogin bit NOT NULL DEFAULT 0,
    IsActive bit NOT NULL DEFAULT 1,
    CanRead bit NOT NULL DEFAULT 0,
    CanWrite bit NOT NULL DEFAULT 0,
    CanDelete bit NOT NULL DEFAULT 0,
    IsGroupLead bit NOT NULL DEFAULT 0,
    isLicensed bit NOT NULL DEFAULT 0,
    IsLicEmployee bit NOT NULL DEFAULT 0,
    GroupId int NULL,
    ReportsTo int NOT NULL DEFAULT 0,
    FirstName nvarchar(30) NULL,
    MiddleName nvarchar(30) NULL,
    LastName nvarchar(30) NULL,
    Title nvarchar(30) NULL,
    TitleOfCourtesy nvarchar(25) NULL,
    Email nvarchar(50) NULL,
    HomePhone nvarchar(15) NULL,
    CellPhone nvarchar(15) NULL,
    Street nvarchar(100) NULL,
    City nvarchar(50) NULL,
    State nvarchar(50) NULL,
    Country nvarchar(50) NULL,
    PostalCode nvarchar(10) NULL,
    HireDate datetime NULL,
    BirthDate datetime NULL,
    QuitDate datetime NULL,
    Note nvarchar(max) NULL,
    Photo nvarchar(255) NULL,
    PhotoName nvarchar(50) NULL,
    PhotoPath nvarchar(255) NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblType (
    TypeId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    TypeName nvarchar(50) NOT NULL,
    IsSelected bit NOT NULL DEFAULT 0,
    Category nvarchar(25) NOT NULL,
    CompanyID int NULL
)
GO
CREATE TABLE rs_tblStatus (
    StatusID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    StatusName nvarchar(50) NOT NULL,
    IsSelected bit NOT NULL DEFAULT 0,
    Category nvarchar(25) NOT NULL,
    CompanyID int NULL
)
GO
CREATE TABLE rs_tblAppSetting (
    AppSettingId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    [Key] nvarchar(50) NOT NULL,
    [Value] nvarchar(max) NULL,
    Width int NOT NULL DEFAULT 0,
    CompanyID int NULL,
    Active bit NOT NULL DEFAULT 1
)
GO
CREATE TABLE rs_tblPageAttributeRule (
    PageAttributeRuleId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CommandName nvarchar(25) NOT NULL,
    PanelId nvarchar(50) NULL,
    LabelId nvarchar(50) NULL,
    LabelDisplayText nvarchar(100) NULL,
    Container nvarchar(255) NULL,
    CompanyId int NOT NULL,
    IsActive bit NOT NULL DEFAULT 1
)
GO
CREATE TABLE rs_tblPageGridViewColumnRule (
    PageGridViewColumnRuleId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Container nvarchar(255) NULL,
    CommandName nvarchar(25) NOT NULL,
    GridViewId nvarchar(50) NULL,
    ColumnIndex int NOT NULL,
    ColumnHeaderText nvarchar(100) NULL,
    CompanyId int NOT NULL,
    IsActive bit NOT NULL DEFAULT 1
)
GO
