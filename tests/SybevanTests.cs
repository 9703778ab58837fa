// Tests of SYBEVAN: dashboard, calls, locations and their history, contacts, visits and the scheduler, employees.
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace priraLio.Tests;

/// <summary>
/// The Portal collection shares one PortalFixture and, under xUnit's rules, never runs these tests
/// in parallel with each other; several tests depend on that, because they change shared rows and
/// then restore them.
/// </summary>
[Collection("Portal")]
public class SybevanTests
{
    /// <summary>
    /// The refusal text that permission checks put in a message label; the two rights tests and the
    /// employee-rights checks compare against it exactly.
    /// </summary>
    private const string Denied = "You Do Not Have Permission To Perform This Action!";
    /// <summary>
    /// Shared by all tests in the collection: it signs in browsers and runs SQL against the
    /// portal's database directly. Rows added by one test stay visible to the others.
    /// </summary>
    private readonly PortalFixture portal;
    public SybevanTests(PortalFixture portal) => this.portal = portal;

    [Fact]
    public void DashboardCountsCallsAndItsButtonsReachTheListPages()
    {
        // Each test signs in afresh, so no page state carries over from other tests; only database
        // rows do.
        var browser = portal.SignIn("admin", "admin");
        int location = AddLocation(browser, "Dash Site", "Dashton", "IL", "Cook");
        // A Closed call is added first, so the dashboard has at least one closed call to count.
        AddCall(browser, location, "Dashboard call", "Service Request", "Closed");

        var home = browser.Get("/RS/SYBEVAN/RSSBMHome.aspx");
        Assert.Equal("Home", home.Text("lblNordaVioPageHeader"));
        // The count after "Closed" must begin with a digit from 1 to 9, which rules out 0 without
        // fixing an exact number.
        Assert.Matches(@"Closed\s*[1-9]", home.Text("gvCallCount"));
        // Other tests may have added estimates before this one runs.
        bool anyEstimate = portal.Query("select EstimateId from rs_tblEstimate where CompanyId = 1").Count > 0;
        // The "No estimates" text must appear exactly when company 1 has no estimate rows. For
        // example, with zero rows anyEstimate is false and the text must be present.
        Assert.Equal(!anyEstimate, home.Text("gvEstimateCount").Contains("No estimates"));
        // Each pair is a dashboard button and the list page that its postback is expected to
        // redirect to first.
        foreach (var (button, url) in new[] { ("btnServiceCall", "RSViewCalls.aspx"), ("btnLocation", "RSViewLocations.aspx"),
            ("btnContact", "RSViewContacts.aspx"), ("btnServiceVisit", "RSViewVisits.aspx"), ("btnSchedules", "Telerik/RSScheduler.aspx"),
            ("btnCommunicationBoards", "Telerik/RSAnnouncement.aspx") })
            Assert.Equal("/RS/SYBEVAN/" + url, PostBack(home, "ctl00$MainContent$" + button).Redirects[0]);

        // These two pages are only checked to load directly with status 200 and no redirect.
        foreach (var page in new[] { "RSCalendar", "RSTasks" })
        {
            var shell = browser.Get($"/RS/SYBEVAN/{page}.aspx");
            Assert.Equal(200, shell.Status);
            Assert.Empty(shell.Redirects);
        }
    }

    [Fact]
    public void ANewLocationGetsACallThatIsListedOpenedGivenLocationsEditedAndDeleted()
    {
        var browser = portal.SignIn("admin", "admin");
        // The location is added through the detail page, and its new id is read back from the form
        // after saving.
        var saved = browser.Get("/RS/SYBEVAN/RSLocationDetail.aspx?action=add").Submit("btnSaveLocation", ("txtLocationName", "Call Site"),
            ("txtStreet", "11 Birch St"), ("txtCity", "Peoria"), ("txtState", "IL"), ("txtZip", "61602"));
        Assert.Equal("Location Successfully Saved!", saved.Text("lblActionMessage"));
        string location = Value(saved, "txtLocationId");
        // btnNext is expected to lead to this location's call history tab, which is where the call
        // below is added.
        var history = saved.Submit("btnNext");
        Assert.Equal($"/RS/SYBEVAN/RSLocationHistoryCalls.aspx?locationid={location}", history.Redirects[0]);
        var modal = history.Submit("lnkAddCall");
        // The dropdowns take option values, not visible text, so Option looks each value up on the
        // modal page.
        modal = modal.Submit("btnSaveCall", ("txtDate", "12/01/2026"), ("txtTime", "09:30"), ("txtSubject", "No heat"),
            ("ddlCallType", Option(modal, "ddlCallType", "Service Request")), ("ddlCallStatus", Option(modal, "ddlCallStatus", "Open")));
        Assert.Equal("Service Call Successfully Saved!", modal.Text("lblMessage"));
        // Single requires exactly one call linked to the new location; the cast assumes CallId
        // comes back as an int.
        int call = (int)portal.Query("select CallId from rs_tblCallLocation where LocationId = @location", ("@location", location)).Single()["CallId"];

        // Searching by the location's name should list only the one call, so the first select link
        // belongs to it.
        var list = browser.Get("/RS/SYBEVAN/RSViewCalls.aspx").Submit("btnSearchCalls", ("ddlLocation", "Call Site"));
        Assert.Equal("1", list.Text("lblCallCount"));
        var detail = PostBack(list, Target(list, "lnkSelect"));
        Assert.Equal($"/RS/SYBEVAN/RSCallDetail.aspx?callid={call}", detail.Redirects[0]);
        Assert.Equal("No heat", Value(detail, "txtSubject"));

        // From the call detail, lnkAddLocation opens the manage-location page for this call.
        // Saving there is expected to link a second location to the call.
        var manage = detail.Submit("lnkAddLocation");
        Assert.Equal($"/RS/SYBEVAN/RSManageLocation.aspx?action=add&callid={call}", manage.Redirects[0]);
        var added = manage.Submit("btnSaveLocation", ("txtLocationName", "Second Site"), ("txtStreet", "12 Birch St"),
            ("txtCity", "Peoria"), ("txtState", "IL"), ("txtZip", "61602"));
        Assert.Equal("Location Successfully Saved!", added.Text("lblActionMessage"));
        detail = added.Submit("btnModalOK");
        Assert.Equal($"/RS/SYBEVAN/RSCallDetail.aspx?callid={call}", detail.Redirects.Last());
        Assert.Contains("Second Site", detail.Text("gvLocationCallList"));

        // The second remove link is posted. Afterwards the call must have one location link left
        // out of the two.
        detail = PostBack(detail, Target(detail, "lnkRemove", 1));
        Assert.Equal(1, portal.Query("select LocationId from rs_tblCallLocation where CallId = @call", ("@call", call)).Count);

        // The edit and save run in one chain, and only the subject is changed. The database row is
        // then checked directly, not only the message.
        var edited = detail.Submit("btnEditCall").Submit("btnSaveCall", ("txtSubject", "No heat at all"));
        Assert.Equal("Service Call Successfully Saved!", edited.Text("lblActionMessage"));
        Assert.Equal("No heat at all", portal.Query("select Subject from rs_tblCall where CallId = @call", ("@call", call)).Single()["Subject"]);

        // A fresh GET gives the delete a clean page state. The check that follows covers both the
        // call row and its location links.
        var deleted = browser.Get($"/RS/SYBEVAN/RSCallDetail.aspx?callid={call}").Submit("btnEditCall").Submit("btnDeleteCall");
        Assert.Equal("Service Call Successfully Deleted!", deleted.Text("lblActionMessage"));
        Assert.Empty(portal.Query("select CallId from rs_tblCall where CallId = @call", ("@call", call)));
        Assert.Empty(portal.Query("select CallId from rs_tblCallLocation where CallId = @call", ("@call", call)));
    }

