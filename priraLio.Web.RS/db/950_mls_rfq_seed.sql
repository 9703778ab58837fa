-- Seed rows of MLS and RFQ: the MLS types and statuses and the industry types that their drop-downs and lists load.
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('For Sale', 0, 'MLS_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('For Lease', 0, 'MLS_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('For Sale or Lease', 0, 'MLS_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Monthly', 0, 'HOATERM_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Yearly', 0, 'HOATERM_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Construction', 0, 'INDUSTRY_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Landscaping', 0, 'INDUSTRY_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Plumbing', 0, 'INDUSTRY_CAT', 1)
GO
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Active', 1, 'MLS_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Sold', 0, 'MLS_CAT', 1)
GO
