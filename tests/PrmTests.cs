// Tests of PRM: properties, property detail and activity, leases, documents, owners, employees, newsletters.
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace priraLio.Tests;

/// <summary>
/// Every test shares the same database and host, so tests reset nothing; each one picks its own
/// streets and last names and finds its rows by them.
/// </summary>
[Collection("Portal")]
public class PrmTests
{
    /// <summary>
    /// Pages show this exact text when the user lacks write or delete rights; Assert.Equal against
    /// lblActionMessage needs it word for word.
    /// </summary>
    private const string NoPermission = "You Do Not Have Permission To Perform This Action!";
    private readonly PortalFixture portal;
    public PrmTests(PortalFixture portal) => this.portal = portal;

    [Fact]
    public void PropertyIsAddedWithAPhotoAndListed()
    {
        var browser = portal.SignIn("admin", "admin");
        var page = browser.Get("/RS/PRM/RSViewPropertyList.aspx").Submit("btnAddNew");
        Assert.Equal("/RS/PRM/RSAddProperty.aspx", page.Redirects.Single());
        // Option turns a drop-down's visible text into its numeric value, read from the form that
        // was just loaded.
        page = page.Upload("btnSave", "FileUpload1", "front door.png", new byte[] { 1, 2, 3 }, ("ddlPropertyType", Option(page, "Condominium")),
            ("txtStreet", "1 Listing Lane"), ("txtCity", "Springfield"), ("txtYearBuilt", "1990"), ("txtBedNum", "3"), ("txtBathNum", "2.5"));
        Assert.Contains("Property Successfully Saved!", page.Html);
        var row = portal.Query("select * from rs_tblProperty where Street = '1 Listing Lane'").Single();
        // The saved property takes company 1 and manager 1, those of the admin login, and the bath
        // count keeps its fraction.
        Assert.Equal((1, 1, 2.5), ((int)row["CompanyID"], (int)row["ManagerID"], (double)row["BathNum"]));
        // The photo path ends with the new id, an underscore and the file name with its space
        // turned into an underscore; id 42 gives "42_front_door.png".
        Assert.EndsWith(row["PropertyID"] + "_front_door.png", (string)row["PhotoPath"]);
        Assert.Contains("1 Listing Lane", browser.Get("/RS/PRM/RSViewPropertyList.aspx").Html);
    }

    [Fact]
    public void PropertyRulesRefuseAReaderCatchABadNumberAndFilterByManager()
    {
        var reader = Reader();
        var page = reader.Get("/RS/PRM/RSAddProperty.aspx").Submit("btnSave", ("txtStreet", "2 Refused Road"), ("txtYearBuilt", "1990"), ("txtBedNum", "2"));
        Assert.Contains(NoPermission, page.Html);
        page = reader.Get("/RS/PRM/RSViewPropertyList.aspx").Submit("btnAddNew");
        Assert.Contains(NoPermission, page.Html);
        // Nor does the reader save a property's address or information.
        int prop = NewProperty("2 Reader Row");
        page = reader.Get("/RS/PRM/RSPropertyDetail.aspx?propid=" + prop);
        // Both saves post the form as first loaded, because the result of the first Submit is not
        // assigned back to page.
        Assert.Equal(NoPermission, page.Submit("btnSavePropertyAddress", ("txtCity", "Readerville")).Text("lblActionMessage"));
        Assert.Equal(NoPermission, page.Submit("btnSavePropertyInfo", ("txtYearBuilt", "1999")).Text("lblActionMessage"));
        // Springfield is the city NewProperty inserts, so neither refused save reached the
        // database.
        Assert.Equal("Springfield", portal.Query("select City from rs_tblProperty where PropertyID = @prop", ("@prop", prop)).Single()["City"]);

        var admin = portal.SignIn("admin", "admin");
        page = admin.Get("/RS/PRM/RSAddProperty.aspx").Submit("btnSave", ("txtStreet", "3 Typo Terrace"), ("txtYearBuilt", "19x0"), ("txtBedNum", "2"));
        // The test pins the current response to a year that is not a number: status 500 and a
        // FormatException in the page.
        Assert.Equal(500, page.Status);
        Assert.Contains("FormatException", page.Html);
        Assert.Empty(portal.Query("select PropertyID from rs_tblProperty where Street in ('2 Refused Road', '3 Typo Terrace')"));

        NewProperty("4 Manager Mews");
        // manid filters the list by manager; NewProperty always sets ManagerID 1, so the street
        // shows for 1 and not for 2.
        Assert.Contains("4 Manager Mews", admin.Get("/RS/PRM/RSViewPropertyList.aspx?manid=1").Html);
        Assert.DoesNotContain("4 Manager Mews", admin.Get("/RS/PRM/RSViewPropertyList.aspx?manid=2").Html);
    }

