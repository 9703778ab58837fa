-- Procedures of the shell.
-- Links a portal user to the employee whose ID and PIN match; returns the EmployeeID, or 0 when none matches.
CREATE PROCEDURE rs_uspUpdateUserRegistration
    @PIN nvarchar(15),
    @rsEmployeeId int,
    @mpUserId int,
    @UserName nvarchar(50),
    @Password nvarchar(25),
    @Email nvarchar(50),
    @CurrentUser nvarchar(25)
AS
BEGIN
    SET NOCOUNT ON
    IF NOT EXISTS (SELECT EmployeeID FROM rs_tblEmployee WHERE EmployeeID = @rsEmployeeId AND PIN = @PIN)
        RETURN 0
    UPDATE rs_tblEmployee
       SET mpUserId = @mpUserId, UserName = @UserName, Password = @Password, Email = @Email,
           Audit_UpdateBy = @CurrentUser, Audit_UpdateDt = GETDATE()
     WHERE EmployeeID = @rsEmployeeId AND PIN = @PIN
    RETURN @rsEmployeeId
END
GO
