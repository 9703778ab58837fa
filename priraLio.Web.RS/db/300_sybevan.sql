-- SYBEVAN schema: calls, contacts, visits (AppointmentColor: the scheduler colour, a signed ARGB number) and the tables its dashboard and location history read (estimates, work orders, issues, invoices and their payments).
CREATE TABLE rs_tblCall (
    CallId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CallDT datetime NULL,
    Subject nvarchar(150) NULL,
    Description nvarchar(max) NULL,
    Response nvarchar(max) NULL,
    CallTypeId int NULL,
    StatusId int NULL,
    CompanyId int NOT NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblCallLocation (
    CallId int NOT NULL,
    LocationId int NOT NULL,
    CompanyId int NOT NULL,
    PRIMARY KEY (CallId, LocationId)
)
GO
CREATE TABLE rs_tblContact (
    ContactId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FirstName nvarchar(25) NULL,
    MiddleName nvarchar(25) NULL,
    LastName nvarchar(25) NULL,
    Phone nvarchar(15) NULL,
    Mobile nvarchar(15) NULL,
    Fax nvarchar(15) NULL,
    Email nvarchar(50) NULL,
    Title nvarchar(25) NULL,
    Note nvarchar(max) NULL,
    Active bit NULL DEFAULT 1,
    BillingLocationId int NOT NULL DEFAULT 0,
    CompanyId int NOT NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblContactLocation (
    ContactId int NOT NULL,
    LocationId int NOT NULL,
    CompanyId int NOT NULL,
    PRIMARY KEY (ContactId, LocationId)
)
GO
CREATE TABLE rs_tblAppointment (
    AppointmentID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    LocationID int NOT NULL DEFAULT 0,
    Subject nvarchar(250) NULL,
    [Start] datetime NULL,
    [End] datetime NULL,
    Location nvarchar(250) NULL,
    Description nvarchar(max) NULL,
    Response nvarchar(max) NULL,
    AssignTo nvarchar(100) NULL,
    AppointmentTypeID int NULL,
    Status int NULL,
    AppointmentColor nvarchar(12) NULL,
    CompanyId int NOT NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblEstimate (
    EstimateId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    WorkOrderName nvarchar(150) NULL,
    Description nvarchar(max) NULL,
    Response nvarchar(max) NULL,
    StartDT datetime NULL,
    EndDT datetime NULL,
    WorkOrderTypeId int NULL,
    AppointmentTypeId int NULL,
    LaborCost money NULL,
    DiscountPercent smallint NULL,
    DiscountAmount money NULL,
    BillingContactId int NULL,
    EstimateStatusId int NULL,
    ProjectId int NULL,
    LocationId int NULL,
    CompanyId int NOT NULL,
    AdditionalInstructions nvarchar(250) NULL,
    PONumber nvarchar(50) NULL,
    Terms nvarchar(250) NULL,
    IsEstimateGenerated bit NOT NULL DEFAULT 0,
    IsRolledIntoWorkOrder bit NOT NULL DEFAULT 0,
    EstimateAcceptedDT datetime NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblWorkOrder (
    WorkOrderId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    EstimateId int NULL,
    WorkOrderName nvarchar(150) NULL,
    Description nvarchar(max) NULL,
    Response nvarchar(max) NULL,
    Active bit NOT NULL DEFAULT 1,
    StartDT datetime NULL,
    EndDT datetime NULL,
    WorkOrderTypeId int NULL,
    AppointmentTypeId int NULL,
    InvoiceNo nvarchar(10) NULL,
    TicketNo nvarchar(10) NULL,
    AssignTo nvarchar(100) NULL,
    LaborCost money NULL,
    DiscountPercent smallint NULL,
    DiscountAmount money NULL,
    DepositAmount money NULL,
    BillingContactId int NULL,
    WorkOrderStatusId int NULL,
    ProjectId int NULL,
    LocationId int NULL,
    CompanyId int NOT NULL,
    IsInvoiced bit NOT NULL DEFAULT 0,
    IsAdHoc bit NOT NULL DEFAULT 0,
    AdditionalInstructions nvarchar(250) NULL,
    PONumber nvarchar(50) NULL,
    Terms nvarchar(250) NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblIssue (
    IssueId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IssueName nvarchar(100) NULL,
    Description nvarchar(max) NULL,
    Response nvarchar(max) NULL,
    IssueDT datetime NULL,
    CloseDT datetime NULL,
    AssignTo nvarchar(100) NULL,
    StatusId int NULL,
    WorkOrderId int NULL,
    LocationId int NULL,
    CompanyId int NOT NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblInvoice (
    InvoiceId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    WorkOrderId int NULL,
    LocationId int NULL,
    BillingContactId int NULL,
    StatusId int NULL,
    CreateDT datetime NULL,
    DueDT datetime NULL,
    SentDT datetime NULL,
    Comment nvarchar(max) NULL,
    InvoiceNo nvarchar(10) NULL,
    TicketNo nvarchar(10) NULL,
    TaxPercent smallint NOT NULL DEFAULT 0,
    AdditionalFeeAmount money NOT NULL DEFAULT 0,
    AdditionalDiscountAmount money NOT NULL DEFAULT 0,
    WorkOrderTotalMaterialCost_CF money NOT NULL DEFAULT 0,
    WorkOrderTotalLaborCost_CF money NOT NULL DEFAULT 0,
    WorkOrderTotalCost_CF money NOT NULL DEFAULT 0,
    BalanceDue_CF money NOT NULL DEFAULT 0,
    IsAdHoc bit NOT NULL DEFAULT 0,
    CompanyId int NOT NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblPayment (
    PaymentId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    InvoiceId int NOT NULL,
    LocationId int NULL,
    CompanyId int NOT NULL,
    PaymentAmount money NOT NULL DEFAULT 0,
    PaymentDT datetime NULL,
    PaymentTypeId int NULL,
    PaymentNote nvarchar(max) NULL,
    CCName nvarchar(50) NULL,
    CCNumber nvarchar(50) NULL,
    CCExpireDT datetime NULL,
    CVV int NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
-- A call (CallDt: its date, as the date search compares it) with each of its locations, named and typed for the call lists and their filters.
CREATE VIEW rs_vwCall AS
SELECT c.CallId, CONVERT(date, c.CallDT) AS CallDt, c.Subject, c.Description, c.Response, c.CompanyId, c.CallTypeId,
       t.TypeName AS CallType, l.City, l.State, l.LocationName AS Location, l.LocationId, l.Zip, c.StatusId,
       s.StatusName AS Status
  FROM rs_tblCall c
  JOIN rs_tblCallLocation cl ON cl.CallId = c.CallId AND cl.CompanyId = c.CompanyId
  JOIN rs_tblLocation l ON l.LocationId = cl.LocationId
  LEFT JOIN rs_tblType t ON t.TypeId = c.CallTypeId
  LEFT JOIN rs_tblStatus s ON s.StatusID = c.StatusId
GO
-- The names of the locations that have calls (the call list's location filter).
CREATE VIEW rs_vwLocationWithCall AS
SELECT DISTINCT l.LocationName AS Location, l.CompanyId
  FROM rs_tblLocation l
  JOIN rs_tblCallLocation cl ON cl.LocationId = l.LocationId AND cl.CompanyId = l.CompanyId
GO
-- Saves a call (@CallId 0 adds one and links it to @LocationId when given); returns the CallId.
CREATE PROCEDURE rs_uspSaveCall
    @Subject nvarchar(150),
    @Description nvarchar(max),
    @Response nvarchar(max),
    @CallDT nvarchar(25),
    @StatusId int,
    @CallTypeId int,
    @CallId int,
    @CompanyId int,
    @CurrentUser nvarchar(25),
    @LocationId int = NULL
AS
BEGIN
    SET NOCOUNT ON
    IF ISNULL(@CallId, 0) = 0
    BEGIN
        INSERT INTO rs_tblCall (CallDT, Subject, Description, Response, CallTypeId, StatusId, CompanyId, Audit_CreateBy, Audit_CreateDt)
        VALUES (CONVERT(datetime, @CallDT), @Subject, @Description, @Response, @CallTypeId, @StatusId, @CompanyId, @CurrentUser, GETDATE())
        SET @CallId = SCOPE_IDENTITY()
        IF ISNULL(@LocationId, 0) > 0
            INSERT INTO rs_tblCallLocation (CallId, LocationId, CompanyId) VALUES (@CallId, @LocationId, @CompanyId)
        RETURN @CallId
    END
    UPDATE rs_tblCall
       SET CallDT = CONVERT(datetime, @CallDT), Subject = @Subject, Description = @Description, Response = @Response,
           CallTypeId = @CallTypeId, StatusId = @StatusId, Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE CallId = @CallId AND CompanyId = @CompanyId
    RETURN @CallId
END
GO
-- Saves a location (@LocationId 0 adds one and links it to @CallId when given); returns the LocationId.
CREATE PROCEDURE rs_uspSaveLocation
    @LocationName nvarchar(25),
    @Street nvarchar(25),
    @City nvarchar(25),
    @County nvarchar(15),
    @State nvarchar(15),
    @Zip nvarchar(15),
    @Note nvarchar(max),
    @Active bit = NULL,
    @LocationId int,
    @CompanyId int,
    @CurrentUser nvarchar(25),
    @CallId int = NULL
AS
BEGIN
    SET NOCOUNT ON
    IF ISNULL(@LocationId, 0) = 0
    BEGIN
        INSERT INTO rs_tblLocation (LocationName, Street, City, County, State, Zip, Note, Active, CompanyId, Audit_CreateBy, Audit_CreateDt)
        VALUES (@LocationName, @Street, @City, @County, @State, @Zip, @Note, ISNULL(@Active, 1), @CompanyId, @CurrentUser, GETDATE())
        SET @LocationId = SCOPE_IDENTITY()
    END
    ELSE
        UPDATE rs_tblLocation
           SET LocationName = @LocationName, Street = @Street, City = @City, County = @County, State = @State, Zip = @Zip,
               Note = @Note, Active = ISNULL(@Active, Active), Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
         WHERE LocationId = @LocationId AND CompanyId = @CompanyId
    IF ISNULL(@CallId, 0) > 0 AND NOT EXISTS (SELECT CallId FROM rs_tblCallLocation WHERE CallId = @CallId AND LocationId = @LocationId)
        INSERT INTO rs_tblCallLocation (CallId, LocationId, CompanyId) VALUES (@CallId, @LocationId, @CompanyId)
    RETURN @LocationId
END
GO
-- Saves a contact (@ContactId 0 adds one) and links it to @LocationId when given; returns the ContactId.
CREATE PROCEDURE rs_uspSaveContact
    @FirstName nvarchar(25),
    @MiddleName nvarchar(25),
    @LastName nvarchar(25),
    @Phone nvarchar(15),
    @Mobile nvarchar(15),
    @Fax nvarchar(15),
    @Email nvarchar(50),
    @Title nvarchar(25),
    @Note nvarchar(max),
    @Active bit = NULL,
    @BillingLocationId int,
    @ContactId int,
    @CompanyId int,
    @CurrentUser nvarchar(25),
    @LocationId int = NULL
AS
BEGIN
    SET NOCOUNT ON
    IF ISNULL(@ContactId, 0) = 0
    BEGIN
        INSERT INTO rs_tblContact (FirstName, MiddleName, LastName, Phone, Mobile, Fax, Email, Title, Note, Active, BillingLocationId, CompanyId, Audit_CreateBy, Audit_CreateDt)
        VALUES (@FirstName, @MiddleName, @LastName, @Phone, @Mobile, @Fax, @Email, @Title, @Note, ISNULL(@Active, 1), ISNULL(@BillingLocationId, 0), @CompanyId, @CurrentUser, GETDATE())
        SET @ContactId = SCOPE_IDENTITY()
    END
    ELSE
        UPDATE rs_tblContact
           SET FirstName = @FirstName, MiddleName = @MiddleName, LastName = @LastName, Phone = @Phone, Mobile = @Mobile,
               Fax = @Fax, Email = @Email, Title = @Title, Note = @Note, Active = ISNULL(@Active, Active),
               BillingLocationId = ISNULL(@BillingLocationId, 0), Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
         WHERE ContactId = @ContactId AND CompanyId = @CompanyId
    IF ISNULL(@LocationId, 0) > 0 AND NOT EXISTS (SELECT ContactId FROM rs_tblContactLocation WHERE ContactId = @ContactId AND LocationId = @LocationId)
        INSERT INTO rs_tblContactLocation (ContactId, LocationId, CompanyId) VALUES (@ContactId, @LocationId, @CompanyId)
    RETURN @ContactId
END
GO
-- Saves an appointment (@AppointmentId 0 adds one); returns the AppointmentID.
CREATE PROCEDURE rs_uspSaveAppointment
    @Subject nvarchar(250),
    @Description nvarchar(max),
    @Response nvarchar(max),
    @StartDT datetime = NULL,
    @EndDT datetime = NULL,
    @Location nvarchar(250),
    @AssignTo nvarchar(100),
    @AppointmentTypeID int,
    @LocationId int,
    @AppointmentId int,
    @CompanyId int,
    @CurrentUser nvarchar(25)
AS
BEGIN
    SET NOCOUNT ON
    IF ISNULL(@AppointmentId, 0) = 0
    BEGIN
        INSERT INTO rs_tblAppointment (LocationID, Subject, [Start], [End], Location, Description, Response, AssignTo, AppointmentTypeID, CompanyId, Audit_CreateBy, Audit_CreateDt)
        VALUES (ISNULL(@LocationId, 0), @Subject, @StartDT, @EndDT, @Location, @Description, @Response, @AssignTo, @AppointmentTypeID, @CompanyId, @CurrentUser, GETDATE())
        RETURN SCOPE_IDENTITY()
    END
    UPDATE rs_tblAppointment
       SET Subject = @Subject, [Start] = ISNULL(@StartDT, [Start]), [End] = ISNULL(@EndDT, [End]), Location = @Location,
           Description = @Description, Response = @Response, AssignTo = @AssignTo, AppointmentTypeID = @AppointmentTypeID,
           Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE AppointmentID = @AppointmentId AND CompanyId = @CompanyId
    RETURN @AppointmentId
END
GO
