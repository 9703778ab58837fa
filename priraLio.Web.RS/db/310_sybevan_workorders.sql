-- SYBEVAN work orders: estimate and work-order tasks and parts, equipment checkouts, inventory, projects; their views and procedures.
CREATE TABLE rs_tblEstimateTask (
    TaskId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    EstimateId int NOT NULL,
    TaskName nvarchar(100) NULL,
    Description nvarchar(max) NULL,
    Response nvarchar(max) NULL,
    StartDT datetime NULL,
    EndDT datetime NULL,
    LaborCost money NULL,
    DiscountPercent smallint NULL,
    DiscountAmount money NULL,
    AssignTo nvarchar(100) NULL,
    LocationId int NULL,
    StatusId int NULL,
    CompanyId int NOT NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblWorkOrderTask (
    TaskId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    WorkOrderId int NOT NULL,
    TaskName nvarchar(100) NULL,
    Description nvarchar(max) NULL,
    Response nvarchar(max) NULL,
    StartDT datetime NULL,
    EndDT datetime NULL,
    LaborCost money NULL,
    DiscountPercent smallint NULL,
    DiscountAmount money NULL,
    AssignTo nvarchar(100) NULL,
    LocationId int NULL,
    StatusId int NULL,
    CompanyId int NOT NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblInventory (
    ProductId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ProductName nvarchar(100) NULL,
    QuantityPerUnit int NULL,
    UnitPrice money NOT NULL DEFAULT 0,
    UnitsInStock int NULL,
    UnitsOnOrder int NULL,
    ReorderLevel int NULL,
    ProductDesc nvarchar(max) NULL,
    Manufacture nvarchar(100) NULL,
    Discontinued bit NOT NULL DEFAULT 0,
    ModelNo nvarchar(25) NULL,
    SerialNo nvarchar(25) NULL,
    ProductCode nvarchar(25) NULL,
    ParentId int NULL,
    SupplierID int NULL,
    IsEquipment bit NOT NULL DEFAULT 0,
    CompanyId int NOT NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
CREATE TABLE rs_tblEstimatePart (
    EstimateProductId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    EstimateId int NOT NULL,
    ProductId int NOT NULL,
    Quantity int NOT NULL DEFAULT 0,
    UnitPrice money NOT NULL DEFAULT 0,
    CompanyId int NOT NULL
)
GO
CREATE TABLE rs_tblWorkOrderPart (
    WorkOrderProductId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    WorkOrderId int NOT NULL,
    ProductId int NOT NULL,
    Quantity int NOT NULL DEFAULT 0,
    UnitPrice money NOT NULL DEFAULT 0,
    InstallDate datetime NULL,
    CompanyId int NOT NULL
)
GO
CREATE TABLE rs_tblWorkOrderEquip (
    WorkOrderProductId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    WorkOrderId int NOT NULL,
    ProductId int NOT NULL,
    Quantity int NOT NULL DEFAULT 0,
    UnitPrice money NOT NULL DEFAULT 0,
    ReturnQty int NULL,
    IsReturned bit NOT NULL DEFAULT 0,
    CompanyId int NOT NULL
)
GO
-- Equipment is returned once its returned quantity reaches the checked-out quantity (the return stores ReturnQty only).
CREATE TRIGGER rs_trgWorkOrderEquipReturn ON rs_tblWorkOrderEquip AFTER UPDATE AS
BEGIN
    SET NOCOUNT ON
    UPDATE rs_tblWorkOrderEquip SET IsReturned = CASE WHEN ReturnQty >= Quantity THEN 1 ELSE 0 END
     WHERE WorkOrderProductId IN (SELECT WorkOrderProductId FROM inserted)
END
GO
CREATE TABLE rs_tblProject (
    ProjectId int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CompanyID int NOT NULL,
    LocationID int NULL
)
GO
-- An estimate with its location and status (the estimate report's header dataset vwEstimate).
CREATE VIEW vw_Estimate AS
SELECT e.EstimateId, e.WorkOrderName, e.Description, e.StartDT, e.EndDT, e.LaborCost, e.DiscountPercent, e.DiscountAmount,
       e.PONumber, e.Terms, e.AdditionalInstructions, e.BillingContactId, e.LocationId, e.CompanyId,
       l.LocationName, l.Street, l.City, l.State, l.Zip, s.StatusName AS Status
  FROM rs_tblEstimate e
  LEFT JOIN rs_tblLocation l ON l.LocationId = e.LocationId
  LEFT JOIN rs_tblStatus s ON s.StatusID = e.EstimateStatusId
GO
-- The lines of an estimate: its tasks (labour) and its parts (the estimate report's dataset vwEstimateItem).
CREATE VIEW vw_EstimateItem AS
SELECT t.EstimateId, t.CompanyId, 1 AS Quantity, t.TaskName AS Description, ISNULL(t.LaborCost, 0) AS Rate,
       ISNULL(t.LaborCost, 0) AS Amount
  FROM rs_tblEstimateTask t
UNION ALL
SELECT p.EstimateId, p.CompanyId, p.Quantity, i.ProductName AS Description, p.UnitPrice AS Rate, p.Quantity * p.UnitPrice AS Amount
  FROM rs_tblEstimatePart p
  JOIN rs_tblInventory i ON i.ProductId = p.ProductId
GO
-- An estimate's address for the map.
CREATE VIEW rs_vwMapEstimate AS
SELECT e.EstimateId, e.CompanyId, l.Street + ', ' + l.City + ', ' + l.State + ' ' + l.Zip AS Location, e.WorkOrderName, t.TypeName
  FROM rs_tblEstimate e
  JOIN rs_tblLocation l ON l.LocationId = e.LocationId
  LEFT JOIN rs_tblType t ON t.TypeId = e.WorkOrderTypeId
GO
-- A work order's address for the map.
CREATE VIEW rs_vwMapWorkOrder AS
SELECT w.WorkOrderId, w.CompanyId, l.Street + ', ' + l.City + ', ' + l.State + ' ' + l.Zip AS Location, w.AssignTo, w.WorkOrderName, t.TypeName
  FROM rs_tblWorkOrder w
  JOIN rs_tblLocation l ON l.LocationId = w.LocationId
  LEFT JOIN rs_tblType t ON t.TypeId = w.WorkOrderTypeId
GO
-- Saves an estimate (@EstimateId 0 adds one); returns the EstimateId.
CREATE PROCEDURE rs_uspSaveEstimate
    @WorkOrderName nvarchar(150),
    @Description nvarchar(max),
    @Response nvarchar(max),
    @StartDT datetime = NULL,
    @EndDT datetime = NULL,
    @LaborCost money,
    @DiscountPercent smallint,
    @DiscountAmount money,
    @AdditionalInstructions nvarchar(250),
    @Terms nvarchar(250),
    @PONumber nvarchar(50),
    @BillingContactId int,
    @WorkOrderTypeID int,
    @AppointmentTypeID int,
    @EstimateStatusId int,
    @ProjectId int,
    @EstimateId int,
    @LocationId int,
    @CompanyId int,
    @CurrentUser nvarchar(25),
    @EstimateAcceptedDT datetime = NULL
AS
BEGIN
    SET NOCOUNT ON
    IF ISNULL(@EstimateId, 0) = 0
    BEGIN
        INSERT INTO rs_tblEstimate (WorkOrderName, Description, Response, StartDT, EndDT, WorkOrderTypeId, AppointmentTypeId, LaborCost,
               DiscountPercent, DiscountAmount, BillingContactId, EstimateStatusId, ProjectId, LocationId, CompanyId, AdditionalInstructions,
               PONumber, Terms, EstimateAcceptedDT, Audit_CreateBy, Audit_CreateDt)
        VALUES (@WorkOrderName, @Description, @Response, @StartDT, @EndDT, @WorkOrderTypeID, @AppointmentTypeID, @LaborCost,
               @DiscountPercent, @DiscountAmount, @BillingContactId, @EstimateStatusId, @ProjectId, @LocationId, @CompanyId, @AdditionalInstructions,
               @PONumber, @Terms, @EstimateAcceptedDT, @CurrentUser, GETDATE())
        RETURN SCOPE_IDENTITY()
    END
    UPDATE rs_tblEstimate
       SET WorkOrderName = @WorkOrderName, Description = @Description, Response = @Response, StartDT = @StartDT, EndDT = @EndDT,
           WorkOrderTypeId = @WorkOrderTypeID, AppointmentTypeId = @AppointmentTypeID, LaborCost = @LaborCost,
           DiscountPercent = @DiscountPercent, DiscountAmount = @DiscountAmount, BillingContactId = @BillingContactId,
           EstimateStatusId = @EstimateStatusId, ProjectId = @ProjectId, AdditionalInstructions = @AdditionalInstructions,
           PONumber = @PONumber, Terms = @Terms, EstimateAcceptedDT = ISNULL(@EstimateAcceptedDT, EstimateAcceptedDT),
           Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE EstimateId = @EstimateId AND CompanyId = @CompanyId
    RETURN @EstimateId
END
GO
-- Deletes an estimate with its parts and tasks.
CREATE PROCEDURE rs_uspDeleteEstimate
    @companyid int,
    @Estimateid int
AS
BEGIN
    SET NOCOUNT ON
    DELETE FROM rs_tblEstimatePart WHERE EstimateId = @Estimateid AND CompanyId = @companyid
    DELETE FROM rs_tblEstimateTask WHERE EstimateId = @Estimateid AND CompanyId = @companyid
    DELETE FROM rs_tblEstimate WHERE EstimateId = @Estimateid AND CompanyId = @companyid
    RETURN @Estimateid
END
GO
-- Saves an estimate task (dates arrive as text; @TaskID 0 adds one); returns the TaskId.
CREATE PROCEDURE rs_uspSaveEstimateTask
    @TaskName nvarchar(100),
    @Description nvarchar(max),
    @Response nvarchar(max),
    @StartDT nvarchar(20),
    @EndDT nvarchar(20) = NULL,
    @LaborCost money,
    @DiscountPercent smallint,
    @DiscountAmount money,
    @TaskID int,
    @AssignTo nvarchar(100),
    @StatusId int,
    @EstimateId int,
    @LocationId int,
    @CompanyId int,
    @CurrentUser nvarchar(25)
AS
BEGIN
    SET NOCOUNT ON
    IF ISNULL(@TaskID, 0) = 0
    BEGIN
        INSERT INTO rs_tblEstimateTask (EstimateId, TaskName, Description, Response, StartDT, EndDT, LaborCost, DiscountPercent, DiscountAmount,
               AssignTo, LocationId, StatusId, CompanyId, Audit_CreateBy, Audit_CreateDt)
        VALUES (@EstimateId, @TaskName, @Description, @Response, CONVERT(datetime, NULLIF(@StartDT, '')), CONVERT(datetime, NULLIF(@EndDT, '')),
               @LaborCost, @DiscountPercent, @DiscountAmount, @AssignTo, @LocationId, @StatusId, @CompanyId, @CurrentUser, GETDATE())
        RETURN SCOPE_IDENTITY()
    END
    UPDATE rs_tblEstimateTask
       SET TaskName = @TaskName, Description = @Description, Response = @Response, StartDT = CONVERT(datetime, NULLIF(@StartDT, '')),
           EndDT = CONVERT(datetime, NULLIF(@EndDT, '')), LaborCost = @LaborCost, DiscountPercent = @DiscountPercent,
           DiscountAmount = @DiscountAmount, AssignTo = @AssignTo, StatusId = @StatusId, Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE TaskId = @TaskID AND CompanyId = @CompanyId
    RETURN @TaskID
END
GO
-- Copies an estimate into a new work order with its tasks and parts and marks it rolled; returns the new WorkOrderId (0 when already rolled).
CREATE PROCEDURE rs_uspPushEstimateToWorkOrder
    @EstimateId int,
    @CompanyId int,
    @CurrentUser nvarchar(25)
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @WorkOrderId int
    IF NOT EXISTS (SELECT 1 FROM rs_tblEstimate WHERE EstimateId = @EstimateId AND CompanyId = @CompanyId AND IsRolledIntoWorkOrder = 0)
        RETURN 0
    INSERT INTO rs_tblWorkOrder (EstimateId, WorkOrderName, Description, Response, StartDT, EndDT, WorkOrderTypeId, AppointmentTypeId, LaborCost,
           DiscountPercent, DiscountAmount, BillingContactId, ProjectId, LocationId, CompanyId, AdditionalInstructions, PONumber, Terms,
           Audit_CreateBy, Audit_CreateDt)
    SELECT EstimateId, WorkOrderName, Description, Response, StartDT, EndDT, WorkOrderTypeId, AppointmentTypeId, LaborCost,
           DiscountPercent, DiscountAmount, BillingContactId, ProjectId, LocationId, CompanyId, AdditionalInstructions, PONumber, Terms,
           @CurrentUser, GETDATE()
      FROM rs_tblEstimate WHERE EstimateId = @EstimateId AND CompanyId = @CompanyId
    SET @WorkOrderId = SCOPE_IDENTITY()
    INSERT INTO rs_tblWorkOrderTask (WorkOrderId, TaskName, Description, Response, StartDT, EndDT, LaborCost, DiscountPercent, DiscountAmount,
           AssignTo, LocationId, StatusId, CompanyId, Audit_CreateBy, Audit_CreateDt)
    SELECT @WorkOrderId, TaskName, Description, Response, StartDT, EndDT, LaborCost, DiscountPercent, DiscountAmount,
           AssignTo, LocationId, StatusId, CompanyId, @CurrentUser, GETDATE()
      FROM rs_tblEstimateTask WHERE EstimateId = @EstimateId AND CompanyId = @CompanyId
    INSERT INTO rs_tblWorkOrderPart (WorkOrderId, ProductId, Quantity, UnitPrice, CompanyId)
    SELECT @WorkOrderId, ProductId, Quantity, UnitPrice, CompanyId
      FROM rs_tblEstimatePart WHERE EstimateId = @EstimateId AND CompanyId = @CompanyId
    UPDATE rs_tblEstimate SET IsRolledIntoWorkOrder = 1, Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE EstimateId = @EstimateId AND CompanyId = @CompanyId
    RETURN @WorkOrderId
END
GO
-- Puts a work order on the scheduler: adds its appointment (subject = work order name) unless one is there already.
CREATE PROCEDURE rs_uspPushWorkOrderToScheduler
    @WorkOrderId int,
    @CompanyId int,
    @CurrentUser nvarchar(25) = NULL
AS
BEGIN
    SET NOCOUNT ON
    INSERT INTO rs_tblAppointment (LocationID, Subject, [Start], [End], Location, Description, AssignTo, AppointmentTypeID, CompanyId, Audit_CreateBy, Audit_CreateDt)
    SELECT w.LocationId, w.WorkOrderName, w.StartDT, w.EndDT, l.LocationName, w.Description, w.AssignTo, w.AppointmentTypeId, w.CompanyId, @CurrentUser, GETDATE()
      FROM rs_tblWorkOrder w
      JOIN rs_tblLocation l ON l.LocationId = w.LocationId
     WHERE w.WorkOrderId = @WorkOrderId AND w.CompanyId = @CompanyId AND w.StartDT IS NOT NULL
       AND NOT EXISTS (SELECT 1 FROM rs_tblAppointment a
                        WHERE a.CompanyId = w.CompanyId AND a.LocationID = w.LocationId AND a.Subject = w.WorkOrderName AND a.[Start] = w.StartDT)
    RETURN @WorkOrderId
END
GO
-- Undoes a roll-in: deletes the work order with its tasks and parts and makes its estimate open again; returns the EstimateId.
CREATE PROCEDURE rs_uspRollbackWorkOrderToEstimate
    @WorkOrderId int,
    @CompanyId int
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @EstimateId int
    SELECT @EstimateId = EstimateId FROM rs_tblWorkOrder WHERE WorkOrderId = @WorkOrderId AND CompanyId = @CompanyId
    IF ISNULL(@EstimateId, 0) = 0
        RETURN 0
    DELETE FROM rs_tblWorkOrderTask WHERE WorkOrderId = @WorkOrderId AND CompanyId = @CompanyId
    DELETE FROM rs_tblWorkOrderPart WHERE WorkOrderId = @WorkOrderId AND CompanyId = @CompanyId
    DELETE FROM rs_tblWorkOrder WHERE WorkOrderId = @WorkOrderId AND CompanyId = @CompanyId
    UPDATE rs_tblEstimate SET IsRolledIntoWorkOrder = 0 WHERE EstimateId = @EstimateId AND CompanyId = @CompanyId
    RETURN @EstimateId
END
GO
-- Saves a work order (@WorkOrderId 0 adds one); returns the WorkOrderId.
CREATE PROCEDURE rs_uspSaveWorkOrder
    @WorkOrderName nvarchar(150),
    @Description nvarchar(max) = NULL,
    @Response nvarchar(max) = NULL,
    @StartDT datetime = NULL,
    @EndDT datetime = NULL,
    @LaborCost money,
    @DiscountPercent smallint = 0,
    @DiscountAmount money = 0,
    @DepositAmount money = 0,
    @AssignTo nvarchar(100) = NULL,
    @AdditionalInstructions nvarchar(250),
    @Terms nvarchar(250),
    @PONumber nvarchar(50),
    @BillingContactId int,
    @WorkOrderTypeId int = NULL,
    @AppointmentTypeId int = NULL,
    @WorkOrderStatusId int = NULL,
    @WorkOrderId int = 0,
    @ProjectId int = NULL,
    @LocationId int,
    @CompanyId int,
    @InvoiceNo nvarchar(10),
    @TicketNo nvarchar(10) = NULL,
    @CurrentUser nvarchar(25),
    @IsAdHoc bit = 0,
    @IsInvoiced bit = 0
AS
BEGIN
    SET NOCOUNT ON
    IF ISNULL(@WorkOrderId, 0) = 0
    BEGIN
        INSERT INTO rs_tblWorkOrder (WorkOrderName, Description, Response, StartDT, EndDT, WorkOrderTypeId, AppointmentTypeId, InvoiceNo, TicketNo,
               AssignTo, LaborCost, DiscountPercent, DiscountAmount, DepositAmount, BillingContactId, WorkOrderStatusId, ProjectId, LocationId,
               CompanyId, IsInvoiced, IsAdHoc, AdditionalInstructions, PONumber, Terms, Audit_CreateBy, Audit_CreateDt)
        VALUES (@WorkOrderName, @Description, @Response, @StartDT, @EndDT, @WorkOrderTypeId, @AppointmentTypeId, @InvoiceNo, @TicketNo,
               @AssignTo, @LaborCost, @DiscountPercent, @DiscountAmount, @DepositAmount, @BillingContactId, @WorkOrderStatusId, @ProjectId, @LocationId,
               @CompanyId, @IsInvoiced, @IsAdHoc, @AdditionalInstructions, @PONumber, @Terms, @CurrentUser, GETDATE())
        RETURN SCOPE_IDENTITY()
    END
    UPDATE rs_tblWorkOrder
       SET WorkOrderName = @WorkOrderName, Description = @Description, Response = @Response, StartDT = @StartDT, EndDT = @EndDT,
           WorkOrderTypeId = @WorkOrderTypeId, AppointmentTypeId = @AppointmentTypeId, InvoiceNo = @InvoiceNo, TicketNo = ISNULL(@TicketNo, TicketNo),
           AssignTo = @AssignTo, LaborCost = @LaborCost, DiscountPercent = @DiscountPercent, DiscountAmount = @DiscountAmount,
           DepositAmount = @DepositAmount, BillingContactId = @BillingContactId, WorkOrderStatusId = @WorkOrderStatusId, ProjectId = @ProjectId,
           AdditionalInstructions = @AdditionalInstructions, PONumber = @PONumber, Terms = @Terms,
           Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE WorkOrderId = @WorkOrderId AND CompanyId = @CompanyId
    RETURN @WorkOrderId
END
GO
-- Deletes a work order with its tasks, parts, equipment and issues.
CREATE PROCEDURE rs_uspDeleteWorkOrder
    @companyid int,
    @WorkOrderid int
AS
BEGIN
    SET NOCOUNT ON
    DELETE FROM rs_tblWorkOrderTask WHERE WorkOrderId = @WorkOrderid AND CompanyId = @companyid
    DELETE FROM rs_tblWorkOrderPart WHERE WorkOrderId = @WorkOrderid AND CompanyId = @companyid
    DELETE FROM rs_tblWorkOrderEquip WHERE WorkOrderId = @WorkOrderid AND CompanyId = @companyid
    DELETE FROM rs_tblIssue WHERE WorkOrderId = @WorkOrderid AND CompanyId = @companyid
    DELETE FROM rs_tblWorkOrder WHERE WorkOrderId = @WorkOrderid AND CompanyId = @companyid
    RETURN @WorkOrderid
END
GO
-- Saves a work-order task (@TaskID 0 adds one); returns the TaskId.
CREATE PROCEDURE rs_uspSaveWorkOrderTask
    @TaskName nvarchar(100),
    @Description nvarchar(max) = NULL,
    @Response nvarchar(max) = NULL,
    @StartDT datetime = NULL,
    @EndDT datetime = NULL,
    @LaborCost money,
    @DiscountPercent smallint = 0,
    @DiscountAmount money = 0,
    @TaskID int = 0,
    @AssignTo nvarchar(100) = NULL,
    @StatusId int = NULL,
    @WorkOrderId int,
    @LocationId int,
    @CompanyId int,
    @CurrentUser nvarchar(25)
AS
BEGIN
    SET NOCOUNT ON
    IF ISNULL(@TaskID, 0) = 0
    BEGIN
        INSERT INTO rs_tblWorkOrderTask (WorkOrderId, TaskName, Description, Response, StartDT, EndDT, LaborCost, DiscountPercent, DiscountAmount,
               AssignTo, LocationId, StatusId, CompanyId, Audit_CreateBy, Audit_CreateDt)
        VALUES (@WorkOrderId, @TaskName, @Description, @Response, @StartDT, @EndDT, @LaborCost, @DiscountPercent, @DiscountAmount,
               @AssignTo, @LocationId, @StatusId, @CompanyId, @CurrentUser, GETDATE())
        RETURN SCOPE_IDENTITY()
    END
    UPDATE rs_tblWorkOrderTask
       SET TaskName = @TaskName, Description = @Description, Response = @Response, StartDT = @StartDT, EndDT = @EndDT, LaborCost = @LaborCost,
           DiscountPercent = @DiscountPercent, DiscountAmount = @DiscountAmount, AssignTo = @AssignTo, StatusId = @StatusId,
           Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE TaskId = @TaskID AND CompanyId = @CompanyId
    RETURN @TaskID
END
GO
-- Saves an issue of a work order (dates arrive as text; @IssueID 0 adds one); returns the IssueId.
CREATE PROCEDURE rs_uspSaveIssue
    @IssueName nvarchar(100),
    @Description nvarchar(max),
    @Response nvarchar(max),
    @IssueDT nvarchar(20),
    @CloseDT nvarchar(20) = NULL,
    @IssueID int,
    @AssignTo nvarchar(100),
    @StatusId int,
    @WorkOrderId int,
    @LocationId int,
    @CompanyId int,
    @CurrentUser nvarchar(25)
AS
BEGIN
    SET NOCOUNT ON
    IF ISNULL(@IssueID, 0) = 0
    BEGIN
        INSERT INTO rs_tblIssue (IssueName, Description, Response, IssueDT, CloseDT, AssignTo, StatusId, WorkOrderId, LocationId, CompanyId,
               Audit_CreateBy, Audit_CreateDt)
        VALUES (@IssueName, @Description, @Response, CONVERT(datetime, NULLIF(@IssueDT, '')), CONVERT(datetime, NULLIF(@CloseDT, '')), @AssignTo,
               @StatusId, @WorkOrderId, @LocationId, @CompanyId, @CurrentUser, GETDATE())
        RETURN SCOPE_IDENTITY()
    END
    UPDATE rs_tblIssue
       SET IssueName = @IssueName, Description = @Description, Response = @Response, IssueDT = CONVERT(datetime, NULLIF(@IssueDT, '')),
           CloseDT = CONVERT(datetime, NULLIF(@CloseDT, '')), AssignTo = @AssignTo, StatusId = @StatusId,
           Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE IssueId = @IssueID AND CompanyId = @CompanyId
    RETURN @IssueID
END
GO
-- Saves an inventory item, part or equipment (@ProductId 0 adds one); returns the ProductId.
CREATE PROCEDURE rs_uspSaveInventory
    @ProductName nvarchar(100),
    @Manufacture nvarchar(100),
    @ModelNo nvarchar(25),
    @SerialNo nvarchar(25),
    @ProductCode nvarchar(25),
    @ProductDesc nvarchar(max),
    @QuantityPerUnit int,
    @UnitPrice money,
    @UnitsInStock int,
    @UnitsOnOrder int,
    @ReorderLevel int,
    @ParentId int,
    @SupplierId int,
    @ProductId int,
    @CompanyId int,
    @Discontinued bit,
    @IsEquipment bit,
    @CurrentUser nvarchar(25)
AS
BEGIN
    SET NOCOUNT ON
    IF ISNULL(@ProductId, 0) = 0
    BEGIN
        INSERT INTO rs_tblInventory (ProductName, QuantityPerUnit, UnitPrice, UnitsInStock, UnitsOnOrder, ReorderLevel, ProductDesc, Manufacture,
               Discontinued, ModelNo, SerialNo, ProductCode, ParentId, SupplierID, IsEquipment, CompanyId, Audit_CreateBy, Audit_CreateDt)
        VALUES (@ProductName, @QuantityPerUnit, ISNULL(@UnitPrice, 0), @UnitsInStock, @UnitsOnOrder, @ReorderLevel, @ProductDesc, @Manufacture,
               ISNULL(@Discontinued, 0), @ModelNo, @SerialNo, @ProductCode, @ParentId, @SupplierId, ISNULL(@IsEquipment, 0), @CompanyId, @CurrentUser, GETDATE())
        RETURN SCOPE_IDENTITY()
    END
    UPDATE rs_tblInventory
       SET ProductName = @ProductName, QuantityPerUnit = @QuantityPerUnit, UnitPrice = ISNULL(@UnitPrice, 0), UnitsInStock = @UnitsInStock,
           UnitsOnOrder = @UnitsOnOrder, ReorderLevel = @ReorderLevel, ProductDesc = @ProductDesc, Manufacture = @Manufacture,
           Discontinued = ISNULL(@Discontinued, 0), ModelNo = @ModelNo, SerialNo = @SerialNo, ProductCode = @ProductCode, ParentId = @ParentId,
           SupplierID = @SupplierId, IsEquipment = ISNULL(@IsEquipment, 0), Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE ProductId = @ProductId AND CompanyId = @CompanyId
    RETURN @ProductId
END
GO
-- Saves an invoice of a work order (@InvoiceId 0 adds one) and works out its material, labour and total costs and the balance due; returns the InvoiceId.
CREATE PROCEDURE rs_uspSaveInvoice
    @Comment nvarchar(max) = NULL,
    @AdditionalDiscountAmount money = 0,
    @AdditionalFeeAmount money = 0,
    @TaxPercent smallint = 0,
    @CreateDT datetime = NULL,
    @DueDT datetime = NULL,
    @SentDT datetime = NULL,
    @StatusId int = NULL,
    @InvoiceId int = 0,
    @WorkOrderId int,
    @LocationId int,
    @CompanyId int,
    @InvoiceNo nvarchar(10) = NULL,
    @TicketNo nvarchar(10) = NULL,
    @CurrentUser nvarchar(25),
    @IsAdHoc bit = 0
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @Material money
    DECLARE @Labor money
    DECLARE @Deposit money
    DECLARE @Total money
    SELECT @Material = ISNULL(SUM(Quantity * UnitPrice), 0) FROM rs_tblWorkOrderPart WHERE WorkOrderId = @WorkOrderId AND CompanyId = @CompanyId
    SELECT @Labor = ISNULL(SUM(ISNULL(LaborCost, 0) - ISNULL(DiscountAmount, 0)), 0) FROM rs_tblWorkOrderTask WHERE WorkOrderId = @WorkOrderId AND CompanyId = @CompanyId
    SELECT @Labor = @Labor + ISNULL(LaborCost, 0) - ISNULL(DiscountAmount, 0), @Deposit = ISNULL(DepositAmount, 0)
      FROM rs_tblWorkOrder WHERE WorkOrderId = @WorkOrderId AND CompanyId = @CompanyId
    SET @Total = @Material + @Labor
    IF ISNULL(@InvoiceId, 0) = 0
    BEGIN
        INSERT INTO rs_tblInvoice (WorkOrderId, LocationId, BillingContactId, StatusId, CreateDT, DueDT, SentDT, Comment, InvoiceNo, TicketNo, TaxPercent,
               AdditionalFeeAmount, AdditionalDiscountAmount, WorkOrderTotalMaterialCost_CF, WorkOrderTotalLaborCost_CF, WorkOrderTotalCost_CF,
               BalanceDue_CF, IsAdHoc, CompanyId, Audit_CreateBy, Audit_CreateDt)
        SELECT @WorkOrderId, @LocationId, w.BillingContactId, @StatusId, ISNULL(@CreateDT, GETDATE()), @DueDT, @SentDT, @Comment,
               ISNULL(@InvoiceNo, w.InvoiceNo), ISNULL(@TicketNo, w.TicketNo), ISNULL(@TaxPercent, 0), ISNULL(@AdditionalFeeAmount, 0),
               ISNULL(@AdditionalDiscountAmount, 0), @Material, @Labor, @Total,
               @Total * (100 + ISNULL(@TaxPercent, 0)) / 100 + ISNULL(@AdditionalFeeAmount, 0) - ISNULL(@AdditionalDiscountAmount, 0) - ISNULL(@Deposit, 0),
               ISNULL(@IsAdHoc, 0), @CompanyId, @CurrentUser, GETDATE()
          FROM rs_tblWorkOrder w WHERE w.WorkOrderId = @WorkOrderId AND w.CompanyId = @CompanyId
        RETURN SCOPE_IDENTITY()
    END
    UPDATE rs_tblInvoice
       SET StatusId = @StatusId, CreateDT = ISNULL(@CreateDT, CreateDT), DueDT = @DueDT, SentDT = @SentDT, Comment = @Comment,
           InvoiceNo = ISNULL(@InvoiceNo, InvoiceNo), TicketNo = ISNULL(@TicketNo, TicketNo), TaxPercent = ISNULL(@TaxPercent, 0),
           AdditionalFeeAmount = ISNULL(@AdditionalFeeAmount, 0), AdditionalDiscountAmount = ISNULL(@AdditionalDiscountAmount, 0),
           WorkOrderTotalMaterialCost_CF = @Material, WorkOrderTotalLaborCost_CF = @Labor, WorkOrderTotalCost_CF = @Total,
           BalanceDue_CF = @Total * (100 + ISNULL(@TaxPercent, 0)) / 100 + ISNULL(@AdditionalFeeAmount, 0) - ISNULL(@AdditionalDiscountAmount, 0) - ISNULL(@Deposit, 0) - (SELECT ISNULL(SUM(PaymentAmount), 0) FROM rs_tblPayment WHERE InvoiceId = @InvoiceId AND CompanyId = @CompanyId),
           Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE InvoiceId = @InvoiceId AND CompanyId = @CompanyId
    RETURN @InvoiceId
END
GO
