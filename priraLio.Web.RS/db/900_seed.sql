-- Seed rows: the plainest data the jobs need to start (one company, its groups, an administrator and a login-disabled employee).
INSERT INTO rs_tblCompany (CompanyName, ConnectionString, Module, LandingPageURL, SiteMapProvider, CompanyEmail, CompanyPhone, PhotoPath, AttachmentPath, Street, City, State, Country, Zip)
VALUES ('Sybevan Services', 'NordaVioConnectionString_RS', 'SYBEVAN', '~/RS/SYBEVAN/RSSBMHome.aspx', 'SybevanSiteMap', 'office@example.com', '555-0100', '~/Photos/', '~/Attachments/', '1 Main Street', 'Springfield', 'IL', 'USA', '62701')
GO
INSERT INTO rs_tblGroup (GroupName, RSRoleName, CompanyId) VALUES ('ADMINISTRATOR', 'ADMINISTRATOR', 1)
INSERT INTO rs_tblGroup (GroupName, RSRoleName, CompanyId) VALUES ('MANAGER', 'MANAGER', 1)
INSERT INTO rs_tblGroup (GroupName, RSRoleName, CompanyId) VALUES ('SUPERUSER', 'SUPERUSER', 1)
INSERT INTO rs_tblGroup (GroupName, RSRoleName, CompanyId) VALUES ('technician', 'TECHNICIAN', 1)
GO
-- The administrator matches the seed portal user (login admin, MobilePin 1001) of priraLio.Data/db/portal.sql.
INSERT INTO rs_tblEmployee (CompanyID, PIN, UserName, EnableLogin, IsActive, CanRead, CanWrite, CanDelete, GroupId, ReportsTo, FirstName, LastName, Title, Email)
VALUES (1, '1001', 'admin', 1, 1, 1, 1, 1, 1, 0, 'Ann', 'Admin', 'Owner', 'admin@example.com')
INSERT INTO rs_tblEmployee (CompanyID, PIN, UserName, EnableLogin, IsActive, CanRead, CanWrite, CanDelete, GroupId, ReportsTo, FirstName, LastName, Title, Email)
VALUES (1, '1002', NULL, 0, 1, 1, 0, 0, 4, 1, 'Bob', 'Tech', 'Technician', 'bob@example.com')
GO
-- The announcement of the call-out; a NULL CompanyID shows it to every company.
INSERT INTO rs_tblAppSetting ([Key], [Value], Width, CompanyID, Active) VALUES ('Announcement', 'The office is closed on public holidays.', 300, NULL, 1)
GO
