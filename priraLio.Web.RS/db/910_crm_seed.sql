-- CRM seed: the account statuses, providers and products that the client pages' drop-downs load.
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Prospect', 1, 'ACCOUNT_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Active', 0, 'ACCOUNT_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Closed', 0, 'ACCOUNT_CAT', 1)
GO
INSERT INTO rs_tblProvider (ProviderName, CompanyId) VALUES ('Northwind Life', 1)
INSERT INTO rs_tblProvider (ProviderName, CompanyId) VALUES ('Contoso Annuity', 1)
GO
INSERT INTO rs_tblProduct (ProductName, ProviderID, CompanyID) VALUES ('Term Life 20', 1, 1)
INSERT INTO rs_tblProduct (ProductName, ProviderID, CompanyID) VALUES ('Whole Life', 1, 1)
INSERT INTO rs_tblProduct (ProductName, ProviderID, CompanyID) VALUES ('Fixed Annuity', 2, 1)
GO
INSERT INTO rs_tblActivityCode (ActivityCode, CompanyId) VALUES ('Phone Call', 1)
INSERT INTO rs_tblActivityCode (ActivityCode, CompanyId) VALUES ('Meeting', 1)
INSERT INTO rs_tblActivityCode (ActivityCode, CompanyId) VALUES ('Annual Review', 1)
GO
INSERT INTO rs_tblNewsLetter (CompanyId, Title, Description, IsTemplate, Audit_CreateBy, Audit_CreateDt)
VALUES (1, 'Monthly Template', '<h1>Monthly News</h1><p>Write the news here.</p>', 1, 'admin', GETDATE())
GO