    [Fact]
    public void DirectorSeesEveryPropertyOfTheCompanyAndAManagerOnlyHisOwn()
    {
        NewProperty("10 Director Drive");
        var reader = Reader();
        // The reader (group 4) does not see a property he does not manage, before any director
        // group exists.
        Assert.DoesNotContain("10 Director Drive", reader.Get("/RS/PRM/RSViewPropertyList.aspx").Html);
        // The DIRECTOR group exists only for this test; finally removes it, while the inserted
        // employee row stays.
        portal.Query("insert into rs_tblGroup (GroupName, RSRoleName, CompanyId) values ('DIRECTOR', 'DIRECTOR', 1)");
        try
        {
            // A "9" before six random digits keeps these PINs apart from Reader's "8"-prefixed
            // ones; "9123456" is one example.
            string pin = "9" + Random.Shared.Next(100000, 999999);
            // The insert-select takes the DIRECTOR group's id, and the select at the end of the
            // batch hands back the new EmployeeID.
            var employee = portal.Query("insert into rs_tblEmployee (CompanyID, PIN, EnableLogin, IsActive, CanRead, CanWrite, CanDelete, GroupId, ReportsTo, FirstName, LastName) "
                + "select 1, @pin, 1, 1, 1, 1, 0, GroupId, 1, 'Dina', 'Director' from rs_tblGroup where GroupName = 'DIRECTOR'; select EmployeeID from rs_tblEmployee where PIN = @pin", ("@pin", pin)).Single();
            // Registration joins the new login to that employee through the PIN and EmployeeID.
            var director = portal.Register("prmdir" + pin, pin, employee["EmployeeID"].ToString()).Browser;
            Assert.Contains("10 Director Drive", director.Get("/RS/PRM/RSViewPropertyList.aspx").Html);
        }
        finally
        {
            portal.Query("delete from rs_tblGroup where GroupName = 'DIRECTOR'");
        }
    }

    [Fact]
    public void PropertyDetailSavesAddressAndInfoFeaturesAndShowsTheOwner()
    {
        int prop = NewProperty("5 Detail Drive");
        var owner = portal.Query("insert into rs_tblOwner (FirstName, MiddleName, LastName, CompanyID) values ('Dora', '', 'Detail', 1); "
            + "select OwnerID from rs_tblOwner where LastName = 'Detail'").Single();
        // Owner and square footage are set only in the database; no page action here sets them.
        portal.Query("update rs_tblProperty set OwnerID = @OwnerID, SqFt = 1500 where PropertyID = @prop", ("@OwnerID", owner["OwnerID"]), ("@prop", prop));

        var browser = portal.SignIn("admin", "admin");
        string url = "/RS/PRM/RSPropertyDetail.aspx?propid=" + prop;
        var page = browser.Get(url);
        Assert.Contains("5 Detail Drive", page.Text("lblPropertyAddress"));
        // Value matches a name ending in "$ucOwnerControl$txtFirstName", so the owner control's
        // nested text box is found without its page prefix.
        Assert.Equal("Dora", Value(page, "ucOwnerControl$txtFirstName"));

        page = page.Submit("btnSavePropertyAddress", ("txtCity", "Shelbyville"));
        Assert.Contains("Property Address Successfully Saved!", page.Html);
        // Closing the save message redirects to the same detail page with "&selindex=0" added.
        Assert.EndsWith(url + "&selindex=0", page.Submit("btnModalOK").Redirects.Single());
        // The property type value is read from the page returned by the address save, whose
        // drop-down carries the same options.
        page = browser.Get(url).Submit("btnSavePropertyInfo", ("txtYearBuilt", "1977"), ("ddlPropertyType", Option(page, "Town House")));
        Assert.Contains("Property Information Successfully Saved!", page.Html);
        page = browser.Get(url);
        // SqFt 1500, set only through SQL, survives the info save, together with the two edited
        // values.
        Assert.Equal(("Shelbyville", "1977", "1500"), (Value(page, "txtCity"), Value(page, "txtYearBuilt"), Value(page, "txtSqFt")));

        // Choosing a feature type is a postback of its own; the feature text is posted only
        // afterwards, from the page that postback returns.
        page = PostBack(page, "ddlFeatureType", Option(page, "Appliance")).Submit("btnAddFeature", ("txtFeature", "Dishwasher"));
        page = PostBack(page, "ddlFeatureType", Option(page, "Parking")).Submit("btnAddFeature", ("txtFeature", "Two-car garage"));
        Assert.Contains("Two-car garage", page.Html);
        // Button finds the first remove button after the cell that starts with "Dishwasher", so
        // only that row is removed.
        page = page.Submit(Button(page, "btnRemoveFeature", "Dishwasher"));
        Assert.DoesNotContain("Dishwasher", page.Html);
        Assert.Single(portal.Query("select FeatureID from rs_tblPropertyFeature where PropertyID = @prop", ("@prop", prop)));

        // Tabs are posted by their full control names; each redirects to its own page, carrying
        // the propid.
        Assert.Equal($"/RS/PRM/RSLeaseInfo.aspx?propid={prop}", browser.Get(url).Submit("ctl00$MainContent$tcPropertyDetail$tab1").Redirects.Single());
        Assert.Equal($"/RS/PRM/RSActivityHistory.aspx?propid={prop}", browser.Get(url).Submit("ctl00$MainContent$tcPropertyDetail$tab2").Redirects.Single());
        Assert.Equal($"/RS/PRM/RSPropertyDocument.aspx?propid={prop}", browser.Get(url).Submit("ctl00$MainContent$tcPropertyDetail$tab3").Redirects.Single());
    }

