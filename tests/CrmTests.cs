// Tests of the CRM module: landing, agent hierarchy, clients, client detail, agents and permissions, reports, newsletters.
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace priraLio.Tests;

/// <summary>
/// xUnit runs the classes of one collection one after another, so these tests never overlap with
/// other "Portal" classes that use the same database, work folder and mail pickup folder.
/// </summary>
[Collection("Portal")]
public class CrmTests
{
    /// <summary>
    /// The fixture supplies the SQL helper Query, SignIn and Register, and the Work folder that
    /// holds the site's files and the mail pickup folder.
    /// </summary>
    private readonly PortalFixture portal;
    public CrmTests(PortalFixture portal) => this.portal = portal;

    /// <summary>
    /// Gives "T" plus the first seven hex digits of a new GUID, for example "T3f9a0c1". It is
    /// appended to names so that rows left by earlier runs in the shared database don't collide
    /// with this run's rows, and so that exact-match lookups such as ClientId find one row.
    /// </summary>
    private static string Tag() => "T" + Guid.NewGuid().ToString("N")[..7];

    /// <summary>The postback target of the link with the given ID in the table row that shows the given text.</summary>
    private static string Target(Page page, string rowText, string id)
    {
        // Matches each <tr>…</tr> whose body holds no further "<tr" (a tempered, lazy match;
        // Singleline lets "." cross newlines), so a row of a nested grid is matched on its own and
        // is not swallowed by its outer row. Rows that show the text but lack the link are
        // skipped, and the first row with both wins.
        foreach (Match row in Regex.Matches(page.Html, "<tr[^>]*>(?:(?!<tr).)*?</tr>", RegexOptions.Singleline))
            if (row.Value.Contains(rowText))
            {
                // ASP.NET writes the quotes of the postback call as &#39;. [^&]* stops at the
                // closing entity, and the capture must end in "$" plus the ID. For ID "lnkDelete"
                // that captures a full UniqueID ending in "$lnkDelete". The ID is spliced into the
                // pattern as is, so it must hold no regex metacharacters.
                var m = Regex.Match(row.Value, @"__doPostBack\(&#39;([^&]*\$" + id + @")&#39;");
                if (m.Success) return m.Groups[1].Value;
            }
        // A missing row or link fails the test with a message naming both, instead of posting an
        // empty event target.
        throw new InvalidOperationException($"no {id} in a row showing {rowText}");
    }

    /// <summary>The form name of the field whose name ends with the given part (for IDs shared by two controls of a page).</summary>
    private static string F(Page page, string suffix) =>
        Regex.Match(page.Html, "name=\"([^\"]*\\$" + Regex.Escape(suffix) + ")\"").Groups[1].Value;

    /// <summary>
    /// Posts the page back as the link's script would: __EVENTTARGET is the UniqueID found by
    /// Target, __EVENTARGUMENT is empty, and "none" is passed where a button name would go.
    /// </summary>
    private static Page Click(Page page, string rowText, string id) =>
        page.Submit("none", ("__EVENTTARGET", Target(page, rowText, id)), ("__EVENTARGUMENT", ""));

    /// <summary>
    /// Single() throws when no employee or several employees have this first name, which is why
    /// callers pass tagged first names.
    /// </summary>
    private int EmployeeId(string firstName) =>
        (int)portal.Query("select EmployeeID from rs_tblEmployee where FirstName = @firstName", ("@firstName", firstName)).Single()["EmployeeID"];

    /// <summary>
    /// As with EmployeeId, Single() requires exactly one client with this last name, so callers use
    /// tagged last names.
    /// </summary>
    private int ClientId(string lastName) =>
        (int)portal.Query("select ClientID from rs_tblClient where LastName = @lastName", ("@lastName", lastName)).Single()["ClientID"];

    /// <summary>The mails in the pickup folder (quoted-printable soft breaks and "=3D" undone) that contain the text.</summary>
    private List<string> Mails(string text) => Directory.GetFiles(Path.Combine(portal.Work, "mail"))
        .Select(f => File.ReadAllText(f).Replace("=\r\n", "").Replace("=3D", "=")).Where(m => m.Contains(text)).ToList();

    /// <summary>Adds an agent reporting to the signed-in user through the agent form; returns the new EmployeeID.</summary>
    private int AddAgent(Browser browser, string firstName, string lastName = "Agent")
    {
        // The hire date is in M/d/yyyy form. The e-mail is built from the first name, and the
        // registration-notice test later looks for that address in the mail.
        var page = browser.Get("/RS/CRM/RSAgentDetail.aspx?action=add").Submit("btnSaveAgent", ("txtFirstName", firstName),
            ("txtLastName", lastName), ("txtHireDate", "1/2/2020"), ("chkIsLicensed", "on"), ("txtEmail", firstName + "@example.com"));
        // Checking the message first makes a failed save fail here, rather than later as a
        // confusing error from Single() in EmployeeId.
        Assert.Equal("Agent Successfully Saved!", page.Text("lblActionMessage"));
        // The saved page does not show the new ID, so it is read back from the database by the
        // first name.
        return EmployeeId(firstName);
    }

    /// <summary>Opens an agent's Manage Permission modal on RSAgentManagePermission.</summary>
    private static Page OpenPermission(Browser admin, string firstName) =>
        Click(admin.Get("/RS/CRM/RSAgentManagePermission.aspx"), firstName, "lnkManagePermission");

