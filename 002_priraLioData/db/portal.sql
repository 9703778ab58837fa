-- Schema and seed of the portal's SQLite store: the portal users (SiteUser) and their custom properties.
CREATE TABLE IF NOT EXISTS mp_Users (
    UserID INTEGER PRIMARY KEY AUTOINCREMENT,
    LoginName TEXT NOT NULL UNIQUE COLLATE NOCASE,
    Password TEXT NOT NULL,
    Email TEXT NOT NULL DEFAULT '',
    FirstName TEXT NOT NULL DEFAULT '',
    LastName TEXT NOT NULL DEFAULT '',
    MobilePin TEXT NOT NULL DEFAULT '',
    SSOToken TEXT NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS mp_UserProperties (
    UserID INTEGER NOT NULL,
    PropertyName TEXT NOT NULL,
    PropertyValue TEXT,
    PRIMARY KEY (UserID, PropertyName)
);
-- The seed administrator; MobilePin matches the PIN of the seed employee in 001_priraLioWebRS/db, SSOToken the seed user
-- of the com.Bliss stand-in's store.
INSERT OR IGNORE INTO mp_Users (UserID, LoginName, Password, Email, FirstName, LastName, MobilePin, SSOToken)
VALUES (1, 'admin', 'admin', 'admin@example.com', 'Ann', 'Admin', '1001', 'sso-admin-0001');