    [Fact]
    public void ActivityHistoryAddsEntriesWithCodesAndCostsAndRemovesOne()
    {
        int prop = NewProperty("6 Activity Avenue");
        var browser = portal.SignIn("admin", "admin");
        string url = "/RS/PRM/RSActivityHistory.aspx?propid=" + prop;
        var page = browser.Get(url);
        // The cost choice is posted as the literal "Yes", not as a value looked up with Option.
        page = PostBack(PostBack(page, "ddlActivityCode", Option(page, "Repair")), "ddlHaveCost", "Yes");
        page = page.Submit("btnAddActivityHistory", ("txtActivityData", "Fixed the roof"), ("txtActivityCost", "250"), ("txtActivityDate", "3/1/2026"));
        Assert.Contains("Fixed the roof", page.Html);
        page = PostBack(page, "ddlActivityCode", Option(page, "Inspection"));
        page = page.Submit("btnAddActivityHistory", ("txtActivityData", "Yearly check"), ("txtActivityDate", "3/2/2026"));
        // A blank date is the day of the entry; a date that is no date is refused.
        page = PostBack(page, "ddlActivityCode", Option(page, "Inspection"));
        Assert.Equal("Please Enter A Valid Date!", page.Submit("btnAddActivityHistory", ("txtActivityData", "Bad date"), ("txtActivityDate", "soon")).Text("lblActionMessage"));
        // This post is sent from the page that showed the date error, which still has Inspection
        // selected.
        page.Submit("btnAddActivityHistory", ("txtActivityData", "Undated note"));
        // Only the date part is compared with today's date.
        Assert.Equal(DateTime.Today, ((DateTime)portal.Query("select ActivityDate from rs_tblActivityHistory where History = 'Undated note'").Single()["ActivityDate"]).Date);

        page = browser.Get(url);
        Assert.Contains("Fixed the roof", page.Html);
        Assert.Contains("Yearly check", page.Html);
        // The cost comes back as the double 250.0.
        Assert.Equal(250.0, portal.Query("select ActivityCost from rs_tblActivityHistory where History = 'Fixed the roof'").Single()["ActivityCost"]);
        page = page.Submit(Button(page, "btnRemoveActivity", "Fixed the roof"));
        Assert.DoesNotContain("Fixed the roof", page.Html);
        Assert.Contains("Yearly check", page.Html);

        var reader = Reader().Get(url);
        Assert.Contains(NoPermission, reader.Submit(Button(reader, "btnRemoveActivity", "Yearly check")).Html);
        // Two entries remain, "Yearly check" and "Undated note", so the reader's removal changed
        // nothing.
        Assert.Equal(2, portal.Query("select ActivityHistoryID from rs_tblActivityHistory where PropertyID = @prop", ("@prop", prop)).Count);
    }