    /// <summary>
    /// A signed-in user for a new agent: the administrator adds the agent, gives a PIN, the technician group and the
    /// rights (read, plus write when asked) in Manage Permission, and the agent registers on the portal.
    /// </summary>
    private (Browser Browser, int EmployeeId) AgentUser(Browser admin, string firstName, bool canWrite)
    {
        // Creates the agent under the signed-in administrator; the returned ID drives both the PIN
        // and the registration.
        int id = AddAgent(admin, firstName);
        // The PIN comes from the ID, so employee 57 gets "7057". This keeps agents from this
        // helper apart from each other and from the seeded PINs 1001 and 1002. The permission test
        // uses 8000+id, and the two ranges stay apart while IDs are below 1000.
        string pin = (7000 + id).ToString();
        // Checkboxes are posted as "on", as a browser posts a ticked box; read access, login and
        // active status are always set.
        var fields = new List<(string, string)> { ("txtPIN", pin), ("rdlEmployeeGroup", "4"), ("chkEnableLogin", "on"), ("chkIsActive", "on"), ("chkCanRead", "on") };
        // Only write can be added. Delete is never granted here, so users made by this helper
        // cannot delete clients.
        if (canWrite) fields.Add(("chkCanWrite", "on"));
        // The modal is opened fresh for this agent, so the save posts the view state of the row
        // just clicked and not of another employee.
        var saved = OpenPermission(admin, firstName).Submit("btnSavePermission", fields.ToArray());
        Assert.Equal("Permission Successfully Saved!", saved.Text("lblManagePermissionHeader"));
        // Registers with the lower-cased first name as user name, the PIN, and the employee ID as
        // a string; only the browser of the returned pair is kept.
        var (browser, _) = portal.Register(firstName.ToLowerInvariant(), pin, id.ToString());
        return (browser, id);
    }

    /// <summary>Adds a client of the signed-in agent through RSMyClients' create-client modal.</summary>
    private static Page AddClient(Browser browser, string firstName, string lastName)
    {
        // btnAddNew opens the create-client modal; the modal's fields share IDs with other
        // controls, so their form names are resolved with F from this page.
        var page = browser.Get("/RS/CRM/RSMyClients.aspx").Submit("btnAddNew");
        // Returns the page after the save; callers read lblCreateClientHeader to see whether the
        // client was created.
        return page.Submit("btnSaveClient", (F(page, "ucModalCreateClientControl$txtFirstName"), firstName),
            (F(page, "ucModalCreateClientControl$txtLastName"), lastName));
    }

    [Fact]
    public void LandingShowsItsHeaderAndAccountsClearsTheSelectedAgent()
    {
        var admin = portal.SignIn("admin", "admin");
        // The home page must render its header label with the expected text.
        Assert.Equal("ZALTANEX Home", admin.Get("/RS/CRM/RSZaltanexHome.aspx").Text("lblNordaVioPageHeader"));

        string lea = "Lea" + Tag();
        AddAgent(admin, lea);
        // Drilling into the new agent changes the agent shown in the header. The next assertion
        // proves the header no longer shows the administrator, so the later reset is really
        // tested.
        var drilled = Click(admin.Get("/RS/CRM/RSMyAgents.aspx"), lea, "lnkViewAssociates");
        Assert.NotEqual("Ann Admin", drilled.Text("lblAgentName"));

        var page = admin.Get("/RS/CRM/RSAccounts.aspx");
        // RSAccounts answers with exactly one redirect, to My Agents. Single() fails if there is
        // none or if there are more.
        Assert.Equal("/RS/CRM/RSMyAgents.aspx", page.Redirects.Single());
        // After the redirect the header shows the signed-in administrator again, so the
        // drilled-into selection did not survive.
        Assert.Equal("Ann Admin", page.Text("lblAgentName"));
        Assert.Contains("value=\"My Agents\"", page.Html);
    }

    [Fact]
    public void AgentHierarchyDrillsIntoADownlineAgentGoesBackUpAndSwitchesToClients()
    {
        var admin = portal.SignIn("admin", "admin");
        // Both agents share the last name "Lead", so the header check after drilling in covers the
        // full "first last" name.
        string ada = "Ada" + Tag(), abe = "Abe" + Tag();
        AddAgent(admin, ada, "Lead");
        AddAgent(admin, abe, "Lead");

        var page = admin.Get("/RS/CRM/RSAccounts.aspx");
        Assert.Contains(ada, page.Html);
        Assert.Contains(abe, page.Html);

        // After drilling into one agent, only that agent's downline is listed, so the sibling
        // agent must disappear.
        page = Click(page, ada, "lnkViewAssociates");
        Assert.Equal(ada + " Lead", page.Text("lblAgentName"));
        // When another agent is shown, the tab button reads "<first name> - Agents" instead of "My
        // Agents".
        Assert.Contains($"value=\"{ada} - Agents\"", page.Html);
        Assert.DoesNotContain(abe, page.Html);

        // The upline link's UniqueID is read from the header control's markup; posting back on it
        // returns to the agent's upline, the administrator, whose list shows the sibling again.
        page = page.Submit("none", ("__EVENTTARGET", Regex.Match(page.Html, @"ctl00\$MainContent\$ucAgentHeaderControl\$lnkUplineLeader").Value));
        Assert.Equal("Ann Admin", page.Text("lblAgentName"));
        Assert.Contains(abe, page.Html);

        // The clients tab is posted as a button. The page redirects, possibly more than once, so
        // the last redirect is the one checked.
        page = page.Submit(F(page, "tcMyHome$tab1"));
        Assert.Equal("/RS/CRM/RSMyClients.aspx", page.Redirects.Last());
        Assert.Contains("lblClientCount", page.Html);
    }