    /// <summary>The call time is checked where the date is, by the browser's script (the save handler itself checks
    /// nothing): a browser that runs script gets the time's check as ASP.NET's regular-expression check, and its rule
    /// refuses 99:99 and takes the "2:30 PM" that the page itself writes.</summary>
    [Fact]
    public void TheCallTimeIsCheckedInTheBrowserAndAnImpossibleTimeIsRefused()
    {
        // The user-agent string is sent with the sign-in; the validator script searched for below
        // is taken from the page that this browser receives.
        var browser = portal.SignIn("admin", "admin", "Mozilla/5.0 (X11; Linux x86_64) AppleWebKit/537.36 (KHTML, like Gecko) Chrome/120.0 Safari/537.36");
        int location = AddLocation(browser, "Clock Site", "Peoria", "IL", "Peoria");
        var modal = browser.Get($"/RS/SYBEVAN/RSLocationHistoryCalls.aspx?locationid={location}").Submit("lnkAddCall");
        // The capture is the validationexpression that is assigned right after the time
        // validator's evaluationfunction line, read out of the emitted script.
        var check = Regex.Match(modal.Html, "MaskedEditValidator_CallTime.evaluationfunction = \"RegularExpressionValidatorEvaluateIsValid\";\\s*\\w+.validationexpression = \"(.*)\";");
        // Regex.Unescape turns the script literal's doubled backslashes back into the pattern's
        // single ones, so the rule can be run here as a .NET regex.
        string rule = Regex.Unescape(check.Groups[1].Value);
        Assert.DoesNotMatch(rule, "99:99");
        Assert.Matches(rule, "2:30 PM");
    }

    [Fact]
    public void AnExistingLocationIsPickedFromTheLookupAndAddedToACall()
    {
        var browser = portal.SignIn("admin", "admin");
        // Two locations are needed: one to pick from the lookup grid, and one that already has the
        // call.
        int picked = AddLocation(browser, "Lookup Site", "Juneau", "AK", "Juneau");
        int location = AddLocation(browser, "Lookup Call Site", "Peoria", "IL", "Peoria");
        AddCall(browser, location, "Lookup call", "Service Request", "Open");
        int call = (int)portal.Query("select CallId from rs_tblCallLocation where LocationId = @location", ("@location", location)).Single()["CallId"];

        var manage = browser.Get($"/RS/SYBEVAN/RSManageLocation.aspx?action=add&callid={call}");
        // Singleline lets "." cross line breaks. The lazy match ends the table at the first
        // closing tag after the gvLookupLocation id.
        var table = Regex.Match(manage.Html, "<table[^>]*id=\"[^\"]*gvLookupLocation\".*?</table>", RegexOptions.Singleline).Value;
        // One is subtracted because the table's first row is taken as the header. For example, if
        // "Lookup Site" is in the fourth <tr> (index 3), the grid row sent is Select$2.
        int row = Regex.Matches(table, "<tr.*?</tr>", RegexOptions.Singleline).Select(m => m.Value).ToList().FindIndex(r => r.Contains(">Lookup Site<")) - 1;
        // "Select$n" is the GridView select command argument, so this posts the same event as
        // clicking that row's select link.
        var selected = PostBack(manage, "ctl00$MainContent$gvLookupLocation", $"Select${row}");
        // Selecting the row is expected to fill the form with the picked location's fields, so its
        // city is Juneau, not the call site's.
        Assert.Equal("Juneau", Value(selected, "txtCity"));
        Assert.Equal("Location Successfully Saved!", selected.Submit("btnSaveLocation").Text("lblActionMessage"));
        // Exactly one link row must join the call to the picked location.
        Assert.Single(portal.Query("select CallId from rs_tblCallLocation where CallId = @call and LocationId = @picked", ("@call", call), ("@picked", picked)));
    }

