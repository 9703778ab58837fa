-- CRM schema: clients and their accounts, insurance providers and products, account orders, and the downline procedure.
CREATE TABLE rs_tblClient (
    ClientID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    AccountID AS CONVERT(nvarchar(15), ClientID),
    AgentID int NOT NULL,
    CompanyID int NOT NULL,
    FirstName nvarchar(25) NULL,
    MiddleName nvarchar(25) NULL,
    LastName nvarchar(25) NULL,
    Title nvarchar(25) NULL,
    Email nvarchar(50) NULL,
    Phone nvarchar(15) NULL,
    Mobile nvarchar(15) NULL,
    Fax nvarchar(15) NULL,
    AccountOwner nvarchar(50) NULL,
    InsuredAnnuitantName nvarchar(50) NULL,
    AccountNumber nvarchar(15) NULL,
    AccountType nvarchar(20) NULL,
    PersonalFinancialStrategy nvarchar(250) NULL,
    AnnualStatement nvarchar(50) NULL,
    AccountStatus int NULL,
    AnnualIncome int NULL,
    AnnualReviewMonth nvarchar(20) NULL,
    AccountNumberField nvarchar(15) NULL,
    NumEmployees int NULL,
    BillingStreet nvarchar(100) NULL,
    ShippingStreet nvarchar(100) NULL,
    BillingCity nvarchar(50) NULL,
    ShippingCity nvarchar(50) NULL,
    BillingState nvarchar(30) NULL,
    ShippingState nvarchar(30) NULL,
    BillingZipCode nvarchar(15) NULL,
    ShippingZipCode nvarchar(15) NULL,
    BillingCountry nvarchar(50) NULL,
    ShippingCountry nvarchar(50) NULL,
    DescriptionInfo nvarchar(max) NULL,
    Note nvarchar(max) NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL,
    -- A client has a first and a last name (the create-client form requires both).
    CONSTRAINT CK_rs_tblClient_Name CHECK (LEN(FirstName) > 0 AND LEN(LastName) > 0)
)
GO
CREATE TABLE rs_tblProvider (
    ProviderID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ProviderName nvarchar(100) NOT NULL,
    CompanyId int NOT NULL
)
GO
CREATE TABLE rs_tblProduct (
    ProductID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ProductName nvarchar(100) NOT NULL,
    ProviderID int NOT NULL,
    CompanyID int NOT NULL
)
GO
CREATE TABLE rs_tblAccountOrder (
    AccountOrderID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    AccountID nvarchar(15) NOT NULL,
    ProductID int NOT NULL,
    CompanyID int NOT NULL,
    ContractNum nvarchar(15) NULL,
    IsQualified nvarchar(6) NULL,
    DeliveryDate datetime NULL,
    ApplicationDate datetime NULL,
    IssueDate datetime NULL,
    Audit_CreateBy nvarchar(25) NULL,
    Audit_CreateDt datetime NULL,
    Audit_UpdateBy nvarchar(25) NULL,
    Audit_UpdateDt datetime NULL
)
GO
-- The account ids of the clients of an agent and of every agent below him in the ReportsTo tree.
CREATE PROCEDURE rs_uspGetAllAccountIDFromMyDownline
    @EmployeeId int,
    @CompanyId int
AS
BEGIN
    WITH Downline (EmployeeID) AS (
        SELECT EmployeeID FROM rs_tblEmployee WHERE EmployeeID = @EmployeeId AND CompanyID = @CompanyId
        UNION ALL
        SELECT e.EmployeeID FROM rs_tblEmployee e INNER JOIN Downline d ON e.ReportsTo = d.EmployeeID
        WHERE e.CompanyID = @CompanyId AND e.EmployeeID <> e.ReportsTo
    )
    SELECT c.AccountID FROM rs_tblClient c INNER JOIN Downline d ON c.AgentID = d.EmployeeID
    WHERE c.CompanyID = @CompanyId
END
GO