    [Fact]
    public void ADownlineAgentWithTheUsersFirstNameKeepsHerOwnTabs()
    {
        // Ann Low, who reports to Bob Tech, shares the administrator's first name. She is removed again: the
        // company's agent list, which other tests click through, shows one page.
        string tag = Tag();
        // The employee is inserted directly with ReportsTo 2, so she sits under employee 2 and not
        // directly under the administrator. The same batch selects the new ID back by the tagged
        // last name.
        var id = portal.Query("insert into rs_tblEmployee (CompanyID, ReportsTo, FirstName, LastName) values (1, 2, 'Ann', @lastName); "
            + "select EmployeeID from rs_tblEmployee where LastName = @lastName", ("@lastName", "Low" + tag)).Single()["EmployeeID"];
        try
        {
            var admin = portal.SignIn("admin", "admin");
            // Two drills in a row: first into employee 2's downline, then into the inserted
            // agent's row found by her tagged last name.
            var page = Click(Click(admin.Get("/RS/CRM/RSMyAgents.aspx"), "Bob", "lnkViewAssociates"), "Low" + tag, "lnkViewAssociates");
            Assert.Contains("value=\"Ann - Agents\"", page.Html);
            page = page.Submit(F(page, "tcMyHome$tab1"));
            // After the tab switch the header must still name the inserted agent in full, even
            // though her first name matches the signed-in user's.
            Assert.Equal("Ann Low" + tag, page.Text("lblAgentName"));
            Assert.Contains("value=\"Ann - Clients\"", page.Html);
        }
        finally { portal.Query("delete from rs_tblEmployee where EmployeeID = @id", ("@id", id)); }
    }

    [Fact]
    public void ClientsAreAddedSearchedMappedAndDeleted()
    {
        var admin = portal.SignIn("admin", "admin");
        string tag = Tag();
        // Only the first creation's header is asserted; the second client is checked through the
        // list below.
        Assert.Equal("Client Successfully Created!", AddClient(admin, "Cy", "Alpha" + tag).Text("lblCreateClientHeader"));
        AddClient(admin, "Di", "Beta" + tag);
        int alpha = ClientId("Alpha" + tag);

        var list = admin.Get("/RS/CRM/RSMyClients.aspx");
        Assert.Contains("Alpha" + tag, list.Html);
        Assert.Contains("Beta" + tag, list.Html);

        // The search narrows the list by part of the last name, or by account id.
        var found = list.Submit("btnSearchClients", (F(list, "ucMyClientListControl$txtLastName"), "pha" + tag));
        Assert.Equal("1", found.Text("lblClientCount"));
        Assert.DoesNotContain("Beta" + tag, found.Html);
        // Posted from the first, unfiltered list page rather than from the filtered one, so only
        // the numeric ClientID decides the result.
        found = list.Submit("btnSearchClients", ("txtAccountID", alpha.ToString()));
        Assert.Equal("1", found.Text("lblClientCount"));
        Assert.Contains("Alpha" + tag, found.Html);

        // The map shows the billing address saved on the client's page.
        admin.Get($"/RS/CRM/RSClientDetail.aspx?Clientid={alpha}").Submit("btnSaveAddressInfo",
            ("txtBillingStreet", "12 Elm Street"), ("txtBillingCity", "Springfield"), ("txtBillingState", "IL"), ("txtBillingZipCode", "62701"));
        // The map link sits in the client's row on a fresh list page; its marker data must include
        // the billing street saved just above.
        var map = Click(admin.Get("/RS/CRM/RSMyClients.aspx"), "Alpha" + tag, "lnkViewMap");
        Assert.Contains("12 Elm Street", map.Text("map-markers"));

        // The map page still carries the client grid, so the delete link of the other client is
        // clicked there.
        var deleted = Click(map, "Beta" + tag, "lnkDeleteClient");
        Assert.Equal("Client Deleted Successfully!", deleted.Text("lblActionMessage"));
        // The row must be gone from the database as well as from a newly loaded list.
        Assert.Empty(portal.Query("select ClientID from rs_tblClient where LastName = @lastName", ("@lastName", "Beta" + tag)));
        Assert.DoesNotContain("Beta" + tag, admin.Get("/RS/CRM/RSMyClients.aspx").Html);
    }

    [Fact]
    public void AClientWithoutFirstOrLastNameIsRefused()
    {
        var admin = portal.SignIn("admin", "admin");
        string tag = Tag();
        // An empty first name with a tagged last name, then a tagged first name with an empty last
        // name; neither may report success.
        Assert.NotEqual("Client Successfully Created!", AddClient(admin, "", "Nameless" + tag).Text("lblCreateClientHeader"));
        Assert.NotEqual("Client Successfully Created!", AddClient(admin, "First" + tag, "").Text("lblCreateClientHeader"));
        // One query covers both attempts: no row may hold either tagged name.
        Assert.Empty(portal.Query("select ClientID from rs_tblClient where LastName = @lastName or FirstName = @firstName", ("@lastName", "Nameless" + tag), ("@firstName", "First" + tag)));
    }