    [Fact]
    public void CallListFiltersNarrowTheRowsAndResetShowsAllAgain()
    {
        var browser = portal.SignIn("admin", "admin");
        int location = AddLocation(browser, "Filter Site", "Joliet", "IL", "Will");
        AddCall(browser, location, "Filter request", "Service Request", "Open");
        AddCall(browser, location, "Filter complaint", "Complaint", "Closed");

        var list = browser.Get("/RS/SYBEVAN/RSViewCalls.aspx");
        // This is the unfiltered count after both calls are added; the reset below must bring the
        // list back to it.
        int all = int.Parse(list.Text("lblCallCount"));
        var byLocation = list.Submit("btnSearchCalls", ("ddlLocation", "Filter Site"));
        Assert.Equal("2", byLocation.Text("lblCallCount"));
        // Submitting from byLocation keeps its location filter in the form, so the type filter
        // narrows those 2 calls to the 1 complaint.
        var byType = byLocation.Submit("btnSearchCalls", ("ddlCallType", Option(list, "ddlCallType", "Complaint")));
        Assert.Equal("1", byType.Text("lblCallCount"));
        Assert.Contains("Filter complaint", byType.Text("gvCallList"));
        // This also starts from byLocation, so the type filter set above is absent and only
        // location and status apply.
        var byStatus = byLocation.Submit("btnSearchCalls", ("ddlCallStatus", Option(list, "ddlCallStatus", "Open")));
        Assert.Equal("1", byStatus.Text("lblCallCount"));
        Assert.Contains("Filter request", byStatus.Text("gvCallList"));
        Assert.Equal(all.ToString(), byStatus.Submit("btnResetSearch").Text("lblCallCount"));
        // Both calls were added by AddCall with the date 12/02/2026, so a date filter on that day
        // keeps both.
        Assert.Equal("2", byLocation.Submit("btnSearchCalls", ("txtDate", "12/02/2026")).Text("lblCallCount"));
    }

    [Fact]
    public void AttributeRulesHideAndRenameWhatTheyNameOnTheCallForm()
    {
        try
        {
            // The rules are written straight to the database. HIDE names only a panel, while
            // RENAME names a panel, a label and the new label text, all for the call form's
            // container.
            portal.Query("insert into rs_tblPageAttributeRule (CommandName, PanelId, LabelId, LabelDisplayText, Container, CompanyId, IsActive) " +
                         "values ('HIDE', 'pnlResponse', null, null, 'CallDetailControl.ascx', 1, 1), " +
                         "('RENAME', 'pnlSubject', 'lblSubject', 'Problem', 'CallDetailControl.ascx', 1, 1)");
            var page = portal.SignIn("admin", "admin").Get("/RS/SYBEVAN/RSManageCall.aspx?action=add");
            Assert.Equal("Problem", page.Text("lblSubject"));
            // The hidden panel's response field must be absent from the markup entirely, not just
            // styled out of view.
            Assert.DoesNotContain("txtCallResponse", page.Html);
        }
        finally
        {
            // Every rule for this container is removed, even if an assertion failed, so other
            // tests see the call form with its default labels and panels.
            portal.Query("delete from rs_tblPageAttributeRule where Container = 'CallDetailControl.ascx'");
        }
    }

