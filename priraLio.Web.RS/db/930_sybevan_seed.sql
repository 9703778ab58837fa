-- SYBEVAN seed rows: the call types and statuses and the visit types that the call and appointment drop-downs of company 1 load.
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Service Request', 0, 'CALL_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Complaint', 0, 'CALL_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Open', 0, 'CALL_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Closed', 0, 'CALL_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Service Visit', 0, 'SCHEDULE_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Inspection', 0, 'SCHEDULE_CAT', 1)
GO