    [Fact]
    public void AnAccountIdWithLettersFindsNoClientInTheClientLists()
    {
        var admin = portal.SignIn("admin", "admin");
        // On My Clients, a non-numeric account ID gets a message instead of a search.
        var page = admin.Get("/RS/CRM/RSMyClients.aspx").Submit("btnSearchClients", ("txtAccountID", "A-17"));
        Assert.Equal("Please Enter A Numeric Account ID!", page.Text("lblActionMessage"));
        // The other two client lists answer the same input with a count of 0. EmployeeID 1 is the
        // administrator, to whom agents added by this class report.
        foreach (var url in new[] { "/RS/CRM/RSMyAgentClients.aspx", "/RS/CRM/RSViewClientByAgent.aspx?EmployeeID=1" })
            Assert.Equal("0", admin.Get(url).Submit("btnSearchClients", ("txtAccountID", "A-17")).Text("lblClientCount"));
    }

    [Fact]
    public void AgentClientListsShowTheClientsOfTheAgentsReportingToTheShownAgent()
    {
        var admin = portal.SignIn("admin", "admin");
        string tag = Tag();
        // The agent gets write access so that it can create its own client.
        var (agent, agentId) = AgentUser(admin, "Wes" + tag, canWrite: true);
        AddClient(agent, "Gil", "Down" + tag);
        // The administrator's own client must not appear among the clients of the administrator's
        // downline agents.
        AddClient(admin, "Hal", "Mine" + tag);

        var clients = admin.Get("/RS/CRM/RSMyAgentClients.aspx");
        Assert.Contains("Down" + tag, clients.Html);
        Assert.DoesNotContain("Mine" + tag, clients.Html);

        // Manage Permission's "View Clients" opens the agent's clients on RSViewClientByAgent.
        var byAgent = Click(admin.Get("/RS/CRM/RSAgentManagePermission.aspx"), "Wes" + tag, "lnkViewClient");
        // Exactly one redirect, to the by-agent list with the agent's ID. The count is 1 because
        // the new agent owns only the client added above.
        Assert.Equal($"/RS/CRM/RSViewClientByAgent.aspx?EmployeeID={agentId}", byAgent.Redirects.Single());
        Assert.Equal("1", byAgent.Text("lblClientCount"));
        Assert.Contains("Down" + tag, byAgent.Html);
    }

    [Fact]
    public void ClientListsShowTheirSecondPage()
    {
        // 21 clients of Bob Tech (employee 2, reporting to the administrator): one more than a page holds.
        string tag = Tag();
        // i runs from 0 to 20 inclusive, so 21 rows are inserted, with last names Zz<tag>00
        // through Zz<tag>20, under employee 2 and company 1.
        for (int i = 0; i <= 20; i++)
            portal.Query("insert into rs_tblClient (AgentID, CompanyID, FirstName, LastName) values (2, 1, 'Pg', @lastName)", ("@lastName", $"Zz{tag}{i:00}"));
        var admin = portal.SignIn("admin", "admin");
        // Three lists cover employee 2's clients: My Agents' "View Client" link in that row, the
        // by-agent URL opened directly, and the administrator's downline clients.
        foreach (var page in new[] { Click(admin.Get("/RS/CRM/RSMyAgents.aspx"), "Bob", "lnkViewClient"),
            admin.Get("/RS/CRM/RSViewClientByAgent.aspx?EmployeeID=2"), admin.Get("/RS/CRM/RSMyAgentClients.aspx") })
        {
            // The pager link's call carries the grid's UniqueID, with "Page$2" as its argument;
            // the UniqueID is captured here so the same postback can be sent.
            string grid = Regex.Match(page.Html, @"__doPostBack\(&#39;([^&]*gvClients)&#39;,&#39;Page\$2&#39;\)").Groups[1].Value;
            // The client with suffix 20 is expected on page 2 of every one of the three lists.
            Assert.Contains($"Zz{tag}20", page.Submit("none", ("__EVENTTARGET", grid), ("__EVENTARGUMENT", "Page$2")).Html);
        }
    }

    [Fact]
    public void ClientDetailPanesSaveAndShowTheSavedValues()
    {
        var admin = portal.SignIn("admin", "admin");
        string tag = Tag();
        AddClient(admin, "Ivy", "Detail" + tag);
        string url = $"/RS/CRM/RSClientDetail.aspx?Clientid={ClientId("Detail" + tag)}";

        // Only phone and e-mail are posted; the other fields come from the freshly loaded page.
        var saved = admin.Get(url).Submit("btnSaveClientInfo", ("txtPhone", "555-0101"), ("txtEmail", "ivy@example.com"));
        Assert.Equal("Client Information Successfully Saved!", saved.Text("lblActionMessage"));
        // Confirming the saved message redirects once, to a URL ending in selindex=0; the orders
        // modal's Return below ends in selindex=1.
        Assert.EndsWith("selindex=0", saved.Submit("btnModalOK").Redirects.Single());
        // Each pane is saved from a fresh GET, so every post carries the values already saved by
        // the earlier steps instead of stale ones.
        admin.Get(url).Submit("btnSaveAccountInfo", ("ddlAccountStatus", "2"), ("ddlAnnualReviewMonth", "March"), ("txtAnnualIncome", "50000"), ("txtAccountType", "IRA"));
        admin.Get(url).Submit("btnSaveAddressInfo", ("txtShippingCity", "Shelbyville"));
        var described = admin.Get(url);
        // The description box's ID is shared with another control, so its form name is looked up
        // with F on the page just loaded.
        described.Submit("btnSaveDescription", (F(described, "ucClientDetailControl$txtDescription"), "Long-time client"));
        admin.Get(url).Submit("btnSaveNotes", ("txtNote", "Call in spring"));

        var page = admin.Get(url);
        Assert.Contains("value=\"555-0101\"", page.Html);
        Assert.Contains("value=\"ivy@example.com\"", page.Html);
        // Saved drop-down values come back as selected options: account status 2 and the March
        // review month.
        Assert.Contains("<option selected=\"selected\" value=\"2\">", page.Html);
        Assert.Contains("<option selected=\"selected\" value=\"March\">", page.Html);
        // The annual income comes back in a label, not in an input value.
        Assert.Equal("50000", page.Text("lblAnnualIncome"));
        Assert.Contains("value=\"IRA\"", page.Html);
        Assert.Contains("value=\"Shelbyville\"", page.Html);
        Assert.Contains("Long-time client</textarea>", page.Html);
        Assert.Contains("Call in spring</textarea>", page.Html);
        page.Submit("btnSaveNotes");   // saved again as shown: the text area adds nothing to the note
        // The note must be stored exactly as typed once, with nothing added by the repeated save.
        Assert.Equal("Call in spring", portal.Query("select Note from rs_tblClient where ClientID = @clientId", ("@clientId", ClientId("Detail" + tag))).Single()["Note"]);
    }

