-- MLS listings and requests for quote: tables and procedures of the company pages and the public pages.
CREATE TABLE rs_tblMLS (
    MLSID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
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
    MLSType int NULL,
    HOAFee int NULL,
    HOATerm int NULL,
    Tax int NULL,
    ListPrice int NULL,
    SalePrice int NULL,
    RentPrice int NULL,
    ElementarySchool nvarchar(250) NULL,
    MiddleSchool nvarchar(250) NULL,
    HighSchool nvarchar(250) NULL,
    IsOccupied bit NOT NULL DEFAULT 0,
    IsConfirmed bit NOT NULL DEFAULT 0,
    IsApproved bit NOT NULL DEFAULT 0,
    Status int NULL,
    PropertyTypeID int NULL,
    AgentID int NULL,
    CompanyID int NULL,
    MLSToken nvarchar(250) NULL,
    PhotoPath nvarchar(150) NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblRFQ (
    RFQID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IndustryType int NULL,
    ContactName nvarchar(50) NULL,
    ContactEmail nvarchar(50) NULL,
    ContactMobile nvarchar(15) NULL,
    ContactOffice nvarchar(15) NULL,
    Subject nvarchar(250) NULL,
    AdditionalInstruction nvarchar(max) NULL,
    Term nvarchar(max) NULL,
    Description nvarchar(max) NULL,
    BidCloseDt datetime NULL,
    RFQToken nvarchar(50) NULL,
    IsApproved bit NOT NULL DEFAULT 0,
    IsConfirmed bit NOT NULL DEFAULT 0,
    IsClosed bit NOT NULL DEFAULT 0,
    CompanyID int NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
-- The company's listings, of one MLS type or (0) of every type, with the type's name.
CREATE PROCEDURE rs_uspGetMLS
    @MLSType int,
    @CompanyID int
AS
BEGIN
    SET NOCOUNT ON
    SELECT m.*, t.TypeName AS MLSTypeName
      FROM rs_tblMLS m LEFT JOIN rs_tblType t ON t.TypeId = m.MLSType
     WHERE m.CompanyID = @CompanyID AND (@MLSType = 0 OR m.MLSType = @MLSType)
     ORDER BY m.MLSID DESC
END
GO
-- One listing of the company.
CREATE PROCEDURE rs_uspGetMLSByID
    @MLSID int,
    @CompanyID int
AS
BEGIN
    SET NOCOUNT ON
    SELECT * FROM rs_tblMLS WHERE MLSID = @MLSID AND CompanyID = @CompanyID
END
GO
-- Adds (@MLSID 0) or updates a listing of the company; returns its MLSID, or 0 when no listing of the company has that id.
CREATE PROCEDURE rs_uspSaveMLS
    @BedNum float, @BathNum float, @SqFt int, @YearBuilt int,
    @Street nvarchar(250), @City nvarchar(50), @State nvarchar(50), @County nvarchar(50), @Country nvarchar(50), @Zip nvarchar(10),
    @SubdivisionName nvarchar(250), @Description nvarchar(250),
    @MLSType int, @HOAFee int, @HOATerm int, @Tax int, @ListPrice int, @SalePrice int, @RentPrice int,
    @ElementarySchool nvarchar(250), @MiddleSchool nvarchar(250), @HighSchool nvarchar(250),
    @IsOccupied bit, @IsConfirmed bit, @IsApproved bit, @Status int, @PropertyTypeID int, @AgentID int,
    @MLSID int, @CurrentUser nvarchar(25), @CompanyID int
AS
BEGIN
    SET NOCOUNT ON
    IF @MLSID = 0
    BEGIN
        INSERT INTO rs_tblMLS (BedNum, BathNum, SqFt, YearBuilt, Street, City, State, County, Country, Zip, SubdivisionName, Description,
            MLSType, HOAFee, HOATerm, Tax, ListPrice, SalePrice, RentPrice, ElementarySchool, MiddleSchool, HighSchool,
            IsOccupied, IsConfirmed, IsApproved, Status, PropertyTypeID, AgentID, CompanyID, Audit_CreateBy, Audit_CreateDt)
        VALUES (@BedNum, @BathNum, @SqFt, @YearBuilt, @Street, @City, @State, @County, @Country, @Zip, @SubdivisionName, @Description,
            @MLSType, @HOAFee, @HOATerm, @Tax, @ListPrice, @SalePrice, @RentPrice, @ElementarySchool, @MiddleSchool, @HighSchool,
            @IsOccupied, @IsConfirmed, @IsApproved, @Status, @PropertyTypeID, @AgentID, @CompanyID, @CurrentUser, GETDATE())
        RETURN SCOPE_IDENTITY()
    END
    IF NOT EXISTS (SELECT MLSID FROM rs_tblMLS WHERE MLSID = @MLSID AND CompanyID = @CompanyID)
        RETURN 0
    UPDATE rs_tblMLS
       SET BedNum = @BedNum, BathNum = @BathNum, SqFt = @SqFt, YearBuilt = @YearBuilt, Street = @Street, City = @City, State = @State,
           County = @County, Country = @Country, Zip = @Zip, SubdivisionName = @SubdivisionName, Description = @Description,
           MLSType = @MLSType, HOAFee = @HOAFee, HOATerm = @HOATerm, Tax = @Tax, ListPrice = @ListPrice, SalePrice = @SalePrice,
           RentPrice = @RentPrice, ElementarySchool = @ElementarySchool, MiddleSchool = @MiddleSchool, HighSchool = @HighSchool,
           IsOccupied = @IsOccupied, IsConfirmed = @IsConfirmed, IsApproved = @IsApproved, Status = @Status,
           PropertyTypeID = @PropertyTypeID, AgentID = @AgentID, Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE MLSID = @MLSID AND CompanyID = @CompanyID
    RETURN @MLSID
END
GO
-- The public listings that their submitters have confirmed, of one MLS type or (0) of every type.
CREATE PROCEDURE rs_uspGetPublicMLS
    @MLSType int
AS
BEGIN
    SET NOCOUNT ON
    SELECT m.*, t.TypeName AS MLSTypeName
      FROM rs_tblMLS m LEFT JOIN rs_tblType t ON t.TypeId = m.MLSType
     WHERE m.CompanyID IS NULL AND m.IsConfirmed = 1 AND (@MLSType = 0 OR m.MLSType = @MLSType)
     ORDER BY m.MLSID DESC
END
GO
-- One public listing; with @MLSToken (the confirmation link's) only when the listing holds that token.
CREATE PROCEDURE rs_uspGetPublicMLSByID
    @MLSID int, @MLSToken nvarchar(250) = NULL
AS
BEGIN
    SET NOCOUNT ON
    SELECT * FROM rs_tblMLS WHERE MLSID = @MLSID AND CompanyID IS NULL AND (@MLSToken IS NULL OR MLSToken = @MLSToken)
END
GO
-- Adds (@MLSID 0) a public listing with its token, or updates the public listing whose id and token match
-- (a list price or status left out keeps the stored one); returns the MLSID, or 0 when none matches.
CREATE PROCEDURE rs_uspSavePublicMLS
    @BedNum float, @BathNum float, @SqFt int, @YearBuilt int,
    @Street nvarchar(250), @City nvarchar(50), @State nvarchar(50), @County nvarchar(50), @Country nvarchar(50), @Zip nvarchar(10),
    @SubdivisionName nvarchar(250), @Description nvarchar(250),
    @MLSType int, @HOAFee int, @HOATerm int, @Tax int, @SalePrice int, @RentPrice int, @MLSToken nvarchar(250),
    @ElementarySchool nvarchar(250), @MiddleSchool nvarchar(250), @HighSchool nvarchar(250),
    @IsOccupied bit, @IsConfirmed bit, @IsApproved bit, @PropertyTypeID int, @MLSID int,
    @ListPrice int = NULL, @Status int = NULL
AS
BEGIN
    SET NOCOUNT ON
    IF @MLSID = 0
    BEGIN
        INSERT INTO rs_tblMLS (BedNum, BathNum, SqFt, YearBuilt, Street, City, State, County, Country, Zip, SubdivisionName, Description,
            MLSType, HOAFee, HOATerm, Tax, ListPrice, SalePrice, RentPrice, ElementarySchool, MiddleSchool, HighSchool,
            IsOccupied, IsConfirmed, IsApproved, Status, PropertyTypeID, MLSToken, CompanyID, Audit_CreateBy, Audit_CreateDt)
        VALUES (@BedNum, @BathNum, @SqFt, @YearBuilt, @Street, @City, @State, @County, @Country, @Zip, @SubdivisionName, @Description,
            @MLSType, @HOAFee, @HOATerm, @Tax, @ListPrice, @SalePrice, @RentPrice, @ElementarySchool, @MiddleSchool, @HighSchool,
            @IsOccupied, @IsConfirmed, @IsApproved, @Status, @PropertyTypeID, @MLSToken, NULL, 'public', GETDATE())
        RETURN SCOPE_IDENTITY()
    END
    IF NOT EXISTS (SELECT MLSID FROM rs_tblMLS WHERE MLSID = @MLSID AND MLSToken = @MLSToken AND CompanyID IS NULL)
        RETURN 0
    UPDATE rs_tblMLS
       SET BedNum = @BedNum, BathNum = @BathNum, SqFt = @SqFt, YearBuilt = @YearBuilt, Street = @Street, City = @City, State = @State,
           County = @County, Country = @Country, Zip = @Zip, SubdivisionName = @SubdivisionName, Description = @Description,
           MLSType = @MLSType, HOAFee = @HOAFee, HOATerm = @HOATerm, Tax = @Tax, ListPrice = ISNULL(@ListPrice, ListPrice),
           SalePrice = @SalePrice, RentPrice = @RentPrice, ElementarySchool = @ElementarySchool, MiddleSchool = @MiddleSchool,
           HighSchool = @HighSchool, IsOccupied = @IsOccupied, IsConfirmed = @IsConfirmed, IsApproved = @IsApproved,
           Status = ISNULL(@Status, Status), PropertyTypeID = @PropertyTypeID, Audit_UpdateBy = 'public', Audit_UpdateDt = GETDATE()
     WHERE MLSID = @MLSID AND MLSToken = @MLSToken AND CompanyID IS NULL
    RETURN @MLSID
END
GO
-- The industry types of the company's requests for quote, one row each.
CREATE PROCEDURE rs_uspGetIndustryType
    @companyid int
AS
BEGIN
    SET NOCOUNT ON
    SELECT DISTINCT r.IndustryType, ISNULL(t.TypeName, '(none)') AS TypeName
      FROM rs_tblRFQ r LEFT JOIN rs_tblType t ON t.TypeId = r.IndustryType
     WHERE r.CompanyID = @companyid
     ORDER BY TypeName
END
GO
-- The company's requests for quote of one industry type.
CREATE PROCEDURE rs_uspGetRFQ
    @companyid int,
    @industrytype int
AS
BEGIN
    SET NOCOUNT ON
    SELECT * FROM rs_tblRFQ WHERE CompanyID = @companyid AND IndustryType = @industrytype ORDER BY BidCloseDt, RFQID
END
GO
-- Adds (@RFQID 0) a public request for quote, unconfirmed and unapproved, or updates the public request whose id and
-- token match; returns the RFQID, or 0 when none matches.
CREATE PROCEDURE rs_uspSavePublicRFQ
    @IndustryType int, @ContactName nvarchar(50), @BidCloseDt datetime, @ContactMobile nvarchar(15), @ContactOffice nvarchar(15),
    @ContactEmail nvarchar(50), @Subject nvarchar(250), @AdditionalInstruction nvarchar(max), @Term nvarchar(max),
    @Description nvarchar(max), @RFQToken nvarchar(50), @RFQID int
AS
BEGIN
    SET NOCOUNT ON
    IF @RFQID = 0
    BEGIN
        INSERT INTO rs_tblRFQ (IndustryType, ContactName, BidCloseDt, ContactMobile, ContactOffice, ContactEmail, Subject,
            AdditionalInstruction, Term, Description, RFQToken, IsApproved, IsConfirmed, IsClosed, CompanyID, Audit_CreateBy, Audit_CreateDt)
        VALUES (@IndustryType, @ContactName, @BidCloseDt, @ContactMobile, @ContactOffice, @ContactEmail, @Subject,
            @AdditionalInstruction, @Term, @Description, @RFQToken, 0, 0, 0, NULL, 'public', GETDATE())
        RETURN SCOPE_IDENTITY()
    END
    IF NOT EXISTS (SELECT RFQID FROM rs_tblRFQ WHERE RFQID = @RFQID AND RFQToken = @RFQToken AND CompanyID IS NULL)
        RETURN 0
    UPDATE rs_tblRFQ
       SET IndustryType = @IndustryType, ContactName = @ContactName, BidCloseDt = @BidCloseDt, ContactMobile = @ContactMobile,
           ContactOffice = @ContactOffice, ContactEmail = @ContactEmail, Subject = @Subject, AdditionalInstruction = @AdditionalInstruction,
           Term = @Term, Description = @Description, Audit_UpdateBy = 'public', Audit_UpdateDt = GETDATE()
     WHERE RFQID = @RFQID AND RFQToken = @RFQToken AND CompanyID IS NULL
    RETURN @RFQID
END
GO
-- Adds (@RFQID 0) a request for quote of the company, confirmed and approved, or updates one of the company's requests;
-- returns the RFQID, or 0 when no request of the company has that id.
CREATE PROCEDURE rs_uspSaveRFQ
    @IndustryType int, @ContactName nvarchar(50), @BidCloseDt datetime, @ContactMobile nvarchar(15), @ContactOffice nvarchar(15),
    @ContactEmail nvarchar(50), @Subject nvarchar(250), @AdditionalInstruction nvarchar(max), @Term nvarchar(max),
    @Description nvarchar(max), @RFQID int, @CompanyID int, @CurrentUser nvarchar(25)
AS
BEGIN
    SET NOCOUNT ON
    IF @RFQID = 0
    BEGIN
        INSERT INTO rs_tblRFQ (IndustryType, ContactName, BidCloseDt, ContactMobile, ContactOffice, ContactEmail, Subject,
            AdditionalInstruction, Term, Description, IsApproved, IsConfirmed, IsClosed, CompanyID, Audit_CreateBy, Audit_CreateDt)
        VALUES (@IndustryType, @ContactName, @BidCloseDt, @ContactMobile, @ContactOffice, @ContactEmail, @Subject,
            @AdditionalInstruction, @Term, @Description, 1, 1, 0, @CompanyID, @CurrentUser, GETDATE())
        RETURN SCOPE_IDENTITY()
    END
    IF NOT EXISTS (SELECT RFQID FROM rs_tblRFQ WHERE RFQID = @RFQID AND CompanyID = @CompanyID)
        RETURN 0
    UPDATE rs_tblRFQ
       SET IndustryType = @IndustryType, ContactName = @ContactName, BidCloseDt = @BidCloseDt, ContactMobile = @ContactMobile,
           ContactOffice = @ContactOffice, ContactEmail = @ContactEmail, Subject = @Subject, AdditionalInstruction = @AdditionalInstruction,
           Term = @Term, Description = @Description, Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE RFQID = @RFQID AND CompanyID = @CompanyID
    RETURN @RFQID
END
GO
