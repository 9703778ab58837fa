-- SYBEVAN invoice seed: the invoice statuses and payment types that the drop-downs load (company 1).
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Open', 0, 'INVOICE_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Paid', 0, 'INVOICE_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Cash', 0, 'PAYMENT_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Check', 0, 'PAYMENT_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Credit Card', 0, 'PAYMENT_CAT', 1)
GO