    [Fact]
    public void ClientActivityOrdersAttachmentsAndDeleteWork()
    {
        var admin = portal.SignIn("admin", "admin");
        string tag = Tag();
        AddClient(admin, "Jo", "Account" + tag);
        int clientId = ClientId("Account" + tag);
        string url = $"/RS/CRM/RSClientDetail.aspx?Clientid={clientId}";

        // Activity history with an activity code.
        var page = admin.Get(url).Submit("none", ("__EVENTTARGET", "ctl00$MainContent$ucClientDetailControl$ddlActivityCode"), ("ddlActivityCode", "2"));
        page = page.Submit("btnAddActivityHistory", ("txtActivityData", "Met about renewal " + tag));
        Assert.Equal("Activity History Added Successfully!", page.Text("lblActionMessage"));
        // A newly loaded detail page must list the new activity.
        Assert.Contains("Met about renewal " + tag, admin.Get(url).Html);

        // Account orders: a provider's products are added, one is removed.
        page = admin.Get(url).Submit("btnManageClientOrder");
        // Choosing provider 1 posts back and fills the product checkbox list that the next step
        // ticks.
        page = page.Submit("none", ("__EVENTTARGET", "ctl00$MainContent$ucClientDetailControl$ucModalAccountOrderControl$ddlProvider"), ("ddlProvider", "1"));
        // The first two product checkboxes are ticked by their resolved form names and added to
        // the order grid together.
        page = page.Submit("btnAddProduct", (F(page, "chkProduct$0"), "1"), (F(page, "chkProduct$1"), "2"));
        Assert.Contains("Term Life 20", page.Text("gvAccountOrder"));
        Assert.Contains("Whole Life", page.Text("gvAccountOrder"));
        // Deletes the order row that shows the first product; only the second stays in the grid.
        page = Click(page, "Term Life 20", "lnkDelete");
        Assert.DoesNotContain("Term Life 20", page.Text("gvAccountOrder"));
        // The modal's Return button redirects once, to a URL ending in selindex=1.
        Assert.EndsWith("selindex=1", page.Submit(F(page, "ucModalAccountOrderControl$btnReturn")).Redirects.Single());
        // The order table keys orders by AccountID, which is matched here with the client ID
        // passed as a string; exactly one order row must remain.
        Assert.Equal("Whole Life", (string)portal.Query("select p.ProductName from rs_tblAccountOrder o join rs_tblProduct p on p.ProductID = o.ProductID where o.AccountID = @clientId", ("@clientId", clientId.ToString())).Single()["ProductName"]);

        // An attachment is uploaded into the company's attachment folder, listed and deleted.
        page = admin.Get(url);
        // Posts multipart form data with notes.txt in the FileUpload1 input and the attachment
        // description in its resolved field.
        page = page.Upload("btnSubmit", "FileUpload1", "notes.txt", Encoding.UTF8.GetBytes("hello"), (F(page, "ucAttachmentControl$txtDescription"), "Signed form " + tag));
        Assert.Contains("Signed form " + tag, page.Text("gvAttachments"));
        // The file is stored as "<clientId>_notes.txt" in site/Attachments under the work folder.
        Assert.True(File.Exists(Path.Combine(portal.Work, "site/Attachments", clientId + "_notes.txt")));
        // An .aspx upload is refused with a message, and no file with that name may exist
        // afterwards.
        Assert.Equal("This file type is not allowed.", page.Upload("btnSubmit", "FileUpload1", "run.aspx", Encoding.UTF8.GetBytes("<%@ Page %>")).Text("ucAttachmentControl_Label1"));
        Assert.False(File.Exists(Path.Combine(portal.Work, "site/Attachments", clientId + "_run.aspx")));
        // Deletes the attachment through the link in the row that shows its description.
        page = Click(page, "Signed form " + tag, "lnkDeleteAttachment");
        Assert.DoesNotContain("Signed form " + tag, page.Text("gvAttachments"));

        // The whole client is deleted from its detail page, and the row must be gone from the
        // database.
        page = admin.Get(url).Submit("btnDeleteClient");
        Assert.Equal("Client Deleted Successfully!", page.Text("lblActionMessage"));
        Assert.Empty(portal.Query("select ClientID from rs_tblClient where ClientID = @clientId", ("@clientId", clientId)));
    }

