// Tests of the shell: the access-denied page and the portal's sign-in.
using Xunit;

namespace priraLio.Tests;

[Collection("Portal")]
public class ShellTests
{
    private readonly PortalFixture portal;
    public ShellTests(PortalFixture portal) => this.portal = portal;

    [Fact]
    public void AccessDeniedShowsTheMessageOfItsCode()
    {
        var browser = new Browser(portal.BaseUrl);
        Assert.Equal("Your PIN is not recognized in the system.  Please Contact your Manager.",
            browser.Get("/RS/RSAccessDenied.aspx?code=unknownpin").Text("lblCodeMessage"));
        const string denied = "You Are Not Authorized To Access Company System At This Time.  Please Contact your Manager.";
        Assert.Equal(denied, browser.Get("/RS/RSAccessDenied.aspx?code=denied").Text("lblCodeMessage"));
        Assert.Equal(denied, browser.Get("/RS/RSAccessDenied.aspx").Text("lblCodeMessage"));
    }

    [Fact]
    public void SeedUserSignsInAndGoesOnToTheAfterSignInHandler()
    {
        var page = new Browser(portal.BaseUrl).Get("/Secure/Login.aspx")
            .Submit("btnLogin", ("txtLoginName", "admin"), ("txtPassword", "admin"));
        Assert.Equal("/RS/Secure/RSAfterSignInHandler.aspx", page.Redirects[0]);
    }

    [Fact]
    public void WrongPasswordAndEmptyLoginNameStayOnTheLoginPage()
    {
        var login = new Browser(portal.BaseUrl).Get("/Secure/Login.aspx");
        foreach (var (name, password) in new[] { ("admin", "wrong"), ("", "admin") })
        {
            var page = login.Submit("btnLogin", ("txtLoginName", name), ("txtPassword", password));
            Assert.Empty(page.Redirects);
            Assert.Equal("/Secure/Login.aspx", page.Path);
            Assert.Equal("Invalid login name or password.", page.Text("lblMessage"));
        }
    }
}
