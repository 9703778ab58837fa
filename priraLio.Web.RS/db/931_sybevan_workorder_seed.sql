-- SYBEVAN work-order seed: the work-order types and the estimate, work-order, task and issue statuses that the drop-downs load (company 1).
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Installation', 0, 'WORKORDER_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Repair', 0, 'WORKORDER_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Draft', 0, 'ESTIMATE_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Accepted', 0, 'ESTIMATE_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Open', 0, 'WORKORDER_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Completed', 0, 'WORKORDER_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Open', 0, 'TASK_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Done', 0, 'TASK_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Open', 0, 'ISSUE_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Closed', 0, 'ISSUE_CAT', 1)
GO