    [Fact]
    public void LocationsAreFilteredAddedEditedMappedAndDeletedWithTheirLinks()
    {
        var browser = portal.SignIn("admin", "admin");
        int kept = AddLocation(browser, "Loc Keep", "Aurora", "IL", "Kane");
        AddLocation(browser, "Loc Other", "Elgin", "IL", "Cook");

        var list = browser.Get("/RS/SYBEVAN/RSViewLocations.aspx");
        // Filters are posted from the same unfiltered list page each time, so they do not build on
        // each other.
        var byCity = list.Submit("btnSearchLocations", ("ddlCity", "Aurora"));
        Assert.Contains("Loc Keep", byCity.Text("gvLocationList"));
        Assert.DoesNotContain("Loc Other", byCity.Text("gvLocationList"));
        var byCounty = list.Submit("btnSearchLocations", ("ddlState", "IL"), ("ddlCounty", "Kane"));
        Assert.Contains("Loc Keep", byCounty.Text("gvLocationList"));
        Assert.DoesNotContain("Loc Other", byCounty.Text("gvLocationList"));
        // A location ID that is not a plain number is expected to match nothing and show a count
        // of 0.
        Assert.Equal("0", list.Submit("btnSearchLocations", ("txtLocationID", "L-12")).Text("lblLocationCount"));

        var modal = list.Submit("btnAddLocation");
        // The add form is a user control inside a modal, so each field and button is addressed by
        // its full form name, found through its control-prefixed path.
        var added = modal.Submit(Name(modal, "ucModalManageLocationControl$btnSaveLocation"),
            (Name(modal, "ucModalManageLocationControl$txtLocationName"), "Loc Modal"), (Name(modal, "ucModalManageLocationControl$txtStreet"), "3 Fox Ln"),
            (Name(modal, "ucModalManageLocationControl$txtCity"), "Aurora"), (Name(modal, "ucModalManageLocationControl$txtState"), "IL"),
            (Name(modal, "ucModalManageLocationControl$txtZip"), "60505"));
        Assert.Equal("Location Successfully Saved!", added.Text("lblMessage"));
        // Single requires exactly one location with this name; its id drives the search and the
        // checks below.
        var row = portal.Query("select LocationId from rs_tblLocation where LocationName = 'Loc Modal'").Single();

        // Searching by the new id leaves one row in the list, so the first edit, map and view-all
        // links below come from this page.
        list = browser.Get("/RS/SYBEVAN/RSViewLocations.aspx").Submit("btnSearchLocations", ("txtLocationID", row["LocationId"].ToString()));
        var opened = PostBack(list, Target(list, "lnkEdit"));
        // A location opened and closed leaves nothing in the form that Add opens.
        var closed = opened.Submit(Name(opened, "ucModalManageLocationControl$btnReturn"));
        var fresh = closed.Submit("btnAddLocation");
        // Value returns null when an input has no value attribute. The ?? "" makes a missing value
        // and an empty one count the same.
        Assert.Equal(("", ""), (Value(fresh, "txtLocationId") ?? "", Value(fresh, "txtStreet") ?? ""));
        // This goes back to the page where the location was opened, not the fresh Add form, so the
        // save below edits that location's note.
        modal = opened.Submit(Name(opened, "ucModalManageLocationControl$btnEditLocation"));
        modal.Submit(Name(modal, "ucModalManageLocationControl$btnSaveLocation"), (Name(modal, "ucModalManageLocationControl$txtLocationNote"), "gate 12"));
        Assert.Equal("gate 12", portal.Query("select Note from rs_tblLocation where LocationId = @LocationId", ("@LocationId", row["LocationId"])).Single()["Note"]);

        // The list is still filtered to the modal-added location, so its map should carry that
        // location's full address.
        var map = PostBack(list, Target(list, "lnkViewMap"));
        Assert.Contains("3 Fox Ln, Aurora, IL 60505", map.Text("map-markers"));
        // An address that HTML would read otherwise shows in the marker's info as typed; no marker goes without an address.
        browser.Get("/RS/SYBEVAN/RSLocationDetail.aspx?action=add").Submit("btnSaveLocation", ("txtLocationName", "Loc Mill"),
            ("txtStreet", "5 Mill & Pond Rd"), ("txtCity", "Aurora"), ("txtState", "IL"), ("txtZip", "60505"));
        // The view-all link is taken from the filtered list, yet it is expected to show markers
        // for every location, including the ones added earlier in this test.
        var all = PostBack(list, Target(list, "lnkViewAllOnMap"));
        var addresses = Regex.Matches(all.Html, "class=\"marker-address\">([^<]+)<").Select(m => m.Groups[1].Value.Trim()).ToList();
        foreach (var address in new[] { "1 Test St, Aurora, IL 00000", "1 Test St, Elgin, IL 00000", "3 Fox Ln, Aurora, IL 60505" })
            Assert.Single(addresses, address);
        // The ampersand must appear as &amp; in the markup, which is how the browser shows the
        // address exactly as it was typed.
        Assert.Matches("class=\"marker-info\">\\s*5 Mill &amp; Pond Rd, Aurora, IL 60505\\s*</div>", all.Html);
        // The number of marker elements must equal the number of address elements, so every marker
        // has an address.
        Assert.Equal(Regex.Matches(all.Html, "class=\"map-marker\"").Count, addresses.Count);

        // A call is linked first, so the delete below also has to clear a location link.
        AddCall(browser, kept, "Linked call", "Service Request", "Open");
        list = browser.Get("/RS/SYBEVAN/RSViewLocations.aspx").Submit("btnSearchLocations", ("txtLocationID", kept.ToString()));
        PostBack(list, Target(list, "lnkDelete"));
        Assert.Empty(portal.Query("select LocationId from rs_tblLocation where LocationId = @kept", ("@kept", kept)));
        // Deleting the location must remove its call links as well as its own row.
        Assert.Empty(portal.Query("select LocationId from rs_tblCallLocation where LocationId = @kept", ("@kept", kept)));
    }

    [Fact]
    public void LocationDetailEditsReachesTheHistoryAndDeletes()
    {
        var browser = portal.SignIn("admin", "admin");
        int location = AddLocation(browser, "Detail Site", "Normal", "IL", "McLean");
        var detail = browser.Get($"/RS/SYBEVAN/RSLocationDetail.aspx?locationid={location}");
        Assert.Equal("1 Test St", Value(detail, "txtStreet"));
        // The detail page opens read-only. btnEditLocation has to be submitted before
        // btnSaveLocation, and the same order holds for the other detail pages below.
        var saved = detail.Submit("btnEditLocation").Submit("btnSaveLocation", ("txtStreet", "2 Test St"));
        Assert.Equal("Location Successfully Saved!", saved.Text("lblActionMessage"));
        Assert.Equal("2 Test St", portal.Query("select Street from rs_tblLocation where LocationId = @location", ("@location", location)).Single()["Street"]);
        Assert.Equal($"/RS/SYBEVAN/RSLocationHistoryCalls.aspx?locationid={location}", saved.Submit("btnViewLocationHistory").Redirects[0]);

        // Delete is also reached through edit mode, starting from a fresh GET of the detail page.
        var deleted = browser.Get($"/RS/SYBEVAN/RSLocationDetail.aspx?locationid={location}").Submit("btnEditLocation").Submit("btnDeleteLocation");
        Assert.Equal("Location deleted successfully!", deleted.Text("lblActionMessage"));
        Assert.Empty(portal.Query("select LocationId from rs_tblLocation where LocationId = @location", ("@location", location)));
    }

    [Fact]
    public void GridColumnRulesHideAndRenameLocationListColumns()
    {
        try
        {
            // Column 4 is expected to be the County column, since that header must disappear.
            // Column 1 is given the header text "Place Label".
            portal.Query("insert into rs_tblPageGridViewColumnRule (Container, CommandName, GridViewId, ColumnIndex, ColumnHeaderText, CompanyId, IsActive) " +
                         "values ('LocationListControl.ascx', 'HIDE', 'gvLocationList', 4, null, 1, 1), " +
                         "('LocationListControl.ascx', 'RENAME', 'gvLocationList', 1, 'Place Label', 1, 1)");
            var grid = portal.SignIn("admin", "admin").Get("/RS/SYBEVAN/RSViewLocations.aspx").Text("gvLocationList");
            Assert.DoesNotContain("County", grid);
            Assert.Contains("Place Label", grid);
        }
        finally
        {
            // Removing every rule for this container, even after a failure, leaves the grid's
            // default columns for the other location tests.
            portal.Query("delete from rs_tblPageGridViewColumnRule where Container = 'LocationListControl.ascx'");
        }
    }