    [Fact]
    public void LeaseIsCreatedAndEditedWithTenantsAndCharges()
    {
        int prop = NewProperty("7 Lease Loop");
        var browser = portal.SignIn("admin", "admin");
        string url = "/RS/PRM/RSLeaseInfo.aspx?propid=" + prop;
        var page = browser.Get(url).Submit("btnCreateRentalAgreement");
        page = page.Submit("btnSave", ("txtFirstName", "Tina"), ("txtLastName", "Tenant"), ("txtBirthDay", "1/2/1980"),
            ("ddlLeaseStatus", Option(page, "Active")), ("ddlLeaseTerm", Option(page, "12 Months")), ("txtDepositAmount", "1000"),
            ("txtLeaseAmount", "1200"), ("txtMoveInDate", "1/1/2026"), ("txtMoveOutDate", "12/31/2026"), ("txtResidentQty", "2"), ("txtHouseholdIncome", "50000"));
        Assert.Contains("Lease Saved Successfully", page.Html);
        // The modal's OK is an image button, posted by its full name as click coordinates ".x" and
        // ".y"; "none" is a button name that matches no control.
        string close = Regex.Match(page.Html, "name=\"([^\"]*ucModalRentalAgreementControl\\$btnModalOK)\"").Groups[1].Value;
        page = page.Submit("none", (close + ".x", "1"), (close + ".y", "1"));
        Assert.Contains("Tina Tenant", page.Html);

        page = page.Submit(Button(page, "lnkEditLease", "Tina Tenant"));
        Assert.Equal("1200", Value(page, "txtLeaseAmount"));
        // Only the lease amount is sent, and the rest of the lease keeps its loaded values, as the
        // saved 1300.0 shows.
        page.Submit("btnSave", ("txtLeaseAmount", "1300"));
        Assert.Equal(1300.0, portal.Query("select LeaseAmount from rs_tblLease where PropertyID = @prop", ("@prop", prop)).Single()["LeaseAmount"]);

        var lease = portal.Query("select LeaseID from rs_tblLease where PropertyID = @prop", ("@prop", prop)).Single()["LeaseID"];
        portal.Query("insert into rs_tblActivityHistory (ActivityCodeID, PropertyID, LeaseID, History, CompanyID) "
            + "select CodeId, @prop, @lease, 'Keys handed over', 1 from rs_tblCode where CodeName = 'Inspection'", ("@prop", prop), ("@lease", lease));
        // An activity tied to a lease shows under that selected lease but not on the property's
        // activity history page, which the next line checks.
        Assert.Contains("Keys handed over", SelectLease(browser, url).Html);
        Assert.DoesNotContain("Keys handed over", browser.Get("/RS/PRM/RSActivityHistory.aspx?propid=" + prop).Html);

        page = SelectLease(browser, url).Submit("btnAddTenant");
        page = page.Submit("btnSave", ("txtFirstName", "Tom"), ("txtLastName", "Junior"), ("txtRelationship", "Son"), ("txtBirthDay", "5/5/2005"));
        Assert.Contains("Tenant Saved Successfully!", page.Html);
        page = SelectLease(browser, url);
        // Button finds the edit button after the cell that starts with "Junior", so the son's row
        // is edited and not the lease holder's.
        page = page.Submit(Button(page, "btnEditTenant", "Junior"));
        page.Submit("btnSave", ("txtMobile", "555-0199"));
        page = SelectLease(browser, url);
        Assert.Contains("555-0199", page.Html);
        Assert.Contains("Tenant Deleted Successfully!", page.Submit(Button(page, "btnRemoveTenant", "Junior")).Html);
        page = SelectLease(browser, url);
        Assert.DoesNotContain("Junior", page.Html);
        Assert.Contains("Tina", page.Html);

        page = PostBack(page, "ddlChargeType", Option(page, "Charge"));
        page = page.Submit("btnAddCharge", ("ddlChargeCode", Option(page, "Rent")), ("txtChargeAmount", "1200"), ("txtChargeDescription", "January rent"), ("txtChargeDate", "1/1/2026"));
        page = page.Submit("btnAddCharge", ("ddlChargeCode", Option(page, "Late Fee")), ("txtChargeAmount", "50"), ("txtChargeDescription", "Late in January"), ("txtChargeDate", "1/6/2026"));
        // The balance is a running total: 1200 rent plus the 50 fee gives 1250.
        Assert.Equal(1250.0, portal.Query("select Balance from rs_tblCharge where ChargeDescription = 'Late in January'").Single()["Balance"]);
        page = page.Submit(Button(page, "btnRemoveCharge", "Late in January"));
        // The angle brackets match a whole cell's text, so the description cannot match inside
        // longer text.
        Assert.DoesNotContain(">Late in January<", page.Html);
        Assert.Contains(">January rent<", page.Html);

        var reader = SelectLease(Reader(), url);
        Assert.Contains(NoPermission, reader.Submit(Button(reader, "btnRemoveCharge", "January rent")).Html);
        // One charge remains, since the reader's removal was refused.
        Assert.Single(portal.Query("select ChargeID from rs_tblCharge where PropertyID = @prop", ("@prop", prop)));
    }

