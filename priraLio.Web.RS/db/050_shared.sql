-- Objects shared by several modules: codes, activity codes and history, attachments, newsletters, properties, locations, and the employee save/permission/PIN procedures.
CREATE TABLE rs_tblCode (
    CodeId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CodeName nvarchar(50) NOT NULL,
    IsSelected bit NOT NULL DEFAULT 0,
    Category nvarchar(25) NOT NULL,
    CompanyId int NOT NULL
)
GO
CREATE TABLE rs_tblActivityCode (
    ActivityCodeID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ActivityCode nvarchar(50) NOT NULL,
    CompanyId int NOT NULL
)
GO
-- ActivityCodeID points at rs_tblActivityCode (CRM) or at rs_tblCode with Category ACTIVITY_CAT (PRM).
CREATE TABLE rs_tblActivityHistory (
    ActivityHistoryID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ActivityCodeID int NOT NULL,
    AccountID nvarchar(15) NULL,
    PropertyID int NULL,
    LeaseID int NULL,
    History nvarchar(250) NULL,
    ActivityCost float NULL,
    ActivityDate datetime NULL,
    CompanyID int NOT NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
-- PRM documents carry a PropertyID, CRM attachments an AccountID.
CREATE TABLE rs_tblAttachment (
    AttachmentId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PropertyID int NULL,
    AccountID nvarchar(15) NULL,
    FileName nvarchar(150) NULL,
    Description nvarchar(155) NULL,
    ContentLength int NOT NULL DEFAULT 0,
    ContentType nvarchar(50) NULL,
    FilePath nvarchar(255) NULL,
    CompanyID int NOT NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
-- Readers accept a NULL IsTemplate (IsTemplate=0 OR IsTemplate IS NULL).
CREATE TABLE rs_tblNewsLetter (
    NewsLetterId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CompanyId int NOT NULL,
    Title nvarchar(25) NULL,
    Description nvarchar(max) NULL,
    IsTemplate bit NULL DEFAULT 0,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblProperty (
    PropertyID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    OwnerID int NULL,
    ManagerID int NULL,
    PropertyTypeID int NULL,
    CompanyID int NOT NULL,
    Street nvarchar(250) NULL,
    City nvarchar(50) NULL,
    State nvarchar(50) NULL,
    County nvarchar(50) NULL,
    Country nvarchar(50) NULL,
    Zip nvarchar(10) NULL,
    SubdivisionName nvarchar(250) NULL,
    Description nvarchar(250) NULL,
    SqFt int NULL,
    BedNum float NULL,
    BathNum float NULL,
    YearBuilt int NULL,
    AppraisedValue int NULL,
    AssessedValue int NULL,
    ElementarySchool nvarchar(250) NULL,
    MiddleSchool nvarchar(250) NULL,
    HighSchool nvarchar(250) NULL,
    IsOccupied bit NOT NULL DEFAULT 0,
    PhotoPath nvarchar(150) NULL,
    CurrentTenantID int NULL,
    CurrentLeaseID int NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
-- Active is never sent by the pages (rs_uspSaveLocation receives NULL), so it defaults to 1.
CREATE TABLE rs_tblLocation (
    LocationId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LocationName nvarchar(25) NULL,
    Street nvarchar(25) NULL,
    City nvarchar(25) NULL,
    County nvarchar(15) NULL,
    State nvarchar(15) NULL,
    Zip nvarchar(15) NULL,
    Country nvarchar(50) NULL,
    Note nvarchar(max) NULL,
    Active bit NULL DEFAULT 1,
    CompanyId int NOT NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
-- Inserts (@EmployeeID 0/NULL) or updates an employee's personal data; returns the EmployeeID, or -1 when the employee
-- to update is not one of the company's. Dates arrive as text ('' = none). @isLicensed and @QuitDate, when not sent,
-- leave the stored values alone (an insert stores 0 and NULL).
CREATE PROCEDURE rs_uspSaveEmployee
    @FirstName nvarchar(30),
    @MiddleName nvarchar(30),
    @LastName nvarchar(30),
    @Email nvarchar(50),
    @HomePhone nvarchar(15),
    @CellPhone nvarchar(15),
    @Street nvarchar(100),
    @City nvarchar(50),
    @State nvarchar(50),
    @Country nvarchar(50),
    @PostalCode nvarchar(10),
    @HireDate nvarchar(15),
    @BirthDate nvarchar(15),
    @Note nvarchar(max),
    @Title nvarchar(30),
    @TitleOfCourtesy nvarchar(25),
    @ReportsTo int,
    @EmployeeID int,
    @CompanyId int,
    @CurrentUser nvarchar(25),
    @isLicensed bit = NULL,
    @QuitDate nvarchar(15) = NULL
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @dHire datetime
    DECLARE @dBirth datetime
    DECLARE @dQuit datetime
    DECLARE @NewId int
    IF ISDATE(@HireDate) = 1 SET @dHire = CONVERT(datetime, @HireDate)
    IF ISDATE(@BirthDate) = 1 SET @dBirth = CONVERT(datetime, @BirthDate)
    IF ISDATE(@QuitDate) = 1 SET @dQuit = CONVERT(datetime, @QuitDate)

    IF ISNULL(@EmployeeID, 0) = 0
    BEGIN
        INSERT INTO rs_tblEmployee (CompanyID, FirstName, MiddleName, LastName, Email, HomePhone, CellPhone, Street, City, State, Country,
                                    PostalCode, HireDate, BirthDate, QuitDate, Note, Title, TitleOfCourtesy, ReportsTo, isLicensed,
                                    IsActive, Audit_CreateBy, Audit_CreateDt)
        VALUES (@CompanyId, @FirstName, @MiddleName, @LastName, @Email, @HomePhone, @CellPhone, @Street, @City, @State, @Country,
                @PostalCode, @dHire, @dBirth, @dQuit, @Note, @Title, @TitleOfCourtesy, ISNULL(@ReportsTo, 0), ISNULL(@isLicensed, 0),
                1, @CurrentUser, GETDATE())
        SET @NewId = SCOPE_IDENTITY()
        RETURN @NewId
    END

    IF NOT EXISTS (SELECT EmployeeID FROM rs_tblEmployee WHERE EmployeeID = @EmployeeID AND CompanyID = @CompanyId)
        RETURN -1

    UPDATE rs_tblEmployee
       SET FirstName = @FirstName, MiddleName = @MiddleName, LastName = @LastName, Email = @Email,
           HomePhone = @HomePhone, CellPhone = @CellPhone, Street = @Street, City = @City, State = @State,
           Country = @Country, PostalCode = @PostalCode, HireDate = @dHire, BirthDate = @dBirth, Note = @Note,
           Title = @Title, TitleOfCourtesy = @TitleOfCourtesy, ReportsTo = ISNULL(@ReportsTo, 0),
           isLicensed = ISNULL(@isLicensed, isLicensed),
           Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE EmployeeID = @EmployeeID AND CompanyID = @CompanyId
    IF @QuitDate IS NOT NULL
        UPDATE rs_tblEmployee SET QuitDate = @dQuit WHERE EmployeeID = @EmployeeID AND CompanyID = @CompanyId
    RETURN @EmployeeID
END
GO
-- Saves an employee's PIN and rights; returns -1 when another employee of the company already has the PIN, 0 when the
-- employee is not one of the company's, else the EmployeeID. GroupId changes only when sent; an empty PIN is stored as NULL.
CREATE PROCEDURE rs_uspSaveEmployeePermission
    @PIN nvarchar(15),
    @IsActive bit,
    @EnableLogin bit,
    @CanRead bit,
    @CanWrite bit,
    @CanDelete bit,
    @GroupId int = NULL,
    @IsGroupLead bit,
    @EmployeeID int,
    @CompanyId int,
    @CurrentUser nvarchar(25)
AS
BEGIN
    SET NOCOUNT ON
    SET @PIN = NULLIF(LTRIM(RTRIM(@PIN)), '')
    IF @PIN IS NOT NULL AND EXISTS (SELECT EmployeeID FROM rs_tblEmployee
                                     WHERE PIN = @PIN AND CompanyID = @CompanyId AND EmployeeID <> @EmployeeID)
        RETURN -1
    IF NOT EXISTS (SELECT EmployeeID FROM rs_tblEmployee WHERE EmployeeID = @EmployeeID AND CompanyID = @CompanyId)
        RETURN 0
    UPDATE rs_tblEmployee
       SET PIN = @PIN, IsActive = ISNULL(@IsActive, 0), EnableLogin = ISNULL(@EnableLogin, 0), CanRead = ISNULL(@CanRead, 0),
           CanWrite = ISNULL(@CanWrite, 0), CanDelete = ISNULL(@CanDelete, 0), GroupId = ISNULL(@GroupId, GroupId),
           IsGroupLead = ISNULL(@IsGroupLead, 0), Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE EmployeeID = @EmployeeID AND CompanyID = @CompanyId
    RETURN @EmployeeID
END
GO
-- Returns -1 when another employee of @EmployeeID's company (of any company if the employee is unknown) already has
-- @PIN, else 0.
CREATE PROCEDURE rs_uspCheckPIN
    @PIN nvarchar(15),
    @EmployeeID int
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @CompanyID int
    SET @PIN = NULLIF(LTRIM(RTRIM(@PIN)), '')
    IF @PIN IS NULL
        RETURN 0
    SELECT @CompanyID = CompanyID FROM rs_tblEmployee WHERE EmployeeID = @EmployeeID
    IF EXISTS (SELECT EmployeeID FROM rs_tblEmployee
                WHERE PIN = @PIN AND EmployeeID <> ISNULL(@EmployeeID, 0) AND (@CompanyID IS NULL OR CompanyID = @CompanyID))
        RETURN -1
    RETURN 0
END
GO
-- Adds an activity (PRM: @PropertyID, cost and date; CRM: @AccountID, dated now); returns the new ActivityHistoryID,
-- or 0 when no activity code is chosen.
CREATE PROCEDURE rs_uspSaveActivityHistory
    @PropertyID int = NULL,
    @ActivityCodeID int,
    @ActivityData nvarchar(250),
    @ActivityCost float = NULL,
    @ActivityDate datetime = NULL,
    @Companyid int,
    @CurrentUser nvarchar(15),
    @AccountID nvarchar(15) = NULL
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @NewId int
    IF ISNULL(@ActivityCodeID, 0) <= 0
        RETURN 0
    INSERT INTO rs_tblActivityHistory (ActivityCodeID, AccountID, PropertyID, History, ActivityCost, ActivityDate, CompanyID,
                                       Audit_CreateBy, Audit_CreateDt)
    VALUES (@ActivityCodeID, @AccountID, @PropertyID, @ActivityData, @ActivityCost, ISNULL(@ActivityDate, GETDATE()), @Companyid,
            @CurrentUser, GETDATE())
    SET @NewId = SCOPE_IDENTITY()
    RETURN @NewId
END
GO
-- Inserts (@AttachmentId 0/NULL) or updates the description of an uploaded file; returns the AttachmentId (0 when the
-- row to update is not the company's).
CREATE PROCEDURE rs_uspSaveAttachment
    @FileName nvarchar(150),
    @Description nvarchar(155),
    @ContentLength int,
    @ContentType nvarchar(50),
    @FilePath nvarchar(255),
    @PropertyID int = NULL,
    @CurrentUser nvarchar(25),
    @CompanyId int,
    @AttachmentId int,
    @AccountID nvarchar(15) = NULL
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @NewId int
    IF ISNULL(@AttachmentId, 0) = 0
    BEGIN
        INSERT INTO rs_tblAttachment (PropertyID, AccountID, FileName, Description, ContentLength, ContentType, FilePath, CompanyID,
                                      Audit_CreateBy, Audit_CreateDt)
        VALUES (@PropertyID, @AccountID, @FileName, @Description, ISNULL(@ContentLength, 0), @ContentType, @FilePath, @CompanyId,
                @CurrentUser, GETDATE())
        SET @NewId = SCOPE_IDENTITY()
        RETURN @NewId
    END
    IF NOT EXISTS (SELECT AttachmentId FROM rs_tblAttachment WHERE AttachmentId = @AttachmentId AND CompanyID = @CompanyId)
        RETURN 0
    UPDATE rs_tblAttachment
       SET PropertyID = ISNULL(@PropertyID, PropertyID), AccountID = ISNULL(@AccountID, AccountID), FileName = @FileName,
           Description = @Description, ContentLength = ISNULL(@ContentLength, 0), ContentType = @ContentType, FilePath = @FilePath,
           Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE AttachmentId = @AttachmentId AND CompanyID = @CompanyId
    RETURN @AttachmentId
END
GO
-- Inserts (@NewsLetterID 0/NULL, as a newsletter, not a template) or updates a newsletter's title and body; returns the
-- NewsLetterId (0 when the row to update is not the company's).
CREATE PROCEDURE rs_uspSaveNewsLetter
    @CompanyId int,
    @NewsLetterID int,
    @Title nvarchar(25),
    @Description nvarchar(max),
    @CurrentUser nvarchar(25)
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @NewId int
    IF ISNULL(@NewsLetterID, 0) = 0
    BEGIN
        INSERT INTO rs_tblNewsLetter (CompanyId, Title, Description, IsTemplate, Audit_CreateBy, Audit_CreateDt)
        VALUES (@CompanyId, @Title, @Description, 0, @CurrentUser, GETDATE())
        SET @NewId = SCOPE_IDENTITY()
        RETURN @NewId
    END
    IF NOT EXISTS (SELECT NewsLetterId FROM rs_tblNewsLetter WHERE NewsLetterId = @NewsLetterID AND CompanyId = @CompanyId)
        RETURN 0
    UPDATE rs_tblNewsLetter
       SET Title = @Title, Description = @Description, Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE NewsLetterId = @NewsLetterID AND CompanyId = @CompanyId
    RETURN @NewsLetterID
END
GO