    [Fact]
    public void EachLocationHistoryTabShowsTheHeaderAndItsListAndItsTabsGoToTheirPages()
    {
        var browser = portal.SignIn("admin", "admin");
        int location = AddLocation(browser, "Tab Site", "Urbana", "IL", "Champaign");
        // Each pair gives a history page suffix and the text that page shows while its list is
        // empty for a new location.
        var tabs = new[] { ("Calls", "No service calls"), ("Contacts", "No contacts"), ("Visits", "No visits"),
            ("Estimates", "No estimates"), ("WorkOrders", "No work orders"), ("Invoices", "No invoices") };
        foreach (var (tab, empty) in tabs)
        {
            var page = browser.Get($"/RS/SYBEVAN/RSLocationHistory{tab}.aspx?locationid={location}");
            // Every history page is expected to show the same header address, built from
            // AddLocation's fixed street and zip.
            Assert.Equal("1 Test St, Urbana, IL 00000", page.Text("lblLocationFullAddress"));
            Assert.Contains(empty, page.Html);
        }
        var calls = browser.Get($"/RS/SYBEVAN/RSLocationHistoryCalls.aspx?locationid={location}");
        // i starts at 1 because tab 0 is the Calls page being posted from. Tab i is expected to
        // redirect to the page of tabs[i]; for example, tab2 leads to
        // RSLocationHistoryVisits.aspx.
        for (int i = 1; i < tabs.Length; i++)
            Assert.Equal($"/RS/SYBEVAN/RSLocationHistory{tabs[i].Item1}.aspx?locationid={location}",
                calls.Submit($"ctl00$MainContent$tcLocationHistory$tab{i}").Redirects[0]);
    }

    [Fact]
    public void ContactsAreSearchedAddedEditedUnlinkedAndDeleted()
    {
        var browser = portal.SignIn("admin", "admin");
        int location = AddLocation(browser, "Contact Site", "Quincy", "IL", "Adams");
        var added = browser.Get("/RS/SYBEVAN/RSViewContacts.aspx").Submit("btnAddNewContact");
        Assert.Equal("/RS/SYBEVAN/RSContactDetail.aspx?action=add", added.Redirects[0]);
        added = added.Submit("btnSaveContact", ("txtFirstName", "Carla"), ("txtLastName", "Searchable"), ("txtPhone", "555-0111"));
        Assert.Equal("Contact Successfully Saved!", added.Text("lblActionMessage"));
        // Single requires exactly one contact with this last name; its id is used by the rest of
        // the test.
        int contact = (int)portal.Query("select ContactId from rs_tblContact where LastName = 'Searchable'").Single()["ContactId"];

        // A partial last name is enough to find the contact.
        var found = browser.Get("/RS/SYBEVAN/RSViewContacts.aspx").Submit("btnSearchContacts", ("txtLastName", "Searchab"));
        Assert.Equal("1", found.Text("lblContactCount"));
        Assert.Contains("Carla", found.Text("gvContacts"));
        Assert.Equal("0", browser.Get("/RS/SYBEVAN/RSViewContacts.aspx").Submit("btnSearchContacts", ("txtContactID", "C-12")).Text("lblContactCount"));

        // An existing contact is linked to the location from the lookup grid, then a new one is added there.
        var manage = browser.Get($"/RS/SYBEVAN/RSManageContact.aspx?action=add&locationid={location}");
        // The grid text has each row's Select link followed by the contact id, so a row's position
        // in this list is its grid row index. IndexOf gives -1 when the id is not there.
        int row = Regex.Matches(manage.Text("gvLookupContact"), @"Select\s*(\d+)").Select(m => m.Groups[1].Value).ToList().IndexOf(contact.ToString());
        // The lookup row is selected and saved, which links the existing contact to the location.
        var linked = PostBack(manage, "ctl00$MainContent$gvLookupContact", $"Select${row}").Submit("btnSaveContact");
        Assert.Equal("Contact Successfully Saved!", linked.Text("lblMessage"));
        var created = browser.Get($"/RS/SYBEVAN/RSManageContact.aspx?action=add&locationid={location}").Submit("btnAddNewContact")
            .Submit("btnSaveContact", ("txtFirstName", "Dan"), ("txtLastName", "Newcontact"));
        // btnModalOK is expected to return to this location's contacts tab.
        Assert.Equal($"/RS/SYBEVAN/RSLocationHistoryContacts.aspx?locationid={location}", created.Submit("btnModalOK").Redirects[0]);
        // Two link rows are expected: the contact linked from the lookup and the one created in
        // the modal.
        Assert.Equal(2, portal.Query("select ContactId from rs_tblContactLocation where LocationId = @location", ("@location", location)).Count);

        // The location's contact list (by last name: Newcontact, Searchable) opens a contact in the modal form and unlinks one.
        var tab = browser.Get($"/RS/SYBEVAN/RSLocationHistoryContacts.aspx?locationid={location}");
        string grid = "ctl00$MainContent$ucLocationContactListControl$gvLocationContact";
        // Both postbacks below start from the same tab page state, so row 0 in the later delete is
        // still the first contact of the original list.
        var opened = PostBack(tab, grid, "Select$1").Submit("btnEditContact");
        Assert.Equal("Carla", Value(opened, "txtFirstName"));
        Assert.Equal("Contact Successfully Saved!", opened.Submit("btnSaveContact", ("txtTitle", "Owner")).Text("lblMessage"));
        Assert.Equal("Owner", portal.Query("select Title from rs_tblContact where ContactId = @contact", ("@contact", contact)).Single()["Title"]);
        // Delete$0 unlinks the first listed contact, leaving one of the two links.
        PostBack(tab, grid, "Delete$0");
        Assert.Equal(1, portal.Query("select ContactId from rs_tblContactLocation where LocationId = @location", ("@location", location)).Count);

        // The contact detail page edits with a billing location, unlinks the location and deletes the contact.
        var detail = browser.Get($"/RS/SYBEVAN/RSContactDetail.aspx?contactid={contact}").Submit("btnEditContact");
        // The billing location dropdown takes the location id itself as its option value.
        var saved = detail.Submit("btnSaveContact", ("ddlBillingLocationId", location.ToString()), ("txtMobile", "555-0199"));
        Assert.Equal("Contact Successfully Saved!", saved.Text("lblActionMessage"));
        var stored = portal.Query("select BillingLocationId, Mobile from rs_tblContact where ContactId = @contact", ("@contact", contact)).Single();
        Assert.Equal(location, stored["BillingLocationId"]);
        Assert.Equal("555-0199", stored["Mobile"]);
        detail = browser.Get($"/RS/SYBEVAN/RSContactDetail.aspx?contactid={contact}");
        // lnkRemove on the contact detail page unlinks the contact's location. The contact is then
        // deleted from a fresh page in edit mode.
        Assert.Equal("Location removed from contact successfully!", PostBack(detail, Target(detail, "lnkRemove")).Text("lblActionMessage"));
        var gone = browser.Get($"/RS/SYBEVAN/RSContactDetail.aspx?contactid={contact}").Submit("btnEditContact").Submit("btnDeleteContact");
        Assert.Equal("Contact Deleted Successfully!", gone.Text("lblActionMessage"));
        Assert.Empty(portal.Query("select ContactId from rs_tblContact where ContactId = @contact", ("@contact", contact)));
    }