    [Fact]
    public void AgentIsAddedWithAPhotoAndEdited()
    {
        var admin = portal.SignIn("admin", "admin");
        string name = "Kim" + Tag();
        var page = admin.Get("/RS/CRM/RSAgentDetail.aspx?action=add");
        Assert.Equal("Add Agent", page.Text("lblNordaVioPageHeader"));
        var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8DwHwAFBQIAX8jx0gAAAABJRU5ErkJggg==");
        // The photo and the agent fields go in one multipart post; the bytes decoded above are
        // sent under the file name me.png.
        page = page.Upload("btnSaveAgent", "FileUpload1", "me.png", png, ("txtFirstName", name), ("txtLastName", "Photo"), ("txtHireDate", "3/4/2021"));
        Assert.Equal("Agent Successfully Saved!", page.Text("lblActionMessage"));
        var row = portal.Query("select EmployeeID, ReportsTo, PhotoPath from rs_tblEmployee where FirstName = @name", ("@name", name)).Single();
        // An agent added by the administrator reports to employee 1.
        Assert.Equal(1, row["ReportsTo"]);
        // The photo path is stored app-relative as "~/Photos/<EmployeeID>_me.png", and the file
        // lies in site/Photos under the work folder.
        Assert.Equal($"~/Photos/{row["EmployeeID"]}_me.png", row["PhotoPath"]);
        Assert.True(File.Exists(Path.Combine(portal.Work, "site/Photos", row["EmployeeID"] + "_me.png")));

        page = admin.Get($"/RS/CRM/RSAgentDetail.aspx?EmployeeID={row["EmployeeID"]}");
        Assert.Equal("Edit Agent", page.Text("lblNordaVioPageHeader"));
        // btnEditAgent switches the form to edit mode first; the save then posts only the city,
        // and the other fields come from the form.
        page = page.Submit("btnEditAgent").Submit("btnSaveAgent", ("txtCity", "Capital City"));
        Assert.Equal("Agent Successfully Saved!", page.Text("lblActionMessage"));
        Assert.Equal("Capital City", portal.Query("select City from rs_tblEmployee where FirstName = @name", ("@name", name)).Single()["City"]);
    }

    [Fact]
    public void AnAgentIsDeletedOnlyByTheEmployeeItReportsTo()
    {
        var admin = portal.SignIn("admin", "admin");
        string tag = Tag();
        int id = AddAgent(admin, "Del" + tag);
        // An agent that reports directly to the signed-in administrator can be deleted.
        var page = admin.Get($"/RS/CRM/RSAgentDetail.aspx?EmployeeID={id}").Submit("btnDeleteAgent");
        Assert.Equal("Agent Deleted Successfully!", page.Text("lblActionMessage"));
        Assert.Empty(portal.Query("select EmployeeID from rs_tblEmployee where EmployeeID = @id", ("@id", id)));

        // An agent who reports to another employee stays.
        portal.Query("insert into rs_tblEmployee (CompanyID, ReportsTo, FirstName, LastName) values (1, 2, @firstName, 'Agent')", ("@firstName", "Oth" + tag));
        // This agent reports to employee 2, not to the user, so deletion is refused.
        page = admin.Get($"/RS/CRM/RSAgentDetail.aspx?EmployeeID={EmployeeId("Oth" + tag)}").Submit("btnDeleteAgent");
        Assert.Equal("You Do Not Have Permission To Perform This Action!", page.Text("lblActionMessage"));
        // Also when the posted reports-to field names the user.
        page = admin.Get($"/RS/CRM/RSAgentDetail.aspx?EmployeeID={EmployeeId("Oth" + tag)}").Submit("btnDeleteAgent", ("hfReportsTo", "1"));
        Assert.Equal("You Do Not Have Permission To Perform This Action!", page.Text("lblActionMessage"));
        // The refused agent's row must still exist.
        Assert.Single(portal.Query("select EmployeeID from rs_tblEmployee where FirstName = @firstName", ("@firstName", "Oth" + tag)));
    }

    [Fact]
    public void AUserWithoutRightsIsRefused()
    {
        var admin = portal.SignIn("admin", "admin");
        string tag = Tag();
        // This agent has read access only.
        var (reader, _) = AgentUser(admin, "Rea" + tag, canWrite: false);

        // Agent pages, permissions and newsletters are for administrators, managers and super users.
        foreach (var url in new[] { "/RS/CRM/RSAgentDetail.aspx?action=add", "/RS/CRM/RSAgentManagePermission.aspx", "/RS/CRM/NewsLetter/RSManageNewsLetter.aspx" })
            Assert.Equal("You Do Not Have Permission To View This Page!", reader.Get(url).Text("lblMessage"));

        // Without write rights no client is created; without delete rights none is deleted.
        var page = reader.Get("/RS/CRM/RSMyClients.aspx").Submit("btnAddNew");
        // Opening the create-client modal is already refused for a user without write access.
        Assert.Equal("You Do Not Have Permission To Perform This Action!", page.Text("lblActionMessage"));
        // The client is created by the administrator, so it exists apart from the reader's rights.
        AddClient(admin, "Lu", "Kept" + tag);
        page = reader.Get($"/RS/CRM/RSClientDetail.aspx?Clientid={ClientId("Kept" + tag)}").Submit("btnDeleteClient");
        Assert.Equal("You Do Not Have Permission To Perform This Action!", page.Text("lblActionMessage"));
        // The refused delete must leave the client's row in place.
        Assert.Single(portal.Query("select ClientID from rs_tblClient where LastName = @lastName", ("@lastName", "Kept" + tag)));
    }

