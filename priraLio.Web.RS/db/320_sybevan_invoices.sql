-- SYBEVAN invoices schema: company announcements, the invoice views of the preview and the invoice report, invoice delete and payment save, the triggers that keep the balance and the invoiced flag when a payment or an invoice goes (the payment table stands in 300_sybevan.sql, beside the invoice table).
-- A company announcement on the announcement board (SYBEVAN/Telerik/Announcement.aspx), with its colour as a packed ARGB integer.
CREATE TABLE rs_tblAnnouncement (
    AnnouncementID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Subject nvarchar(250) NULL,
    [Start] datetime NULL,
    [End] datetime NULL,
    Description nvarchar(max) NULL,
    AppointmentColor nvarchar(12) NULL,
    CompanyId int NOT NULL
)
GO
-- An invoice with its work order's terms and the billing contact's e-mail (the preview and the report's dataset vwWorkOrderInvoice).
CREATE VIEW vw_WorkOrderInvoice AS
SELECT i.InvoiceId, i.WorkOrderId, ISNULL(i.LocationId, 0) AS LocationId, i.CompanyId, i.InvoiceNo, i.TicketNo, w.PONumber, c.Email,
       i.CreateDT, i.DueDT AS DueDt, w.WorkOrderName, w.AdditionalInstructions, w.Terms, ISNULL(i.BillingContactId, 0) AS BillingContactId,
       c.FirstName + ' ' + c.LastName AS BillingContact, s.StatusName AS Status,
       i.TaxPercent, i.WorkOrderTotalCost_CF * i.TaxPercent / 100 AS TaxAmount_CF, i.AdditionalFeeAmount,
       i.WorkOrderTotalCost_CF AS SubTotal, i.AdditionalDiscountAmount, ISNULL(w.DepositAmount, 0) AS DepositAmount, i.BalanceDue_CF,
       l.LocationName, l.Street, l.City, l.State, l.Zip
  FROM rs_tblInvoice i
  JOIN rs_tblWorkOrder w ON w.WorkOrderId = i.WorkOrderId
  LEFT JOIN rs_tblContact c ON c.ContactId = i.BillingContactId
  LEFT JOIN rs_tblStatus s ON s.StatusID = i.StatusId
  LEFT JOIN rs_tblLocation l ON l.LocationId = i.LocationId
GO
-- The lines of a work order's invoice: the work order's own labour, its tasks and its parts (dataset vwWorkOrderInvoiceItem).
CREATE VIEW vw_WorkOrderInvoiceItem AS
SELECT w.WorkOrderId, w.CompanyId, 1 AS Quantity, w.WorkOrderName, ISNULL(w.LaborCost, 0) - ISNULL(w.DiscountAmount, 0) AS Rate,
       ISNULL(w.LaborCost, 0) - ISNULL(w.DiscountAmount, 0) AS LaborCost
  FROM rs_tblWorkOrder w
 WHERE ISNULL(w.LaborCost, 0) <> 0
UNION ALL
SELECT t.WorkOrderId, t.CompanyId, 1 AS Quantity, t.TaskName AS WorkOrderName, ISNULL(t.LaborCost, 0) - ISNULL(t.DiscountAmount, 0) AS Rate,
       ISNULL(t.LaborCost, 0) - ISNULL(t.DiscountAmount, 0) AS LaborCost
  FROM rs_tblWorkOrderTask t
UNION ALL
SELECT p.WorkOrderId, p.CompanyId, p.Quantity, i.ProductName AS WorkOrderName, p.UnitPrice AS Rate, p.Quantity * p.UnitPrice AS LaborCost
  FROM rs_tblWorkOrderPart p
  JOIN rs_tblInventory i ON i.ProductId = p.ProductId
GO
-- Deletes an invoice of the company with its payments and marks its work order as not invoiced; returns 1, or 0 when there is no such invoice.
CREATE PROCEDURE rs_uspDeleteInvoiceByID
    @companyid int,
    @invoiceid int
AS
BEGIN
    SET NOCOUNT ON
    DECLARE @WorkOrderId int
    SELECT @WorkOrderId = WorkOrderId FROM rs_tblInvoice WHERE InvoiceId = @invoiceid AND CompanyId = @companyid
    IF @WorkOrderId IS NULL
        RETURN 0
    DELETE FROM rs_tblPayment WHERE InvoiceId = @invoiceid AND CompanyId = @companyid
    DELETE FROM rs_tblInvoice WHERE InvoiceId = @invoiceid AND CompanyId = @companyid
    UPDATE rs_tblWorkOrder SET IsInvoiced = 0 WHERE WorkOrderId = @WorkOrderId AND CompanyId = @companyid
    RETURN 1
END
GO
-- Saves a payment of an invoice (@PaymentId 0 adds one) and takes the invoice's payments off its balance due; returns the PaymentId.
CREATE PROCEDURE rs_uspSavePayment
    @PaymentId int = 0,
    @InvoiceId int,
    @LocationId int = NULL,
    @CompanyId int,
    @PaymentDT datetime = NULL,
    @CCExpireDT datetime = NULL,
    @PaymentNote nvarchar(max) = NULL,
    @PaymentAmount money = 0,
    @PaymentTypeId int = NULL,
    @CCName nvarchar(50) = NULL,
    @CCNumber nvarchar(50) = NULL,
    @CVV int = NULL,
    @CurrentUser nvarchar(25)
AS
BEGIN
    SET NOCOUNT ON
    IF ISNULL(@PaymentId, 0) = 0
    BEGIN
        INSERT INTO rs_tblPayment (InvoiceId, LocationId, CompanyId, PaymentAmount, PaymentDT, PaymentTypeId, PaymentNote, CCName, CCNumber,
               CCExpireDT, CVV, Audit_CreateBy, Audit_CreateDt)
        VALUES (@InvoiceId, @LocationId, @CompanyId, ISNULL(@PaymentAmount, 0), @PaymentDT, @PaymentTypeId, @PaymentNote, @CCName, @CCNumber,
               @CCExpireDT, @CVV, @CurrentUser, GETDATE())
        SET @PaymentId = SCOPE_IDENTITY()
    END
    ELSE
        UPDATE rs_tblPayment
           SET PaymentAmount = ISNULL(@PaymentAmount, 0), PaymentDT = @PaymentDT, PaymentTypeId = @PaymentTypeId, PaymentNote = @PaymentNote,
               CCName = @CCName, CCNumber = @CCNumber, CCExpireDT = @CCExpireDT, CVV = @CVV, Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
         WHERE PaymentId = @PaymentId AND InvoiceId = @InvoiceId AND CompanyId = @CompanyId
    UPDATE rs_tblInvoice
       SET BalanceDue_CF = WorkOrderTotalCost_CF * (100 + TaxPercent) / 100 + AdditionalFeeAmount - AdditionalDiscountAmount
           - ISNULL((SELECT w.DepositAmount FROM rs_tblWorkOrder w WHERE w.WorkOrderId = rs_tblInvoice.WorkOrderId), 0)
           - (SELECT ISNULL(SUM(p.PaymentAmount), 0) FROM rs_tblPayment p WHERE p.InvoiceId = @InvoiceId AND p.CompanyId = @CompanyId)
     WHERE InvoiceId = @InvoiceId AND CompanyId = @CompanyId
    RETURN @PaymentId
END
GO
-- A payment deleted: its invoice's balance due is worked out again as rs_uspSavePayment does.
CREATE TRIGGER rs_trgPaymentDelete ON rs_tblPayment AFTER DELETE AS
BEGIN
    SET NOCOUNT ON
    UPDATE rs_tblInvoice
       SET BalanceDue_CF = WorkOrderTotalCost_CF * (100 + TaxPercent) / 100 + AdditionalFeeAmount - AdditionalDiscountAmount
           - ISNULL((SELECT w.DepositAmount FROM rs_tblWorkOrder w WHERE w.WorkOrderId = rs_tblInvoice.WorkOrderId), 0)
           - (SELECT ISNULL(SUM(p.PaymentAmount), 0) FROM rs_tblPayment p WHERE p.InvoiceId = rs_tblInvoice.InvoiceId AND p.CompanyId = rs_tblInvoice.CompanyId)
     WHERE InvoiceId IN (SELECT InvoiceId FROM deleted)
END
GO
-- An invoice deleted: its work order is no longer invoiced, as rs_uspDeleteInvoiceByID leaves it.
CREATE TRIGGER rs_trgInvoiceDelete ON rs_tblInvoice AFTER DELETE AS
BEGIN
    SET NOCOUNT ON
    UPDATE rs_tblWorkOrder SET IsInvoiced = 0 WHERE WorkOrderId IN (SELECT WorkOrderId FROM deleted)
END
GO