    [Fact]
    public void VisitsAreAddedOnALocationAndItsPageEditedDeletedAndScheduledInColour()
    {
        var browser = portal.SignIn("admin", "admin");
        int location = AddLocation(browser, "Visit Site", "Galena", "IL", "Jo Daviess");
        var modal = browser.Get($"/RS/SYBEVAN/RSLocationHistoryVisits.aspx?locationid={location}").Submit("btnAddAppointment");
        // This finds the assign-to checkbox whose value is 2 and keeps its generated name, so that
        // posting the name with "2" ticks it.
        string bob = Regex.Match(modal.Html, "name=\"([^\"]*chkAssignTo\\$\\d+)\" value=\"2\"").Groups[1].Value;
        var saved = modal.Submit("btnSaveAppointment", ("ddlAppointmentType", Option(modal, "ddlAppointmentType", "Service Visit")),
            ("txtStartDate", "12/20/2026"), ("txtStartTime", "09:00"), ("txtEndDate", "12/20/2026"), ("txtEndTime", "11:00"),
            ("txtSubject", "Galena boiler check"), (bob, "2"));
        Assert.Equal("Appointment Successfully Saved!", saved.Text("lblMessage"));
        // Single requires exactly one appointment on this location. AssignTo and Location are
        // stored as display text: the assignee's name and the full address.
        var visit = portal.Query("select AppointmentID, AssignTo, Location from rs_tblAppointment where LocationID = @location", ("@location", location)).Single();
        Assert.Equal("Bob Tech", visit["AssignTo"]);
        Assert.Equal("1 Test St, Galena, IL 00000", visit["Location"]);
        Assert.Contains("Galena boiler check", browser.Get("/RS/SYBEVAN/RSViewVisits.aspx").Text("gvLocationAppointment"));

        // The add URL is opened and then switched to edit with btnEditAppointment before saving,
        // the same order the other detail pages use.
        var page = browser.Get($"/RS/SYBEVAN/RSManageAppointment.aspx?action=add&locationid={location}").Submit("btnEditAppointment");
        page = page.Submit("btnSaveAppointment", ("ddlAppointmentType", Option(page, "ddlAppointmentType", "Inspection")),
            ("txtStartDate", "12/21/2026"), ("txtStartTime", "13:00"), ("txtEndDate", "12/21/2026"), ("txtEndTime", "14:00"), ("txtSubject", "Galena inspection"));
        Assert.Equal("Appointment Successfully Saved!", page.Text("lblActionMessage"));
        // The id is found by subject, so this subject has to be unique among appointments.
        int added = (int)portal.Query("select AppointmentID from rs_tblAppointment where Subject = 'Galena inspection'").Single()["AppointmentID"];
        var edit = browser.Get($"/RS/SYBEVAN/RSManageAppointment.aspx?appointmentid={added}&locationid={location}");
        Assert.Equal("Galena inspection", Value(edit, "txtSubject"));
        edit.Submit("btnEditAppointment").Submit("btnSaveAppointment", ("txtDescription", "Annual"));
        Assert.Equal("Annual", portal.Query("select Description from rs_tblAppointment where AppointmentID = @added", ("@added", added)).Single()["Description"]);

        // The colour is written straight to the database.
        portal.Query("update rs_tblAppointment set AppointmentColor = '-65536' where AppointmentID = @added", ("@added", added));
        var scheduler = browser.Get("/RS/SYBEVAN/Telerik/Scheduler.aspx");
        // The lookahead ties both checks to one div: its title is "subject: description", and its
        // background accepts either spelling of the colour.
        Assert.Matches("<div (?=[^>]*title=\"Galena inspection: Annual\")[^>]*background-color:(Red|#FF0000)", scheduler.Html);
        Assert.Contains("Galena boiler check", scheduler.Html);
        // The scheduler shell page is expected to embed Scheduler.aspx by src rather than draw the
        // appointments itself.
        Assert.Contains("src=\"Scheduler.aspx\"", browser.Get("/RS/SYBEVAN/Telerik/RSScheduler.aspx").Html);

        var deleted = browser.Get($"/RS/SYBEVAN/RSManageAppointment.aspx?appointmentid={added}&locationid={location}")
            .Submit("btnEditAppointment").Submit("btnDeleteAppointment");
        Assert.Empty(portal.Query("select AppointmentID from rs_tblAppointment where AppointmentID = @added", ("@added", added)));
        Assert.Equal(200, deleted.Status);
    }

