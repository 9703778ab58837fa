// Tests of registration (with the routing of a login-disabled employee) and the RSBasePage gate, against the SQL Server stand-in.
using Xunit;

namespace priraLio.Tests;

[Collection("Portal")]
public class SignInTests
{
    private readonly PortalFixture portal;
    public SignInTests(PortalFixture portal) => this.portal = portal;

    [Fact]
    public void RegistrationLinksThePortalUserToTheEmployeeAndALoginDisabledEmployeeIsRoutedToTheRoot()
    {
        // PIN 1002 is the one expected for employee 2, so the registration links the new user to
        // that employee.
        var (browser, page) = portal.Register("bob", "1002", "2");
        Assert.Equal("Registration Completed Successfully.  Thank You!", page.Text("lblRegistrationResultMessage"));
        var employee = portal.Query("select UserName, mpUserId, Email from rs_tblEmployee where EmployeeID = 2").Single();
        Assert.Equal("bob", employee["UserName"]);
        // This checks only that a new portal user id above 1 was stored on the employee row.
        Assert.True((int)employee["mpUserId"] > 1);
        Assert.Equal("bob@example.com", employee["Email"]);

        // Employee 2 has EnableLogin = 0, so the after-sign-in handler sends the user to the portal's root.
        Assert.Equal("/", browser.Get("/RS/Secure/RSAfterSignInHandler.aspx").Redirects.Last());
    }

    [Fact]
    public void RegistrationWithoutAWholeNumberEmployeeIdIsRefusedAndCreatesNoUser()
    {
        // The suffix makes the login names distinct ("noid" and "noidx"), so neither iteration
        // collides with the other's attempted account.
        foreach (var employeeId in new[] { "", "x" })
        {
            var (_, page) = portal.Register("noid" + employeeId, "1002", employeeId);
            // Staying on the register page shows that the form was refused instead of completed.
            Assert.Equal("/Secure/Register.aspx", page.Path);
            Assert.Contains(employeeId == "" ? "Employee ID is required" : "Employee ID must be a whole number", page.Html);
            // The failed sign-in under the same name proves that the refused registration created
            // no portal user.
            var login = new Browser(portal.BaseUrl).Get("/Secure/Login.aspx")
                .Submit("btnLogin", ("txtLoginName", "noid" + employeeId), ("txtPassword", "secret"));
            Assert.Equal("Invalid login name or password.", login.Text("lblMessage"));
        }
    }

    [Fact]
    public void RegistrationWithAPinThatIsNotTheEmployeesIsUnderReview()
    {
        var (_, page) = portal.Register("eve", "4321", "1");
        Assert.Equal("Your Registrastion Is Under Review For Approval.  Thank You!", page.Text("lblRegistrationResultMessage"));
        // Employee 1 keeps its UserName "admin", so a mismatched PIN does not relink the employee
        // to the new user.
        Assert.Equal("admin", portal.Query("select UserName from rs_tblEmployee where EmployeeID = 1").Single()["UserName"]);
    }

    [Fact]
    public void GateSendsAUserWithAnUnknownPinToAccessDenied()
    {
        // The stranger's browser is already signed in after registering, but its PIN matches no
        // employee, so the gate sends it away on its first members' page.
        var (stranger, _) = portal.Register("stranger", "5555", "1");
        var page = stranger.Get("/RS/CRM/RSZaltanexHome.aspx");
        Assert.Equal("/RS/RSAccessDenied.aspx?code=unknownpin", page.Redirects.Single());
    }
}