    [Fact]
    public void DocumentIsUploadedListedAndDeleted()
    {
        int prop = NewProperty("8 Document Dell");
        var browser = portal.SignIn("admin", "admin");
        string url = "/RS/PRM/RSPropertyDocument.aspx?propid=" + prop;
        var page = browser.Get(url).Submit("btnSubmit", ("txtDescription", "Nothing attached"));
        // Without a file the page shows its message and adds no attachment.
        Assert.Equal("You have not specified a file.", page.Text("lblMessage"));
        page = page.Upload("btnSubmit", "FileUpload1", "signed lease.pdf", new byte[] { 37, 80, 68, 70 }, ("txtDescription", "Signed lease"));
        Assert.Contains("Signed lease", page.Html);
        // The file name is stored as uploaded, space included, unlike the underscored photo paths.
        Assert.Equal("signed lease.pdf", portal.Query("select FileName from rs_tblAttachment where PropertyID = @prop", ("@prop", prop)).Single()["FileName"]);
        page = browser.Get(url);
        page = page.Submit(Button(page, "lnkDeleteAttachment", "Signed lease"));
        Assert.DoesNotContain("Signed lease", page.Html);
        Assert.Empty(portal.Query("select AttachmentId from rs_tblAttachment where PropertyID = @prop", ("@prop", prop)));
    }

    [Fact]
    public void OwnerIsAddedSearchedGivenAPropertyEditedAndDeleted()
    {
        var browser = portal.SignIn("admin", "admin");
        var page = browser.Get("/RS/PRM/RSViewOwnerList.aspx").Submit("btnAddOwner");
        Assert.Contains("Owner Saved Successfully!", page.Submit("btnSave", ("txtFirstName", "Olga"), ("txtLastName", "Ownerby"), ("txtEmail", "olga@example.com")).Html);
        browser.Get("/RS/PRM/RSViewOwnerList.aspx").Submit("btnAddOwner").Submit("btnSave", ("txtFirstName", "Oscar"), ("txtLastName", "Otherby"));

        // The search is by last name, so only Olga matches and Oscar is filtered out.
        page = browser.Get("/RS/PRM/RSViewOwnerList.aspx").Submit("btnSearchOwner", ("txtOwnerLastName", "Ownerby"));
        Assert.Contains("Olga", page.Html);
        Assert.DoesNotContain("Oscar", page.Html);

        int prop = NewProperty("9 Owner Orchard");
        page = page.Submit(Button(page, "btnAddProperty", "Olga"));
        // Adding a property to an owner redirects to the list of properties without an owner, for
        // that owner id.
        Assert.StartsWith("/RS/PRM/RSPropertyWithoutOwner.aspx?ownerid=", page.Redirects.Single());
        Assert.Equal("olga@example.com", page.Text("lblEmail"));
        page = page.Submit(Button(page, "btnAttach", "9 Owner Orchard"));
        Assert.Contains("Property Added To Owner!", page.Html);
        page = browser.Get("/RS/PRM/RSViewOwnerList.aspx");
        Assert.Contains("9 Owner Orchard", page.Html);
        Assert.Equal("Olga", Value(browser.Get("/RS/PRM/RSPropertyDetail.aspx?propid=" + prop), "ucOwnerControl$txtFirstName"));

        page = page.Submit(Button(page, "btnRemoveProperty", "9 Owner Orchard"));
        Assert.DoesNotContain("9 Owner Orchard", page.Html);
        // Removing a property from an owner clears OwnerID to NULL and keeps the property row.
        Assert.Equal(DBNull.Value, portal.Query("select OwnerID from rs_tblProperty where PropertyID = @prop", ("@prop", prop)).Single()["OwnerID"]);

        page = page.Submit(Button(page, "btnEditOwner", "Oscar"));
        Assert.Equal("Otherby", Value(page, "txtLastName"));
        page.Submit("btnSave", ("txtMobile", "555-0142"));
        Assert.Equal("555-0142", portal.Query("select Mobile from rs_tblOwner where LastName = 'Otherby'").Single()["Mobile"]);
        page = browser.Get("/RS/PRM/RSViewOwnerList.aspx");
        // Deleting starts from the owner's edit form, opened from the list.
        Assert.Contains("Owner Deleted Successfully!", page.Submit(Button(page, "btnEditOwner", "Oscar")).Submit("btnDelete").Html);
        Assert.Empty(portal.Query("select OwnerID from rs_tblOwner where LastName = 'Otherby'"));
    }

