-- PRM seed rows: the property, feature, lease-term and charge types, lease statuses and charge and activity codes the drop-downs load.
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Single Family', 0, 'PROPERTY_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Condominium', 0, 'PROPERTY_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Town House', 0, 'PROPERTY_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Appliance', 0, 'FEATURE_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Parking', 0, 'FEATURE_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Month To Month', 0, 'LEASETERM_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('12 Months', 0, 'LEASETERM_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Charge', 0, 'CHARGE_CAT', 1)
INSERT INTO rs_tblType (TypeName, IsSelected, Category, CompanyID) VALUES ('Credit', 0, 'CHARGE_CAT', 1)
GO
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Active', 0, 'LEASE_CAT', 1)
INSERT INTO rs_tblStatus (StatusName, IsSelected, Category, CompanyID) VALUES ('Expired', 0, 'LEASE_CAT', 1)
GO
INSERT INTO rs_tblCode (CodeName, IsSelected, Category, CompanyId) VALUES ('Rent', 0, 'CHARGE_CAT', 1)
INSERT INTO rs_tblCode (CodeName, IsSelected, Category, CompanyId) VALUES ('Late Fee', 0, 'CHARGE_CAT', 1)
INSERT INTO rs_tblCode (CodeName, IsSelected, Category, CompanyId) VALUES ('Repair', 0, 'ACTIVITY_CAT', 1)
INSERT INTO rs_tblCode (CodeName, IsSelected, Category, CompanyId) VALUES ('Inspection', 0, 'ACTIVITY_CAT', 1)
GO