    [Fact]
    public void EmployeesAreListedGivenPermissionsAndAddedAndEditedWithAManager()
    {
        var browser = portal.SignIn("admin", "admin");
        var list = browser.Get("/RS/SYBEVAN/RSViewEmployees.aspx");
        Assert.Contains("Tech", list.Text("gvEmployeeList"));
        // The permission link is expected to open a page with the write-rights checkbox.
        Assert.Contains("chkCanWrite", PostBack(list, Target(list, "lnkManagePermission")).Html);

        var add = list.Submit("btnAddNewEmployee");
        Assert.Equal("/RS/SYBEVAN/RSManageEmployee.aspx?action=add", add.Redirects[0]);
        var saved = add.Submit("btnSaveEmployee", ("txtFirstName", "Mia"), ("txtLastName", "Boss"), ("txtHireDate", "01/05/2026"), ("txtEmail", "mia@example.com"));
        Assert.Equal("Employee Successfully Saved!", saved.Text("lblActionMessage"));
        // Single requires exactly one employee with this last name; the id becomes the manager
        // chosen below.
        int manager = (int)portal.Query("select EmployeeID from rs_tblEmployee where LastName = 'Boss'").Single()["EmployeeID"];
        // The group is set in the database before the worker is edited to report to this employee.
        portal.Query("update rs_tblEmployee set GroupId = 2 where EmployeeID = @manager", ("@manager", manager));

        browser.Get("/RS/SYBEVAN/RSManageEmployee.aspx?action=add").Submit("btnSaveEmployee", ("txtFirstName", "Nat"), ("txtLastName", "Worker"), ("txtHireDate", "02/01/2026"));
        int worker = (int)portal.Query("select EmployeeID from rs_tblEmployee where LastName = 'Worker'").Single()["EmployeeID"];
        var edit = browser.Get($"/RS/SYBEVAN/RSManageEmployee.aspx?employeeid={worker}").Submit("btnEditEmployee");
        // ddlReportsTo takes the manager's EmployeeID as its value, and the stored ReportsTo must
        // equal it.
        Assert.Equal("Employee Successfully Saved!", edit.Submit("btnSaveEmployee", ("ddlReportsTo", manager.ToString())).Text("lblActionMessage"));
        Assert.Equal(manager, portal.Query("select ReportsTo from rs_tblEmployee where EmployeeID = @worker", ("@worker", worker)).Single()["ReportsTo"]);
    }

    [Fact]
    public void AUserWithoutWriteOrDeleteRightsIsRefused()
    {
        var admin = portal.SignIn("admin", "admin");
        int location = AddLocation(admin, "Guarded Site", "Cairo", "IL", "Alexander");
        // The appointment is created while the rights are intact, so there is a row to try to
        // change after write rights are removed.
        var visit = admin.Get($"/RS/SYBEVAN/RSManageAppointment.aspx?action=add&locationid={location}").Submit("btnEditAppointment");
        visit.Submit("btnSaveAppointment", ("ddlAppointmentType", Option(visit, "ddlAppointmentType", "Inspection")), ("txtStartDate", "12/22/2026"),
            ("txtStartTime", "09:00"), ("txtEndDate", "12/22/2026"), ("txtEndTime", "10:00"), ("txtSubject", "Guarded visit"));
        int appointment = (int)portal.Query("select AppointmentID from rs_tblAppointment where Subject = 'Guarded visit'").Single()["AppointmentID"];
        try
        {
            // The rights are changed on employee 1, and the refusals are expected when signing in
            // as admin. The finally block turns both rights back on.
            portal.Query("update rs_tblEmployee set CanDelete = 0 where EmployeeID = 1");
            // A new sign-in follows each rights change, and the refusals are checked on that new
            // session.
            var browser = portal.SignIn("admin", "admin");
            var list = browser.Get("/RS/SYBEVAN/RSViewLocations.aspx").Submit("btnSearchLocations", ("txtLocationID", location.ToString()));
            Assert.Equal(Denied, PostBack(list, Target(list, "lnkDelete")).Text("lblActionMessage"));
            // The refusal must leave the location row in place, not just show the message.
            Assert.Single(portal.Query("select LocationId from rs_tblLocation where LocationId = @location", ("@location", location)));

            portal.Query("update rs_tblEmployee set CanWrite = 0 where EmployeeID = 1");
            browser = portal.SignIn("admin", "admin");
            Assert.Equal(Denied, browser.Get($"/RS/SYBEVAN/RSLocationDetail.aspx?locationid={location}").Submit("btnEditLocation").Text("lblActionMessage"));
            Assert.Equal(Denied, browser.Get($"/RS/SYBEVAN/RSLocationHistoryCalls.aspx?locationid={location}").Submit("lnkAddCall").Text("lblActionMessage"));
            Assert.Equal(Denied, browser.Get("/RS/SYBEVAN/RSViewContacts.aspx").Submit("btnAddNewContact").Text("lblActionMessage"));
            Assert.Equal(Denied, browser.Get("/RS/SYBEVAN/RSViewEmployees.aspx").Submit("btnAddNewEmployee").Text("lblActionMessage"));
            var edited = browser.Get($"/RS/SYBEVAN/RSManageAppointment.aspx?appointmentid={appointment}&locationid={location}").Submit("btnEditAppointment");
            Assert.Equal(Denied, edited.Submit("btnSaveAppointment", ("txtSubject", "Changed visit")).Text("lblActionMessage"));
            // The subject stays "Guarded visit", which shows the refused save changed nothing.
            Assert.Single(portal.Query("select AppointmentID from rs_tblAppointment where Subject = 'Guarded visit'"));
        }
        finally
        {
            portal.Query("update rs_tblEmployee set CanWrite = 1, CanDelete = 1 where EmployeeID = 1");
        }
    }

