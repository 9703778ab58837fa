// Tests of the shell after sign-in: the company menu, the announcement and SYBEVAN/RSAddNew.aspx.
using Xunit;

namespace priraLio.Tests;

/// <summary>
/// Classes in the "Portal" collection share one PortalFixture and do not run in parallel with each
/// other, which matters because these tests change rows in the shared database.
/// </summary>
[Collection("Portal")]
public class ShellControlTests
{
    private readonly PortalFixture portal;
    public ShellControlTests(PortalFixture portal) => this.portal = portal;

    [Fact]
    public void MenuShowsTheCompanyTitleAndEmployeeAndIsHiddenForAUserWithoutPin()
    {
        // The seeded admin's home page renders the shell with the company title and the employee's
        // name.
        var page = portal.SignIn("admin", "admin").Get("/RS/CRM/RSZaltanexHome.aspx");
        Assert.Equal("Sybevan Services", page.Text("sitetitle"));
        Assert.Equal("Ann Admin", page.Text("welcome"));
        // The regex's [^>]* lets other attributes sit between the href and the closing bracket, so
        // only the target and the link text are pinned.
        Assert.Matches("href=\"/RS/SYBEVAN/RSViewLocations.aspx\"[^>]*>Service Locations</a>", page.Html);

        // Registering with an empty PIN leaves the user without a company, so the shell falls back
        // to the portal title and renders no navigation menu.
        var (_, registered) = portal.Register("nopin", "", "1");
        Assert.Equal("priraLio Portal", registered.Text("sitetitle"));
        Assert.DoesNotContain("RSNavigationMenu", registered.Html);
    }

    [Fact]
    public void AnnouncementShowsOnlyForTheUsersCompany()
    {
        // The finally block resets CompanyID to NULL even when an assertion fails, so later tests
        // sharing the database see the announcement unassigned.
        try
        {
            portal.Query("update rs_tblAppSetting set CompanyID = 1 where [Key] = 'Announcement'");
            Assert.Equal("The office is closed on public holidays.",
                portal.SignIn("admin", "admin").Get("/RS/CRM/RSZaltanexHome.aspx").Text("pnlCallout").Trim());
            portal.Query("update rs_tblAppSetting set CompanyID = 2 where [Key] = 'Announcement'");
            // Text returns null here because the callout element is absent from the page, not
            // merely empty.
            Assert.Null(portal.SignIn("admin", "admin").Get("/RS/CRM/RSZaltanexHome.aspx").Text("pnlCallout"));
        }
        finally
        {
            portal.Query("update rs_tblAppSetting set CompanyID = NULL where [Key] = 'Announcement'");
        }
    }

    [Fact]
    public void AddNewOpensItsModalAndGoesToANewOrAnExistingLocation()
    {
        var browser = portal.SignIn("admin", "admin");
        var page = browser.Get("/RS/SYBEVAN/RSAddNew.aspx?callid=7");
        Assert.Contains("btnModalNewLocation", page.Html);
        Assert.Equal("/RS/SYBEVAN/RSLocationDetail.aspx?action=add", page.Submit("btnModalNewLocation").Redirects[0]);
        // The page is fetched again because the first submit navigated away from the modal; only
        // the existing-location redirect carries the callid on.
        page = browser.Get("/RS/SYBEVAN/RSAddNew.aspx?callid=7");
        Assert.Equal("/RS/SYBEVAN/RSViewLocations.aspx?callid=7", page.Submit("btnModalExistingLocation").Redirects[0]);
    }
}