    [Fact]
    public void PropertyManagerIsAddedWithAPhotoEditedAndHasPermissionsAndProperties()
    {
        var browser = portal.SignIn("admin", "admin");
        var page = browser.Get("/RS/PRM/RSEmployeeManagePermission.aspx").Submit("btnAddNew");
        // Adding a manager redirects to the employee detail page with action=add.
        Assert.Equal("/RS/PRM/RSEmployeeDetail.aspx?action=add", page.Redirects.Single());
        page = page.Upload("btnSaveEmployee", "FileUpload1", "pat.png", new byte[] { 1, 2, 3 }, ("txtFirstName", "Pat"), ("txtLastName", "Propmanager"),
            ("txtHireDate", "1/5/2020"), ("txtEmail", "pat@example.com"));
        Assert.Contains("Employee Successfully Saved!", page.Html);
        var row = portal.Query("select EmployeeID, ReportsTo, PhotoPath from rs_tblEmployee where LastName = 'Propmanager'").Single();
        // ReportsTo is 1, the employee behind the admin login that saved the row.
        Assert.Equal(1, row["ReportsTo"]);
        Assert.EndsWith(row["EmployeeID"] + "_pat.png", (string)row["PhotoPath"]);

        page = browser.Get("/RS/PRM/RSEmployeeManagePermission.aspx");
        page = page.Submit(Button(page, "btnEditEmployee", "Propmanager"));
        // Opened from the list, the detail form is disabled; btnEditEmployee on that form must be
        // posted before a save.
        Assert.Contains("disabled", Regex.Match(page.Html, "<input[^>]*txtCity[^>]*>").Value);
        page = page.Submit("btnEditEmployee").Submit("btnSaveEmployee", ("txtCity", "Capital City"));
        Assert.Contains("Employee Successfully Saved!", page.Html);
        Assert.Equal("Capital City", portal.Query("select City from rs_tblEmployee where EmployeeID = @EmployeeID", ("@EmployeeID", row["EmployeeID"])).Single()["City"]);

        page = browser.Get("/RS/PRM/RSEmployeeManagePermission.aspx");
        Assert.Equal("Propmanager", page.Submit(Button(page, "lnkManagePermission", "Propmanager")).Text("lblLastName"));
        page = browser.Get("/RS/PRM/RSEmployeeManagePermission.aspx");
        Assert.Equal($"/RS/PRM/RSViewPropertyList.aspx?manid={row["EmployeeID"]}", page.Submit(Button(page, "lnkViewProperties", "Propmanager")).Redirects.Single());

        // The reader may not even view the add form.
        Assert.Equal("You Do Not Have Permission To View This Page!", Reader().Get("/RS/PRM/RSEmployeeDetail.aspx?action=add").Text("lblMessage"));
    }

    [Fact]
    public void AnEmployeeIsDeletedOnlyByTheEmployeeItReportsTo()
    {
        var browser = portal.SignIn("admin", "admin");
        browser.Get("/RS/PRM/RSEmployeeDetail.aspx?action=add").Submit("btnSaveEmployee", ("txtFirstName", "Del"), ("txtLastName", "Gone"), ("txtHireDate", "1/5/2020"));
        var page = browser.Get("/RS/PRM/RSEmployeeManagePermission.aspx");
        // Employees the admin creates report to the admin, so the admin's delete succeeds.
        page = page.Submit(Button(page, "btnEditEmployee", "Gone")).Submit("btnDeleteEmployee");
        Assert.Equal("Employee Deleted Successfully!", page.Text("lblActionMessage"));
        Assert.Empty(portal.Query("select EmployeeID from rs_tblEmployee where LastName = 'Gone'"));

        // An employee who reports to another employee stays.
        var other = portal.Query("insert into rs_tblEmployee (CompanyID, ReportsTo, FirstName, LastName) values (1, 2, 'Oth', 'Kept'); "
            + "select EmployeeID from rs_tblEmployee where LastName = 'Kept'").Single();
        // This employee reports to employee 2, so the admin is refused.
        page = browser.Get($"/RS/PRM/RSEmployeeDetail.aspx?EmployeeID={other["EmployeeID"]}").Submit("btnDeleteEmployee");
        Assert.Equal(NoPermission, page.Text("lblActionMessage"));
        // Also when the posted reports-to field names the user.
        page = browser.Get($"/RS/PRM/RSEmployeeDetail.aspx?EmployeeID={other["EmployeeID"]}").Submit("btnDeleteEmployee", ("hfReportsTo", "1"));
        Assert.Equal(NoPermission, page.Text("lblActionMessage"));
        Assert.Single(portal.Query("select EmployeeID from rs_tblEmployee where LastName = 'Kept'"));
    }