    [Fact]
    public void AReadOnlyAgentCannotDeleteAClientFromHisList()
    {
        // The PIN is "6" plus a random number from 100000 to 999998 (Next's upper bound is
        // exclusive), which gives seven digits. It differs from the four-digit 7000+id and 8000+id
        // PINs and makes the user name "ro"+pin unlikely to be taken.
        string tag = Tag(), pin = "6" + Random.Shared.Next(100000, 999999);
        // Inserted directly with read access but no write or delete, group 4, ReportsTo 2; the ID
        // is read back by the PIN.
        int id = (int)portal.Query("insert into rs_tblEmployee (CompanyID, PIN, EnableLogin, IsActive, CanRead, CanWrite, CanDelete, GroupId, ReportsTo, FirstName, LastName) "
            + "values (1, @pin, 1, 1, 1, 0, 0, 4, 2, @firstName, 'Reader'); select EmployeeID from rs_tblEmployee where PIN = @pin", ("@pin", pin), ("@firstName", "Ro" + tag)).Single()["EmployeeID"];
        // The client is owned by this employee, so it shows on his own My Clients list.
        portal.Query("insert into rs_tblClient (AgentID, CompanyID, FirstName, LastName) values (@id, 1, 'Lu', @lastName)", ("@id", id), ("@lastName", "Kept" + tag));
        try
        {
            var reader = portal.Register("ro" + pin, pin, id.ToString()).Browser;
            // Clicks the delete link in the client's row on the reader's own list.
            var page = Click(reader.Get("/RS/CRM/RSMyClients.aspx"), "Kept" + tag, "lnkDeleteClient");
            Assert.Equal("You Do Not Have Permission To Perform This Action!", page.Text("lblActionMessage"));
            Assert.Single(portal.Query("select ClientID from rs_tblClient where LastName = @lastName", ("@lastName", "Kept" + tag)));
        }
        finally { portal.Query("delete from rs_tblEmployee where EmployeeID = @id", ("@id", id)); }   // the company's agent list shows one page
    }

    [Fact]
    public void ManagePermissionRefusesATakenPinSavesGroupAndRightsAndMailsTheRegistrationNotice()
    {
        var admin = portal.SignIn("admin", "admin");
        string name = "Max" + Tag();
        int id = AddAgent(admin, name);

        var modal = OpenPermission(admin, name);
        // The modal shows the first name of the agent whose row was clicked.
        Assert.Equal(name, modal.Text("lblFirstName"));
        // PIN 1002 already belongs to a seeded employee, so the check reports it as taken.
        Assert.Equal("PIN already assigned to someone else.  Please use a different PIN.", modal.Submit("btnCheckPIN", ("txtPIN", "1002")).Text("lblPINMessage"));
        // Saving with the seeded PIN 1001 is refused, with the message in the header label; note
        // the double space inside it.
        Assert.Equal("PIN already assigned to someone else.  Please create a different PIN.",
            modal.Submit("btnSavePermission", ("txtPIN", "1001"), ("rdlEmployeeGroup", "2")).Text("lblManagePermissionHeader"));

        // 8000+id keeps this PIN apart from AgentUser's 7000+id PINs while IDs stay below 1000.
        string pin = (8000 + id).ToString();
        Assert.Equal("Permission Successfully Saved!", modal.Submit("btnSavePermission", ("txtPIN", pin), ("rdlEmployeeGroup", "2"),
            ("chkEnableLogin", "on"), ("chkCanRead", "on"), ("chkCanWrite", "on"), ("chkCanDelete", "on")).Text("lblManagePermissionHeader"));
        // Reads back the stored PIN, group and the four flags; the PIN column is compared as a
        // string.
        var row = portal.Query("select PIN, GroupId, EnableLogin, CanRead, CanWrite, CanDelete from rs_tblEmployee where EmployeeID = @id", ("@id", id)).Single();
        Assert.Equal(pin, row["PIN"]);
        Assert.Equal(2, row["GroupId"]);
        Assert.True((bool)row["EnableLogin"] && (bool)row["CanRead"] && (bool)row["CanWrite"] && (bool)row["CanDelete"]);

        // The registration notice goes to the agent with the registration address, the employee id and the PIN.
        OpenPermission(admin, name).Submit("btnSendRegistrationNotification");
        // The employee-ID line is unique to this agent, so exactly one pickup mail must match it.
        string mail = Mails($"Employee ID: {id}<br/>").Single();
        Assert.Contains(name + "@example.com", mail);
        Assert.Contains("URL: http://127.0.0.1:8080/Secure/Register.aspx", mail);
        Assert.Contains($"Registration PIN: {pin}", mail);
    }

    [Fact]
    public void ManagePermissionShowsTheRightsOfEachEmployeeOpenedInTurn()
    {
        // Ann Admin has every right, Bob Tech (opened next on the same page) only read.
        var page = OpenPermission(portal.SignIn("admin", "admin"), "Ann");
        Assert.Matches("<input[^>]*\\$chkCanWrite\"[^>]*checked", page.Html);
        // The second employee is opened from the page that still shows the first employee's modal.
        page = Click(page, "Bob", "lnkManagePermission");
        Assert.Equal("Bob", page.Text("lblFirstName"));
        Assert.Matches("<input[^>]*\\$chkCanRead\"[^>]*checked", page.Html);
        // Neither write nor delete may be checked, so nothing from the previously opened employee
        // may carry over.
        Assert.DoesNotMatch("<input[^>]*\\$chkCan(Write|Delete)\"[^>]*checked", page.Html);
    }