    [Fact]
    public void AUserWithoutWriteRightsCannotSaveAContactOrALocation()
    {
        // The location is created before write rights are removed, so there is an existing row to
        // try to rename.
        int location = AddLocation(portal.SignIn("admin", "admin"), "Read Only Site", "Cairo", "IL", "Alexander");
        try
        {
            portal.Query("update rs_tblEmployee set CanWrite = 0 where EmployeeID = 1");
            var browser = portal.SignIn("admin", "admin");
            var contact = browser.Get($"/RS/SYBEVAN/RSManageContact.aspx?action=add&locationid={location}").Submit("btnAddNewContact")
                .Submit("btnSaveContact", ("txtFirstName", "Ro"), ("txtLastName", "Nowrite"));
            Assert.Equal(Denied, contact.Text("lblMessage"));
            // No contact row may exist after the refused save.
            Assert.Empty(portal.Query("select ContactId from rs_tblContact where LastName = 'Nowrite'"));
            var saved = browser.Get($"/RS/SYBEVAN/RSManageLocation.aspx?action=edit&locationid={location}").Submit("btnSaveLocation", ("txtLocationName", "Renamed Site"));
            Assert.Equal(Denied, saved.Text("lblActionMessage"));
            Assert.Equal("Read Only Site", portal.Query("select LocationName from rs_tblLocation where LocationId = @location", ("@location", location)).Single()["LocationName"]);
        }
        finally
        {
            // Write rights are restored even if an assertion failed, because the other tests sign
            // in as the same employee.
            portal.Query("update rs_tblEmployee set CanWrite = 1 where EmployeeID = 1");
        }
    }

    [Fact]
    public void OnlyAdministratorsManagersAndSuperusersMayManageEmployees()
    {
        try
        {
            // Group 4 is expected to be refused the employee page. The group is set back to 1 in
            // finally.
            portal.Query("update rs_tblEmployee set GroupId = 4 where EmployeeID = 1");
            var page = portal.SignIn("admin", "admin").Get("/RS/SYBEVAN/RSManageEmployee.aspx?employeeid=2");
            Assert.Equal("You Do Not Have Permission To View This Page!", page.Text("lblMessage"));
            // Besides the message, the form itself must be absent, so no field of employee 2 is
            // shown.
            Assert.DoesNotContain("txtFirstName", page.Html);
        }
        finally
        {
            portal.Query("update rs_tblEmployee set GroupId = 1 where EmployeeID = 1");
        }
    }

    /// <summary>Adds a location through RSLocationDetail (street "1 Test St", zip 00000) and returns its id.</summary>
    private int AddLocation(Browser browser, string name, string city, string state, string county)
    {
        // The street and zip are fixed, so other tests can predict addresses such as "1 Test St,
        // Urbana, IL 00000". County is sent too for the county filter.
        var page = browser.Get("/RS/SYBEVAN/RSLocationDetail.aspx?action=add").Submit("btnSaveLocation", ("txtLocationName", name),
            ("txtStreet", "1 Test St"), ("txtCity", city), ("txtState", state), ("txtCounty", county), ("txtZip", "00000"));
        // The id is read from the saved form. If the save did not fill txtLocationId, Value
        // returns null and int.Parse throws, failing the calling test.
        return int.Parse(Value(page, "txtLocationId"));
    }

    /// <summary>Adds a call to a location through its history tab's call modal.</summary>
    private static void AddCall(Browser browser, int location, string subject, string type, string status)
    {
        // Calls are added through the location's history tab, which links each call to that
        // location as it is saved. Every call gets the date 12/02/2026 at 10:00.
        var modal = browser.Get($"/RS/SYBEVAN/RSLocationHistoryCalls.aspx?locationid={location}").Submit("lnkAddCall");
        modal.Submit("btnSaveCall", ("txtDate", "12/02/2026"), ("txtTime", "10:00"), ("txtSubject", subject),
            ("ddlCallType", Option(modal, "ddlCallType", type)), ("ddlCallStatus", Option(modal, "ddlCallStatus", status)));
    }

    /// <summary>Posts the page back as its __doPostBack links do, for the control and argument given.</summary>
    internal static Page PostBack(Page page, string target, string argument = "") =>
        page.Submit("__dummy", ("__EVENTTARGET", target), ("__EVENTARGUMENT", argument));

    /// <summary>The __doPostBack target of the index-th link whose control ID ends with the given ID.</summary>
    internal static string Target(Page page, string id, int index = 0) =>
        Regex.Matches(page.Html, $"id=\"[\\w]*{id}(?:_\\d+)?\" href=\"javascript:__doPostBack\\(&#39;([^&]+)&#39;")[index].Groups[1].Value;

    /// <summary>The full form name of the field whose name ends with the given path (for controls that repeat an ID).</summary>
    internal static string Name(Page page, string path) =>
        Regex.Match(page.Html, $"name=\"([^\"]*\\${Regex.Escape(path)})\"").Groups[1].Value;

    /// <summary>
    /// Takes the first input whose name ends in "$" plus the id and returns its HTML-decoded value.
    /// It returns null when there is no such input or it has no value attribute; for example,
    /// name="ctl00$MainContent$txtCity" value="Juneau" gives "Juneau".
    /// </summary>
    internal static string Value(Page page, string id)
    {
        // The id is placed in the pattern without escaping, so the ids passed must contain no
        // regex characters.
        var input = Regex.Match(page.Html, $"<input[^>]*name=\"[^\"]*\\${id}\"[^>]*>").Value;
        var value = Regex.Match(input, "value=\"([^\"]*)\"");
        return value.Success ? WebUtility.HtmlDecode(value.Groups[1].Value) : null;
    }

    /// <summary>
    /// Finds the select whose name ends in the given id, then returns the value of the option whose
    /// text equals the given text exactly. For example, the text "Open" gives that option's value.
    /// It returns an empty string when there is no match.
    /// </summary>
    internal static string Option(Page page, string select, string text) =>
        Regex.Match(Regex.Match(page.Html, $"<select[^>]*name=\"[^\"]*\\${select}\"[^>]*>(.*?)</select>", RegexOptions.Singleline).Groups[1].Value,
            $"<option[^>]*value=\"([^\"]*)\"[^>]*>{Regex.Escape(text)}</option>").Groups[1].Value;
}