    [Fact]
    public void NewsLetterIsSavedFromATemplatePreviewedAndSent()
    {
        // The template is inserted directly, with IsTemplate set to 1.
        portal.Query("insert into rs_tblNewsLetter (CompanyId, Title, Description, IsTemplate) values (1, 'PRM Tenants', '<p>Dear tenants</p>', 1)");
        var browser = portal.SignIn("admin", "admin");
        var page = browser.Get("/RS/PRM/NewsLetter/RSManageNewsLetter.aspx");
        // Choosing a template is a postback that loads the template's text into the editor.
        page = PostBack(page, "ddlTemplates", Option(page, "PRM Tenants"));
        Assert.Contains("Dear tenants", page.Html);
        // The editor's content is posted as the plain form field RadEditor1.
        page = page.Submit("btnSave", ("txtNewsLetterTitle", "PRM April"), ("RadEditor1", "<p>Rent is due on April 1</p>"));
        Assert.Contains("News Letter Successfully Saved!", page.Html);

        page = browser.Get("/RS/PRM/NewsLetter/RSManageNewsLetter.aspx");
        string id = Option(page, "PRM April");
        // The saved letter is found by its title, and selecting it puts a preview link with that
        // id on the page.
        page = PostBack(page, "ddlNewsLetters", id);
        Assert.Contains($"/RS/PRM/NewsLetter/PreviewNewsLetter.aspx?newsletterid={id}", page.Html);
        Assert.Contains("Rent is due on April 1", browser.Get($"/RS/PRM/NewsLetter/PreviewNewsLetter.aspx?newsletterid={id}").Html);

        // Files are counted before sending, so exactly one new message is expected whatever
        // earlier tests already left in the mail folder.
        int mails = Directory.GetFiles(Path.Combine(portal.Work, "mail")).Length;
        Assert.Contains("Your email message has been sent.", page.Submit("btnSendNewLetter").Html);
        Assert.Equal(mails + 1, Directory.GetFiles(Path.Combine(portal.Work, "mail")).Length);
    }

    [Fact]
    public void PropertyInfoSaveKeepsTheEditedDescription()
    {
        int prop = NewProperty("12 Description Drive");
        var browser = portal.SignIn("admin", "admin");
        var page = browser.Get("/RS/PRM/RSPropertyDetail.aspx?propid=" + prop);
        page = page.Submit("btnSavePropertyInfo", ("txtYearBuilt", "1988"), ("txtBedNum", "3"), ("txtDescription", "Sunny corner lot"));
        Assert.Contains("Property Information Successfully Saved!", page.Html);
        Assert.Equal("Sunny corner lot", portal.Query("select Description from rs_tblProperty where PropertyID = @prop", ("@prop", prop)).Single()["Description"]);
    }

    [Fact]
    public void AddingAnOwnerOrALeaseAfterOpeningAnotherAddsANewOneAndKeepsTheOther()
    {
        var browser = portal.SignIn("admin", "admin");
        browser.Get("/RS/PRM/RSViewOwnerList.aspx").Submit("btnAddOwner").Submit("btnSave", ("txtFirstName", "Ida"), ("txtLastName", "Firstowner"));
        var page = browser.Get("/RS/PRM/RSViewOwnerList.aspx");
        page = page.Submit(Button(page, "btnEditOwner", "Ida")).Submit("btnAddOwner");
        Assert.Contains("Owner Saved Successfully!", page.Submit("btnSave", ("txtFirstName", "Ned"), ("txtLastName", "Secondowner")).Html);
        // Pressing add after opening Ida's form saves a new owner and leaves Ida's row as it was.
        Assert.Single(portal.Query("select OwnerID from rs_tblOwner where LastName = 'Firstowner'"));
        Assert.Single(portal.Query("select OwnerID from rs_tblOwner where LastName = 'Secondowner'"));

        string url = "/RS/PRM/RSLeaseInfo.aspx?propid=" + NewProperty("13 Two Leases Lane");
        page = browser.Get(url).Submit("btnCreateRentalAgreement");
        (string, string)[] lease = { ("txtBirthDay", "1/2/1980"), ("ddlLeaseStatus", Option(page, "Active")), ("ddlLeaseTerm", Option(page, "12 Months")),
            ("txtDepositAmount", "900"), ("txtLeaseAmount", "900"), ("txtMoveInDate", "1/1/2026"), ("txtMoveOutDate", "12/31/2026"), ("txtResidentQty", "1"), ("txtHouseholdIncome", "40000") };
        page.Submit("btnSave", lease.Append(("txtFirstName", "Fay")).Append(("txtLastName", "Firsttenant")).ToArray());
        page = browser.Get(url);
        // Opening the first lease, returning and creating again must start an empty lease and not
        // edit Fay's.
        page = page.Submit(Button(page, "lnkEditLease", "Fay Firsttenant")).Submit("btnReturn").Submit("btnCreateRentalAgreement");
        Assert.Contains("Lease Saved Successfully", page.Submit("btnSave", lease.Append(("txtFirstName", "Sam")).Append(("txtLastName", "Secondtenant")).ToArray()).Html);
        Assert.Single(portal.Query("select TenantID from rs_tblTenantInfo where LastName = 'Firsttenant'"));
        Assert.Single(portal.Query("select TenantID from rs_tblTenantInfo where LastName = 'Secondtenant'"));
    }