    [Fact]
    public void ClientReportAndDownlineActivityHistoryShowTheAgentsClients()
    {
        var admin = portal.SignIn("admin", "admin");
        string tag = Tag();
        var (agent, agentId) = AgentUser(admin, "Rex" + tag, canWrite: true);
        // A new agent with no activity gets the grid's empty text.
        Assert.Equal("No activity.", agent.Get("/RS/CRM/RSActivityHistory.aspx").Text("gvActivityHistory"));
        AddClient(agent, "Mo", "Report" + tag);
        AddClient(admin, "No", "Other" + tag);
        int clientId = ClientId("Report" + tag);
        // Activity code 1 is chosen by the drop-down's postback before the activity is added from
        // the returned page.
        var detail = agent.Get($"/RS/CRM/RSClientDetail.aspx?Clientid={clientId}")
            .Submit("none", ("__EVENTTARGET", "ctl00$MainContent$ucClientDetailControl$ddlActivityCode"), ("ddlActivityCode", "1"));
        detail.Submit("btnAddActivityHistory", ("txtActivityData", "Downline call " + tag));

        // The report is run for the agent chosen by ID in ddlAgent.
        var report = admin.Get("/RS/CRM/RSClientReport.aspx").Submit("btnRunReport", ("ddlAgent", agentId.ToString()));
        Assert.Contains($"ReportHeaderText: Rex{tag} Agent - Clients", report.Html);
        Assert.Contains("FirstName: 1", report.Html);
        // The report markup must hold these literal "name: value" lines and a table captioned
        // tblClient.
        Assert.Contains("BillingCity: 0", report.Html);
        Assert.Contains("<caption>tblClient</caption>", report.Html);
        Assert.Contains("Report" + tag, report.Html);
        // The administrator's own client must not appear in the agent's report.
        Assert.DoesNotContain("Other" + tag, report.Html);

        // The administrator's downline holds the agent's account.
        var history = admin.Get("/RS/CRM/RSActivityHistory.aspx");
        // The administrator's activity history includes entries on downline agents' clients, shown
        // with the agent's full name.
        Assert.Contains("Downline call " + tag, history.Html);
        Assert.Contains($"Rex{tag} Agent", history.Html);
    }

    [Fact]
    public void NewsLetterIsLoadedFromATemplateSavedAsSavedPreviewedAndSent()
    {
        var admin = portal.SignIn("admin", "admin");
        string title = "News" + Tag();
        var page = admin.Get("/RS/CRM/NewsLetter/RSManageNewsLetter.aspx");
        // The template's ID is taken from the drop-down option whose text is "Monthly Template".
        string template = Regex.Match(page.Html, "<option value=\"(\\d+)\">Monthly Template</option>").Groups[1].Value;
        // Choosing the template posts back and loads its content into the editor.
        page = page.Submit("none", ("__EVENTTARGET", "ctl00$MainContent$ddlTemplates"), ("ddlTemplates", template));
        Assert.Contains("Monthly News", page.Html);
        // The regex accepts the value attribute either before or after the name. The first group
        // that matched supplies the button caption, which must read "Save As" while a template is
        // loaded.
        Assert.Equal("Save As", Regex.Match(page.Html, "name=\"[^\"]*btnSave\"[^>]*value=\"([^\"]*)\"|value=\"([^\"]*)\"[^>]*name=\"[^\"]*btnSave\"").Groups.Values.Skip(1).First(g => g.Success).Value);

        // Saving under a new title creates a separate newsletter row.
        page = page.Submit("btnSave", ("txtNewsLetterTitle", title), ("RadEditor1", "<p>First issue " + title + "</p>"));
        Assert.Equal("News Letter Successfully Saved!", page.Text("lblActionMessage"));
        int id = (int)portal.Query("select NewsLetterId from rs_tblNewsLetter where Title = @title", ("@title", title)).Single()["NewsLetterId"];
        // The template's own description must still hold its text, so Save As did not overwrite
        // it.
        Assert.Contains("Monthly News", (string)portal.Query("select Description from rs_tblNewsLetter where NewsLetterId = @template", ("@template", template)).Single()["Description"]);

        page = admin.Get("/RS/CRM/NewsLetter/RSManageNewsLetter.aspx");
        // Opens the saved newsletter through the drop-down's postback; the next save posts only
        // new editor content.
        page = page.Submit("none", ("__EVENTTARGET", "ctl00$MainContent$ddlNewsLetters"), ("ddlNewsLetters", id.ToString()));
        page = page.Submit("btnSave", ("RadEditor1", "<p>Second draft " + title + "</p>"));
        Assert.Equal("News Letter Successfully Saved!", page.Text("lblActionMessage"));
        // Still exactly one row with this title, so the second save updated the existing row.
        Assert.Single(portal.Query("select NewsLetterId from rs_tblNewsLetter where Title = @title", ("@title", title)));

        // The preview page, opened by ID, shows the latest saved content.
        Assert.Contains("<p>Second draft " + title + "</p>", admin.Get($"/RS/CRM/NewsLetter/PreviewNewsLetter.aspx?newsletterid={id}").Html);

        // Sending mails the newsletter to the company's employees that have an e-mail address.
        page = page.Submit("btnSendNewLetter");
        // Sending reports this message, with the double space inside it.
        Assert.Equal("Thank you.  Your email message has been sent.", page.Text("lblActionMessage"));
        // Exactly one pickup mail may contain the second draft's text.
        string mail = Mails("Second draft " + title).Single();
        Assert.Contains("Sybevan Services - News Letter", mail);
        // Every company-1 employee with an e-mail address must appear in that single mail.
        foreach (var email in portal.Query("select Email from rs_tblEmployee where CompanyID = 1 and Email is not null").Select(r => (string)r["Email"]))
            Assert.Contains(email, mail);
    }
}
