-- PRM schema: owners, property features, leases, tenants and charges, with the procedures the PRM pages call.
CREATE TABLE rs_tblOwner (
    OwnerID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FirstName nvarchar(50) NULL,
    MiddleName nvarchar(50) NULL,
    LastName nvarchar(50) NULL,
    Title nvarchar(15) NULL,
    Mobile nvarchar(15) NULL,
    Phone1 nvarchar(15) NULL,
    Phone2 nvarchar(15) NULL,
    Fax nvarchar(15) NULL,
    Email nvarchar(50) NULL,
    Street nvarchar(150) NULL,
    City nvarchar(50) NULL,
    State nvarchar(50) NULL,
    Country nvarchar(50) NULL,
    Zip nvarchar(10) NULL,
    Note nvarchar(250) NULL,
    PhotoPath nvarchar(150) NULL,
    CompanyID int NOT NULL,
    Audit_CreateBy nvarchar(30) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(30) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblPropertyFeature (
    FeatureID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PropertyID int NOT NULL,
    FeatureTypeID int NOT NULL,
    Feature nvarchar(250) NULL,
    CompanyID int NOT NULL,
    Audit_CreateDt datetime NULL,
    Audit_CreateBy nvarchar(30) NULL
)
GO
-- A lease (rental agreement) of a property; TenantID is its head tenant.
CREATE TABLE rs_tblLease (
    LeaseID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PropertyID int NOT NULL,
    TenantID int NULL,
    StatusID int NULL,
    DepositAmount float NULL,
    LeaseAmount float NULL,
    ResidentQty int NULL,
    HouseholdIncome int NULL,
    PaymentDueDay int NULL,
    TermTypeID int NULL,
    CheckInDt datetime NULL,
    CheckOutDt datetime NULL,
    IsActive bit NOT NULL DEFAULT 1,
    CompanyID int NOT NULL,
    Audit_CreateBy nvarchar(30) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(30) NULL,
    Audit_UpdateDt datetime NULL
)
GO
-- The people of a lease; rs_tblTenant shows those still linked to their property through rs_tblPropertyTenant.
CREATE TABLE rs_tblTenantInfo (
    TenantID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    PropertyID int NOT NULL,
    LeaseID int NOT NULL,
    CompanyID int NOT NULL,
    FirstName nvarchar(50) NULL,
    MiddleName nvarchar(50) NULL,
    LastName nvarchar(50) NULL,
    Relationship nvarchar(15) NULL,
    HomePhone nvarchar(15) NULL,
    Mobile nvarchar(15) NULL,
    Fax nvarchar(15) NULL,
    Email nvarchar(50) NULL,
    BirthDay datetime NULL,
    DLN nvarchar(20) NULL,
    DLNState nvarchar(50) NULL,
    SSN nvarchar(12) NULL,
    IsHead bit NOT NULL DEFAULT 0,
    Audit_CreateBy nvarchar(30) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(30) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblPropertyTenant (
    PropertyID int NOT NULL,
    TenantID int NOT NULL,
    CompanyId int NOT NULL,
    PRIMARY KEY (PropertyID, TenantID)
)
GO
CREATE VIEW rs_tblTenant AS
SELECT t.TenantID, t.PropertyID, t.LeaseID, t.CompanyID, t.FirstName, t.MiddleName, t.LastName, t.Relationship,
       t.HomePhone, t.Mobile, t.Fax, t.Email, t.BirthDay, t.DLN, t.DLNState, t.SSN, t.IsHead,
       t.Audit_CreateBy, t.Audit_CreateDt, t.Audit_UpdateBy, t.Audit_UpdateDt
FROM rs_tblTenantInfo t
INNER JOIN rs_tblPropertyTenant pt ON pt.TenantID = t.TenantID AND pt.PropertyID = t.PropertyID AND pt.CompanyId = t.CompanyID
GO
CREATE TABLE rs_tblCharge (
    ChargeID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ChargeCodeID int NOT NULL,
    ChargeTypeID int NOT NULL,
    ChargeAmount float NOT NULL,
    ChargeDate datetime NULL,
    ChargeDescription nvarchar(250) NULL,
    Balance float NULL,
    LeaseID int NOT NULL,
    PropertyID int NOT NULL,
    CompanyID int NOT NULL,
    Audit_CreateDt datetime NULL,
    Audit_CreateBy nvarchar(15) NULL
)
GO
-- Saves a property (0 = new); returns its PropertyID. An owner of 0 leaves the property without owner.
CREATE PROCEDURE rs_uspSaveProperty
    @BedNum float, @BathNum float, @SqFt int, @YearBuilt int, @AppraisedValue int, @AssessedValue int,
    @Street nvarchar(250), @City nvarchar(50), @State nvarchar(50), @County nvarchar(50), @Country nvarchar(50), @Zip nvarchar(10),
    @SubdivisionName nvarchar(250), @Description nvarchar(250),
    @ElementarySchool nvarchar(250), @MiddleSchool nvarchar(250), @HighSchool nvarchar(250),
    @ManagerID int, @OwnerID int, @PropertyTypeID int, @PropertyID int, @IsOccupied bit, @CompanyId int, @CurrentUser nvarchar(25)
AS
BEGIN
    SET NOCOUNT ON
    IF @OwnerID = 0 SET @OwnerID = NULL
    IF @PropertyID = 0
    BEGIN
        INSERT INTO rs_tblProperty (BedNum, BathNum, SqFt, YearBuilt, AppraisedValue, AssessedValue, Street, City, State, County, Country, Zip,
            SubdivisionName, Description, ElementarySchool, MiddleSchool, HighSchool, ManagerID, OwnerID, PropertyTypeID, IsOccupied, CompanyID,
            Audit_CreateBy, Audit_CreateDt)
        VALUES (@BedNum, @BathNum, @SqFt, @YearBuilt, @AppraisedValue, @AssessedValue, @Street, @City, @State, @County, @Country, @Zip,
            @SubdivisionName, @Description, @ElementarySchool, @MiddleSchool, @HighSchool, @ManagerID, @OwnerID, @PropertyTypeID, @IsOccupied, @CompanyId,
            @CurrentUser, GETDATE())
        RETURN SCOPE_IDENTITY()
    END
    UPDATE rs_tblProperty
       SET BedNum = @BedNum, BathNum = @BathNum, SqFt = @SqFt, YearBuilt = @YearBuilt, AppraisedValue = @AppraisedValue, AssessedValue = @AssessedValue,
           Street = @Street, City = @City, State = @State, County = @County, Country = @Country, Zip = @Zip,
           SubdivisionName = @SubdivisionName, Description = @Description, ElementarySchool = @ElementarySchool, MiddleSchool = @MiddleSchool,
           HighSchool = @HighSchool, ManagerID = @ManagerID, OwnerID = @OwnerID, PropertyTypeID = @PropertyTypeID, IsOccupied = @IsOccupied,
           Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE PropertyID = @PropertyID AND CompanyID = @CompanyId
    RETURN @PropertyID
END
GO
-- The property list of one manager, with type and owner names.
CREATE PROCEDURE rs_uspGetPropertiesByManagerID
    @CompanyID int,
    @ManagerID int
AS
BEGIN
    SET NOCOUNT ON
    SELECT p.PropertyID, p.Street, p.City, p.State, p.Zip, p.SubdivisionName, p.IsOccupied,
           t.TypeName AS PropertyType, ISNULL(o.FirstName, '') + ' ' + ISNULL(o.LastName, '') AS OwnerName
      FROM rs_tblProperty p
      LEFT JOIN rs_tblType t ON t.TypeId = p.PropertyTypeID
      LEFT JOIN rs_tblOwner o ON o.OwnerID = p.OwnerID
     WHERE p.CompanyID = @CompanyID AND p.ManagerID = @ManagerID
     ORDER BY p.PropertyID
END
GO
-- The property list of the whole company.
CREATE PROCEDURE rs_uspGetPropertiesByCompanyID
    @CompanyId int
AS
BEGIN
    SET NOCOUNT ON
    SELECT p.PropertyID, p.Street, p.City, p.State, p.Zip, p.SubdivisionName, p.IsOccupied,
           t.TypeName AS PropertyType, ISNULL(o.FirstName, '') + ' ' + ISNULL(o.LastName, '') AS OwnerName
      FROM rs_tblProperty p
      LEFT JOIN rs_tblType t ON t.TypeId = p.PropertyTypeID
      LEFT JOIN rs_tblOwner o ON o.OwnerID = p.OwnerID
     WHERE p.CompanyID = @CompanyId
     ORDER BY p.PropertyID
END
GO
CREATE PROCEDURE rs_uspGetPropertyByID
    @CompanyID int,
    @PropertyID int
AS
BEGIN
    SET NOCOUNT ON
    SELECT * FROM rs_tblProperty WHERE CompanyID = @CompanyID AND PropertyID = @PropertyID
END
GO
-- One property; CurrentLeaseID and CurrentTenantID are kept by rs_uspSaveRentalAgreement.
CREATE PROCEDURE rs_uspGetPropertyByPropertyID
    @CompanyID int,
    @PropertyID int
AS
BEGIN
    SET NOCOUNT ON
    SELECT * FROM rs_tblProperty WHERE CompanyID = @CompanyID AND PropertyID = @PropertyID
END
GO
-- Saves an owner (0 = new); returns its OwnerID.
CREATE PROCEDURE rs_uspSaveOwner
    @FirstName nvarchar(50), @LastName nvarchar(50), @MiddleName nvarchar(50), @Title nvarchar(15),
    @Phone1 nvarchar(15), @Phone2 nvarchar(15), @Mobile nvarchar(15), @Fax nvarchar(15), @Email nvarchar(50),
    @Street nvarchar(150), @City nvarchar(50), @State nvarchar(50), @Zip nvarchar(10), @Country nvarchar(50), @Note nvarchar(250),
    @OwnerID int, @CurrentUser nvarchar(30), @companyid int
AS
BEGIN
    SET NOCOUNT ON
    IF @OwnerID = 0
    BEGIN
        INSERT INTO rs_tblOwner (FirstName, LastName, MiddleName, Title, Phone1, Phone2, Mobile, Fax, Email, Street, City, State, Zip, Country, Note,
            CompanyID, Audit_CreateBy, Audit_CreateDt)
        VALUES (@FirstName, @LastName, @MiddleName, @Title, @Phone1, @Phone2, @Mobile, @Fax, @Email, @Street, @City, @State, @Zip, @Country, @Note,
            @companyid, @CurrentUser, GETDATE())
        RETURN SCOPE_IDENTITY()
    END
    UPDATE rs_tblOwner
       SET FirstName = @FirstName, LastName = @LastName, MiddleName = @MiddleName, Title = @Title, Phone1 = @Phone1, Phone2 = @Phone2,
           Mobile = @Mobile, Fax = @Fax, Email = @Email, Street = @Street, City = @City, State = @State, Zip = @Zip, Country = @Country,
           Note = @Note, Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE OwnerID = @OwnerID AND CompanyID = @companyid
    RETURN @OwnerID
END
GO
-- The leases of a property with head tenant and status.
CREATE PROCEDURE rs_uspGetPropertyLeases
    @CompanyID int,
    @PropertyID int
AS
BEGIN
    SET NOCOUNT ON
    SELECT l.LeaseID, l.PropertyID, l.TenantID, l.LeaseAmount, l.DepositAmount, l.CheckInDt, l.CheckOutDt, l.IsActive,
           s.StatusName, ISNULL(t.FirstName, '') + ' ' + ISNULL(t.LastName, '') AS TenantName
      FROM rs_tblLease l
      LEFT JOIN rs_tblStatus s ON s.StatusID = l.StatusID
      LEFT JOIN rs_tblTenantInfo t ON t.TenantID = l.TenantID
     WHERE l.CompanyID = @CompanyID AND l.PropertyID = @PropertyID
     ORDER BY l.LeaseID DESC
END
GO
-- One lease joined with its head tenant.
CREATE PROCEDURE rs_uspGetPropertyLeaseByID
    @CompanyID int,
    @PropertyID int,
    @LeaseID int
AS
BEGIN
    SET NOCOUNT ON
    SELECT l.LeaseID, l.TenantID, l.StatusID, l.DepositAmount, l.LeaseAmount, l.ResidentQty, l.HouseholdIncome, l.PaymentDueDay,
           l.TermTypeID, l.CheckInDt, l.CheckOutDt,
           t.Relationship, t.Email, t.FirstName, t.HomePhone, t.MiddleName, t.Mobile, t.LastName, t.Fax, t.DLN, t.SSN, t.DLNState, t.BirthDay, t.IsHead
      FROM rs_tblLease l
      LEFT JOIN rs_tblTenantInfo t ON t.TenantID = l.TenantID
     WHERE l.CompanyID = @CompanyID AND l.PropertyID = @PropertyID AND l.LeaseID = @LeaseID
END
GO
CREATE PROCEDURE rs_uspGetTenantByID
    @CompanyID int,
    @TenantID int
AS
BEGIN
    SET NOCOUNT ON
    SELECT * FROM rs_tblTenantInfo WHERE CompanyID = @CompanyID AND TenantID = @TenantID
END
GO
-- Saves a lease (0 = new) with its head tenant (0 = new tenant, linked to the property); returns the LeaseID.
CREATE PROCEDURE rs_uspSaveRentalAgreement
    @IsHead bit, @Relationship nvarchar(15), @FirstName nvarchar(50), @LastName nvarchar(50), @MiddleName nvarchar(50),
    @HomePhone nvarchar(15), @Mobile nvarchar(15), @Fax nvarchar(15), @Email nvarchar(50),
    @PropertyID int, @LeaseID int, @TenantID int, @CurrentUser nvarchar(30), @companyid int,
    @DepositAmount float, @LeaseAmount float, @PaymentDueDay int, @CheckInDt datetime, @CheckOutDt datetime,
    @TermTypeID int, @ResidentQty int, @StatusID int, @IsActive bit, @HouseholdIncome int,
    @BirthDay datetime = NULL, @DLN nvarchar(20) = NULL, @DLNState nvarchar(50) = NULL, @SSN nvarchar(12) = NULL
AS
BEGIN
    SET NOCOUNT ON
    IF @LeaseID = 0
    BEGIN
        INSERT INTO rs_tblLease (PropertyID, StatusID, DepositAmount, LeaseAmount, ResidentQty, HouseholdIncome, PaymentDueDay, TermTypeID,
            CheckInDt, CheckOutDt, IsActive, CompanyID, Audit_CreateBy, Audit_CreateDt)
        VALUES (@PropertyID, @StatusID, @DepositAmount, @LeaseAmount, @ResidentQty, @HouseholdIncome, @PaymentDueDay, @TermTypeID,
            @CheckInDt, @CheckOutDt, @IsActive, @companyid, @CurrentUser, GETDATE())
        SET @LeaseID = SCOPE_IDENTITY()
    END
    ELSE
        UPDATE rs_tblLease
           SET StatusID = @StatusID, DepositAmount = @DepositAmount, LeaseAmount = @LeaseAmount, ResidentQty = @ResidentQty,
               HouseholdIncome = @HouseholdIncome, PaymentDueDay = @PaymentDueDay, TermTypeID = @TermTypeID, CheckInDt = @CheckInDt,
               CheckOutDt = @CheckOutDt, Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
         WHERE LeaseID = @LeaseID AND CompanyID = @companyid
    IF @TenantID = 0
    BEGIN
        INSERT INTO rs_tblTenantInfo (PropertyID, LeaseID, CompanyID, FirstName, MiddleName, LastName, Relationship, HomePhone, Mobile, Fax, Email,
            BirthDay, DLN, DLNState, SSN, IsHead, Audit_CreateBy, Audit_CreateDt)
        VALUES (@PropertyID, @LeaseID, @companyid, @FirstName, @MiddleName, @LastName, @Relationship, @HomePhone, @Mobile, @Fax, @Email,
            @BirthDay, @DLN, @DLNState, @SSN, 1, @CurrentUser, GETDATE())
        SET @TenantID = SCOPE_IDENTITY()
        INSERT INTO rs_tblPropertyTenant (PropertyID, TenantID, CompanyId) VALUES (@PropertyID, @TenantID, @companyid)
    END
    ELSE
        UPDATE rs_tblTenantInfo
           SET FirstName = @FirstName, MiddleName = @MiddleName, LastName = @LastName, Relationship = @Relationship, HomePhone = @HomePhone,
               Mobile = @Mobile, Fax = @Fax, Email = @Email, BirthDay = @BirthDay, DLN = @DLN, DLNState = @DLNState, SSN = @SSN,
               Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
         WHERE TenantID = @TenantID AND CompanyID = @companyid
    UPDATE rs_tblLease SET TenantID = @TenantID WHERE LeaseID = @LeaseID AND CompanyID = @companyid
    UPDATE rs_tblProperty SET CurrentLeaseID = @LeaseID, CurrentTenantID = @TenantID WHERE PropertyID = @PropertyID AND CompanyID = @companyid
    RETURN @LeaseID
END
GO
-- Saves a tenant of a lease (0 = new, linked to the property); returns the TenantID.
CREATE PROCEDURE rs_uspSaveTenant
    @IsHead bit, @Relationship nvarchar(15), @FirstName nvarchar(50), @LastName nvarchar(50), @MiddleName nvarchar(50),
    @HomePhone nvarchar(15), @Mobile nvarchar(15), @Fax nvarchar(15), @Email nvarchar(50), @BirthDay datetime = NULL,
    @DLN nvarchar(20), @DLNState nvarchar(50), @SSN nvarchar(12), @PropertyID int, @TenantID int, @LeaseID int,
    @CurrentUser nvarchar(30), @companyid int
AS
BEGIN
    SET NOCOUNT ON
    IF @TenantID = 0
    BEGIN
        INSERT INTO rs_tblTenantInfo (PropertyID, LeaseID, CompanyID, FirstName, MiddleName, LastName, Relationship, HomePhone, Mobile, Fax, Email,
            BirthDay, DLN, DLNState, SSN, IsHead, Audit_CreateBy, Audit_CreateDt)
        VALUES (@PropertyID, @LeaseID, @companyid, @FirstName, @MiddleName, @LastName, @Relationship, @HomePhone, @Mobile, @Fax, @Email,
            @BirthDay, @DLN, @DLNState, @SSN, @IsHead, @CurrentUser, GETDATE())
        SET @TenantID = SCOPE_IDENTITY()
        INSERT INTO rs_tblPropertyTenant (PropertyID, TenantID, CompanyId) VALUES (@PropertyID, @TenantID, @companyid)
        RETURN @TenantID
    END
    UPDATE rs_tblTenantInfo
       SET FirstName = @FirstName, MiddleName = @MiddleName, LastName = @LastName, Relationship = @Relationship, HomePhone = @HomePhone,
           Mobile = @Mobile, Fax = @Fax, Email = @Email, BirthDay = @BirthDay, DLN = @DLN, DLNState = @DLNState, SSN = @SSN, IsHead = @IsHead,
           Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE TenantID = @TenantID AND CompanyID = @companyid
    RETURN @TenantID
END
GO
-- Adds a charge to a lease; Balance is the lease's running total including this charge. Returns the ChargeID.
CREATE PROCEDURE rs_uspSaveCharge
    @PropertyID int, @LeaseID int, @ChargeCodeID int, @ChargeTypeID int, @ChargeDescription nvarchar(250),
    @ChargeAmount float, @ChargeDate datetime, @Companyid int, @CurrentUser nvarchar(15)
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @Balance float
    SET @Balance = ISNULL((SELECT SUM(ChargeAmount) FROM rs_tblCharge WHERE LeaseID = @LeaseID AND PropertyID = @PropertyID AND CompanyID = @Companyid), 0) + @ChargeAmount
    INSERT INTO rs_tblCharge (ChargeCodeID, ChargeTypeID, ChargeAmount, ChargeDate, ChargeDescription, Balance, LeaseID, PropertyID, CompanyID,
        Audit_CreateDt, Audit_CreateBy)
    VALUES (@ChargeCodeID, @ChargeTypeID, @ChargeAmount, @ChargeDate, @ChargeDescription, @Balance, @LeaseID, @PropertyID, @Companyid,
        GETDATE(), @CurrentUser)
    RETURN SCOPE_IDENTITY()
END
GO
-- The activity codes that have entries for a property (lease 0) or a lease.
CREATE PROCEDURE rs_uspGetActivityCode
    @companyid int,
    @propertyid int,
    @leaseid int
AS
BEGIN
    SET NOCOUNT ON
    SELECT c.CodeID, c.CodeName
      FROM rs_tblCode c
     WHERE c.CompanyId = @companyid AND c.Category = 'ACTIVITY_CAT'
       AND EXISTS (SELECT 1 FROM rs_tblActivityHistory h
                    WHERE h.ActivityCodeID = c.CodeID AND h.CompanyID = @companyid AND h.PropertyID = @propertyid AND ISNULL(h.LeaseID, 0) = @leaseid)
     ORDER BY c.CodeName
END
GO
-- The activity entries of one code for a property (lease 0) or a lease, newest first.
CREATE PROCEDURE rs_uspGetActivityHistory
    @companyid int,
    @propertyid int,
    @leaseid int,
    @activitycodeid int
AS
BEGIN
    SET NOCOUNT ON
    SELECT h.ActivityHistoryID, h.ActivityCodeID, h.History, h.ActivityCost, h.ActivityDate, h.Audit_CreateBy, h.Audit_CreateDt
      FROM rs_tblActivityHistory h
     WHERE h.CompanyID = @companyid AND h.PropertyID = @propertyid AND ISNULL(h.LeaseID, 0) = @leaseid AND h.ActivityCodeID = @activitycodeid
     ORDER BY h.Audit_CreateDt DESC
END
GO