    /// <summary>A property of company 1 managed by the administrator, inserted directly; returns its id.</summary>
    private int NewProperty(string street) =>
        (int)portal.Query("insert into rs_tblProperty (CompanyID, ManagerID, PropertyTypeID, Street, City, State, Zip, Country, IsOccupied) "
            + "values (1, 1, 1, @street, 'Springfield', 'IL', '62701', 'USA', 0); select PropertyID from rs_tblProperty where Street = @street", ("@street", street)).Single()["PropertyID"];

    /// <summary>The lease tab with the property's first lease selected.</summary>
    private static Page SelectLease(Browser browser, string url)
    {
        var page = browser.Get(url);
        // The first select button in the HTML picks the first lease listed.
        return page.Submit(Regex.Match(page.Html, "name=\"([^\"]*\\$btnSelectLease)\"").Groups[1].Value);
    }

    /// <summary>A signed-in user of company 1 who may read but not write or delete.</summary>
    private Browser Reader()
    {
        // A "8" before six random digits, such as "8123456", becomes both the PIN and part of the
        // login name.
        string pin = "8" + Random.Shared.Next(100000, 999999);
        // Group 4, reads only, and reports to employee 1; the select at the end of the batch
        // returns the new EmployeeID.
        var employee = portal.Query("insert into rs_tblEmployee (CompanyID, PIN, EnableLogin, IsActive, CanRead, CanWrite, CanDelete, GroupId, ReportsTo, FirstName, LastName) "
            + "values (1, @pin, 1, 1, 1, 0, 0, 4, 1, 'Rob', 'Reader'); select EmployeeID from rs_tblEmployee where PIN = @pin", ("@pin", pin)).Single();
        return portal.Register("prm" + pin, pin, employee["EmployeeID"].ToString()).Browser;
    }

    /// <summary>Posts the page back as an auto-postback drop-down's client script would.</summary>
    private static Page PostBack(Page page, string id, string value)
    {
        // The pattern takes the full control name, made of any "word$" prefixes ending in the id,
        // such as "ctl00$MainContent$ddlFeatureType".
        string name = Regex.Match(page.Html, $"name=\"((?:\\w+\\$)*{id})\"").Groups[1].Value;
        // Setting __EVENTTARGET to the drop-down makes the server handle it as a change; "__none"
        // is a button name that matches no control, so no button is posted.
        return page.Submit("__none", ("__EVENTTARGET", name), ("__EVENTARGUMENT", ""), (name, value));
    }

    /// <summary>The value of the drop-down option with the given text.</summary>
    private static string Option(Page page, string text) =>
        Regex.Match(page.Html, $"<option[^>]*value=\"(\\d+)\"[^>]*>{Regex.Escape(text)}</option>").Groups[1].Value;

    /// <summary>The full name of the first button with the given ID after the grid cell that starts with the given text.</summary>
    private static string Button(Page page, string id, string text)
    {
        // The ordinal search for ">" plus the text finds the grid cell whose text starts with it,
        // and the assertion fails with a readable message when the text is not shown.
        int at = page.Html.IndexOf(">" + text, StringComparison.Ordinal);
        Assert.True(at >= 0, $"the page does not show {text}");
        // Searching only from that cell onwards yields the first matching button in that row or
        // after it.
        return Regex.Match(page.Html[at..], $"name=\"([^\"]*\\${id})\"").Groups[1].Value;
    }

    /// <summary>The value of the text box whose name ends with the given ID.</summary>
    private static string Value(Page page, string id) =>
        WebUtility.HtmlDecode(Regex.Match(Regex.Match(page.Html, $"<input[^>]*name=\"[^\"]*\\${Regex.Escape(id)}\"[^>]*>").Value, "value=\"([^\"]*)\"").Groups[1].Value);
}
