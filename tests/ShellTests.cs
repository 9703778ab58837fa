// Tests of the shell: the access-denied page, the sign-in and the routing after it, the portal's home page and the sign-in before members' pages.
using System.Text.RegularExpressions;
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
        // A fresh Browser has no sign-in cookie, so the page is seen as an anonymous visitor.
        var browser = new Browser(portal.BaseUrl);
        Assert.Equal("Your PIN is not recognized in the system.  Please Contact your Manager.",
            browser.Get("/RS/RSAccessDenied.aspx?code=unknownpin").Text("lblCodeMessage"));
        const string denied = "You Are Not Authorized To Access Company System At This Time.  Please Contact your Manager.";
        Assert.Equal(denied, browser.Get("/RS/RSAccessDenied.aspx?code=denied").Text("lblCodeMessage"));
        // With no code in the query, the page shows the same message as code=denied.
        Assert.Equal(denied, browser.Get("/RS/RSAccessDenied.aspx").Text("lblCodeMessage"));
    }

    [Fact]
    public void SeedUserSignsInAndTheAfterSignInHandlerRoutesThemToTheCompanyLandingPage()
    {
        var page = new Browser(portal.BaseUrl).Get("/Secure/Login.aspx")
            .Submit("btnLogin", ("txtLoginName", "admin"), ("txtPassword", "admin"));
        // Redirects lists every hop in order: the after-sign-in handler comes first, then the
        // company landing page it chooses.
        Assert.Equal(new[] { "/RS/Secure/RSAfterSignInHandler.aspx", "/RS/SYBEVAN/RSSBMHome.aspx" }, page.Redirects);
    }

    [Fact]
    public void AVisitorOfAMembersPageIsSentToSignInWhileThePublicPagesStayOpen()
    {
        var visitor = new Browser(portal.BaseUrl);
        // Each members' page must answer with exactly one redirect, to the login page with the
        // escaped path as ReturnUrl, so "/GroupDetail.aspx" becomes "%2FGroupDetail.aspx". The
        // comparison ignores case so that lowercase hex escapes still match.
        foreach (var url in new[] { "/RS/Bliss/PrivateMessage.aspx", "/GroupDetail.aspx", "/RS/CRM/RSClientReport.aspx",
                     "/RS/SYBEVAN/Telerik/Announcement.aspx", "/RS/Modules/MLS/RSViewMLSList.aspx" })
            Assert.Equal("/Secure/Login.aspx?ReturnUrl=" + Uri.EscapeDataString(url), visitor.Get(url).Redirects.Single(), ignoreCase: true);
        foreach (var url in new[] { "/RS/Modules/MLS/RSPublicMLSList.aspx", "/RS/Modules/RFQ/RSPublicRFQ.aspx" })
            Assert.Equal((200, url), (visitor.Get(url).Status, visitor.Get(url).Path));
    }

    [Fact]
    public void AVisitorOfThePublicMlsListWhoSignsInReachesTheRsPages()
    {
        var browser = new Browser(portal.BaseUrl);
        // The anonymous visit comes first to check that state left by the public page does not
        // block the RS pages after sign-in.
        browser.Get("/RS/Modules/MLS/RSPublicMLSList.aspx");
        browser.Get("/Secure/Login.aspx").Submit("btnLogin", ("txtLoginName", "admin"), ("txtPassword", "admin"));
        var page = browser.Get("/RS/CRM/RSZaltanexHome.aspx");
        // No redirects means the gate let the signed-in user through to the page itself.
        Assert.Empty(page.Redirects);
        Assert.Equal("ZALTANEX Home", page.Text("lblNordaVioPageHeader"));
    }

    [Fact]
    public void TheHomePageLinksAVisitorToThePublicPagesAndASignedInUserToTheModules()
    {
        // The comparison is against an ordered array, so an anonymous visitor must get exactly
        // these two links, in this order.
        Assert.Equal(new[] { "RS/Modules/MLS/RSPublicMLSList.aspx", "RS/Modules/RFQ/RSPublicRFQ.aspx" }, Links(new Browser(portal.BaseUrl).Get("/")));
        var admin = portal.SignIn("admin", "admin");
        var links = Links(admin.Get("/"));
        Assert.Contains("RS/Bliss/PrivateMessage.aspx", links);
        // Every module link shown to the admin must load at its own path with status 200, which
        // catches links to pages that redirect or fail.
        foreach (var link in links)
        {
            var page = admin.Get("/" + link);
            Assert.Equal((200, "/" + link), (page.Status, page.Path));
        }
    }

    /// <summary>
    /// Only relative hrefs that start with "RS/" are captured, in page order; absolute and other
    /// links are skipped.
    /// </summary>
    private static string[] Links(Page page) => Regex.Matches(page.Html, "<a href=\"(RS/[^\"]+)\"").Select(m => m.Groups[1].Value).ToArray();
}
