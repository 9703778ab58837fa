// Tests of SYBEVAN invoices: invoices and payments, ad-hoc and printable invoices, the invoice report, billing, the newsletter, announcements and the map.
using System.Text.RegularExpressions;
using Xunit;
using static priraLio.Tests.SybevanTests;

namespace priraLio.Tests;

/// <summary>
/// The Portal collection shares one PortalFixture with the other test classes in it, and xUnit runs
/// a collection's tests one after another. This matters because several tests here change shared
/// rows, such as the rights of employee 1, and then restore them.
/// </summary>
[Collection("Portal")]
public class SybevanInvoiceTests
{
    /// <summary>
    /// This is the message the pages show in lblActionMessage when the signed-in employee lacks a
    /// right. The guard test compares against it for delete, edit, add-payment and add-item
    /// attempts.
    /// </summary>
    private const string Denied = "You Do Not Have Permission To Perform This Action!";
    private readonly PortalFixture portal;
    /// <summary>
    /// xUnit supplies the fixture through this constructor. Every test uses it to sign in, to run
    /// SQL against the portal database and to find its work folder.
    /// </summary>
    public SybevanInvoiceTests(PortalFixture portal) => this.portal = portal;

    [Fact]
    public void AnInvoiceGeneratedFromAWorkOrderIsListedEditedReportedAndDeleted()
    {
        var browser = portal.SignIn("admin", "admin");
        // AddInvoice returns the location, the completed work order with 120 labour, and the
        // invoice generated from it. The rest of the test checks that invoice on every page that
        // lists invoices.
        var (location, workOrder, invoice) = AddInvoice(browser, "Invoice Site", "Boiler repair");

        foreach (var url in new[] { "/RS/SYBEVAN/RSViewInvoices.aspx", "/RS/SYBEVAN/RSViewBilling.aspx",
            $"/RS/SYBEVAN/RSWorkOrderInvoices.aspx?workorderid={workOrder}", $"/RS/SYBEVAN/RSLocationHistoryInvoices.aspx?locationid={location}" })
            Assert.Contains(invoice.ToString(), InvoiceIds(browser.Get(url)));

        var detail = browser.Get($"/RS/SYBEVAN/RSInvoiceDetail.aspx?invoiceid={invoice}");
        Assert.Equal(workOrder.ToString(), Value(detail, "txtWorkOrderId"));
        // The tax field is rendered disabled while the invoice is only being viewed. It becomes
        // writable after btnEditInvoice, which is why the save below first submits that button.
        Assert.Matches("<input[^>]*name=\"[^\"]*txtTaxPercent\"[^>]*disabled", detail.Html);
        // The status value is looked up through Option because the form posts the option value,
        // not the visible text "Open".
        var saved = detail.Submit("btnEditInvoice").Submit("btnSaveInvoice", ("txtTaxPercent", "10"), ("txtAdditionalFeeAmount", "30"),
            ("ddlInvoiceStatus", Option(detail, "ddlInvoiceStatus", "Open")));
        Assert.Equal("Invoice Successfully Saved!", saved.Text("lblActionMessage"));
        // Worked value: 120 labour plus 10 percent tax (12) gives 132, and the additional fee of
        // 30 brings it to 162. The stored BalanceDue_CF must show that figure.
        Assert.Equal(162m, portal.Query("select BalanceDue_CF from rs_tblInvoice where InvoiceId = @invoice", ("@invoice", invoice)).Single()["BalanceDue_CF"]);

        var report = browser.Get($"/RS/SYBEVAN/RSInvoiceReport.aspx?invoiceid={invoice}");
        Assert.Contains("Boiler repair", Report(report, "vwWorkOrderInvoice"));
        Assert.Contains("162", Report(report, "vwWorkOrderInvoice"));
        Assert.Contains("Boiler repair", Report(report, "vwWorkOrderInvoiceItem"));
        Assert.Contains("Sybevan Services", Report(report, "tblCompany"));
        // No payment has been made yet, so the report's isPaid item is empty. The payment test
        // later sees it become 1 once the balance reaches zero.
        Assert.Contains("<li>isPaid: </li>", report.Html);

        var list = browser.Get($"/RS/SYBEVAN/RSWorkOrderInvoices.aspx?workorderid={workOrder}");
        // The ad-hoc button on a work order's invoice list redirects to the ad-hoc invoice page
        // for the same location.
        Assert.Equal($"/RS/SYBEVAN/RSAdHocInvoice.aspx?locationid={location}", list.Submit("btnAddAdHocInvoice").Redirects[0]);
        // Deleting from the list removes the invoice row. It also clears the work order's
        // IsInvoiced flag, so the work order could be invoiced again.
        Assert.Equal("Invoice deleted successfully!", PostBack(list, Target(list, "lnkDeleteInvoice")).Text("lblActionMessage"));
        Assert.Empty(portal.Query("select InvoiceId from rs_tblInvoice where InvoiceId = @invoice", ("@invoice", invoice)));
        Assert.Equal(false, portal.Query("select IsInvoiced from rs_tblWorkOrder where WorkOrderId = @workOrder", ("@workOrder", workOrder)).Single()["IsInvoiced"]);
    }

    [Fact]
    public void ThePrintableInvoiceShowsTheItemsAndIsMailed()
    {
        var browser = portal.SignIn("admin", "admin");
        var (_, _, invoice) = AddInvoice(browser, "Print Site", "Chimney sweep");
        // The printable preview shows the untouched invoice. Its balance is the 120 labour alone,
        // rendered with four decimals.
        var preview = browser.Get($"/RS/SYBEVAN/PreviewAdHocInvoice.aspx?invoiceid={invoice}");
        Assert.Contains("Chimney sweep", preview.Html);
        Assert.Equal("120.0000", preview.Text("lblBalanceDue"));
        Assert.Contains("Sybevan Services", preview.Text("lblCompanyName"));

        // btnEmail opens the mail form. btnSend posts the address and a subject that carries the
        // invoice id, and that subject lets Mails find exactly this message among others in the
        // pickup folder.
        var sent = preview.Submit("btnEmail").Submit("btnSend", ("txtTo", "customer@example.com"), ("txtSubject", "Invoice " + invoice));
        Assert.Equal("Email Successfully Sent.", sent.Text("lblMessage"));
        string mail = Mails("Invoice " + invoice).Single();
        Assert.Contains("customer@example.com", mail);
        Assert.Contains("Chimney sweep", mail);
    }

    [Fact]
    public void PaymentsAreAddedEditedAndDeletedAndTheInvoiceIsThenRemoved()
    {
        var browser = portal.SignIn("admin", "admin");
        var (location, workOrder, invoice) = AddInvoice(browser, "Payment Site", "Drain unblock");

        var payments = browser.Get($"/RS/SYBEVAN/RSInvoicePayments.aspx?invoiceid={invoice}");
        var modal = payments.Submit("btnAddPayment");
        // A card payment of 50 is entered with all card fields filled. The payment type is sent as
        // its option value.
        var saved = modal.Submit("btnSavePayment", ("ddlPaymentType", Option(modal, "ddlPaymentType", "Credit Card")), ("txtPaymentAmount", "50"),
            ("txtPaymentDT", "12/20/2026"), ("txtCCName", "Ann Payer"), ("txtCCNumber", "4111111111111111"), ("txtCCExpireDT", "12/31/2028"), ("txtCVV", "123"));
        Assert.Equal("Payment Successfully Saved.", saved.Text("lblMessage"));
        var card = portal.Query("select CCNumber, CVV from rs_tblPayment where InvoiceId = @invoice", ("@invoice", invoice)).Single();
        // The card number is stored masked to its last four digits, and the CVV is not kept at all
        // (DBNull). The tuple compares both in one assertion.
        Assert.Equal(("************1111", (object)DBNull.Value), (card["CCNumber"], card["CVV"]));
        // Worked value: a balance of 120 less the payment of 50 leaves 70.
        Assert.Equal(70m, portal.Query("select BalanceDue_CF from rs_tblInvoice where InvoiceId = @invoice", ("@invoice", invoice)).Single()["BalanceDue_CF"]);

        payments = saved.Submit("btnReturn");
        Assert.Contains("Credit Card", payments.Text("gvPayment"));
        Assert.Contains("$50.00", payments.Text("gvPayment"));
        // The grid's postback target is read from the HTML-encoded __doPostBack call, where &#39;
        // stands for the quote character. Posting Select$0 then opens the first payment row.
        string grid = Regex.Match(payments.Html, "__doPostBack\\(&#39;([^&]*gvPayment)&#39;").Groups[1].Value;
        var opened = PostBack(payments, grid, "Select$0");
        Assert.Equal("Ann Payer", Value(opened, "txtCCName"));
        // Raising the payment to 120 is expected to set the balance to 0 (120 − 120), and the
        // report then shows isPaid as 1.
        saved = opened.Submit("btnEditPayment").Submit("btnSavePayment", ("txtPaymentAmount", "120"));
        Assert.Equal("Payment Successfully Saved.", saved.Text("lblMessage"));
        Assert.Equal(0m, portal.Query("select BalanceDue_CF from rs_tblInvoice where InvoiceId = @invoice", ("@invoice", invoice)).Single()["BalanceDue_CF"]);
        Assert.Contains("<li>isPaid: 1</li>", browser.Get($"/RS/SYBEVAN/RSInvoiceReport.aspx?invoiceid={invoice}").Html);
        // An extra fee of 10 is added after full payment. The balance must reopen at 10, showing
        // that it is recomputed from the invoice total less all payments.
        Assert.Equal("Invoice Successfully Saved!", browser.Get($"/RS/SYBEVAN/RSInvoiceDetail.aspx?invoiceid={invoice}").Submit("btnEditInvoice")
            .Submit("btnSaveInvoice", ("txtAdditionalFeeAmount", "10")).Text("lblActionMessage"));
        Assert.Equal(10m, portal.Query("select BalanceDue_CF from rs_tblInvoice where InvoiceId = @invoice", ("@invoice", invoice)).Single()["BalanceDue_CF"]);

        // This second route adds a payment through RSManagePayment with action=add. Unlike the
        // modal on the payments page, it answers in lblActionMessage with a "!" ending.
        var add = browser.Get($"/RS/SYBEVAN/RSManagePayment.aspx?action=add&locationid={location}&invoiceid={invoice}");
        saved = add.Submit("btnSavePayment", ("ddlPaymentType", Option(add, "ddlPaymentType", "Cash")), ("txtPaymentAmount", "5"), ("txtPaymentDT", "12/21/2026"));
        Assert.Equal("Payment Successfully Saved!", saved.Text("lblActionMessage"));
        // The cash payment is found by its amount of 5. Single fails if the card payment or any
        // other row also matched.
        int cash = (int)portal.Query("select PaymentId from rs_tblPayment where InvoiceId = @invoice and PaymentAmount = 5", ("@invoice", invoice)).Single()["PaymentId"];
        var view = browser.Get($"/RS/SYBEVAN/RSManagePayment.aspx?locationid={location}&invoiceid={invoice}&paymentid={cash}");
        // Without an action parameter the payment page is read-only, so the amount field is
        // disabled.
        Assert.Matches("<input[^>]*name=\"[^\"]*txtPaymentAmount\"[^>]*disabled", view.Html);
        var deleted = browser.Get($"/RS/SYBEVAN/RSManagePayment.aspx?action=edit&locationid={location}&invoiceid={invoice}&paymentid={cash}").Submit("btnDeletePayment");
        Assert.Equal("Payment deleted successfully!", deleted.Text("lblActionMessage"));
        // After the delete only the card payment remains. The balance returns to 10 because the
        // cash payment of 5 no longer counts.
        Assert.Single(portal.Query("select PaymentId from rs_tblPayment where InvoiceId = @invoice", ("@invoice", invoice)));
        Assert.Equal(10m, portal.Query("select BalanceDue_CF from rs_tblInvoice where InvoiceId = @invoice", ("@invoice", invoice)).Single()["BalanceDue_CF"]);

        // Removing the invoice from its detail page deletes its payments with it and clears
        // IsInvoiced on the work order. The three assertions below check each of these effects.
        var removed = browser.Get($"/RS/SYBEVAN/RSInvoiceDetail.aspx?invoiceid={invoice}").Submit("btnEditInvoice").Submit("btnRemoveInvoice");
        Assert.Equal("Invoice Successfully Deleted!", removed.Text("lblActionMessage"));
        Assert.Empty(portal.Query("select InvoiceId from rs_tblInvoice where InvoiceId = @invoice", ("@invoice", invoice)));
        Assert.Empty(portal.Query("select PaymentId from rs_tblPayment where InvoiceId = @invoice", ("@invoice", invoice)));
        Assert.Equal(false, portal.Query("select IsInvoiced from rs_tblWorkOrder where WorkOrderId = @workOrder", ("@workOrder", workOrder)).Single()["IsInvoiced"]);
    }

    [Fact]
    public void ALargePaymentIsStoredToTheCent()
    {
        var browser = portal.SignIn("admin", "admin");
        var (_, _, invoice) = AddInvoice(browser, "Large Payment Site", "Roof replacement");
        var modal = browser.Get($"/RS/SYBEVAN/RSInvoicePayments.aspx?invoiceid={invoice}").Submit("btnAddPayment");
        // The amount has six digits before the point, so a column or parse that kept fewer digits
        // or rounded to whole units would fail the check below.
        modal.Submit("btnSavePayment", ("ddlPaymentType", Option(modal, "ddlPaymentType", "Cash")), ("txtPaymentAmount", "123456.78"), ("txtPaymentDT", "12/20/2026"));
        // The amount is compared as a decimal, so 123456.78 must come back exactly, with no binary
        // rounding.
        Assert.Equal(123456.78m, portal.Query("select PaymentAmount from rs_tblPayment where InvoiceId = @invoice", ("@invoice", invoice)).Single()["PaymentAmount"]);
    }

    [Fact]
    public void TheCardFieldsFollowThePaymentTypeAndACardWithoutExpiryDateIsCaught()
    {
        var browser = portal.SignIn("admin", "admin");
        var (location, _, invoice) = AddInvoice(browser, "Card Site", "Card check");
        var add = browser.Get($"/RS/SYBEVAN/RSManagePayment.aspx?action=add&locationid={location}&invoiceid={invoice}");

        // The __EVENTTARGET field makes the post act like the dropdown's auto-postback, and
        // __dummy is not a real button name. Choosing Cash disables the card number field.
        var cash = add.Submit("__dummy", ("__EVENTTARGET", Name(add, "ddlPaymentType")), ("ddlPaymentType", Option(add, "ddlPaymentType", "Cash")));
        Assert.Matches("<input[^>]*name=\"[^\"]*txtCCNumber\"[^>]*disabled", cash.Html);
        // Switching back to Credit Card re-enables the card fields. This checks that the toggle
        // works in both directions and not only from the initial state.
        var card = cash.Submit("__dummy", ("__EVENTTARGET", Name(cash, "ddlPaymentType")), ("ddlPaymentType", Option(cash, "ddlPaymentType", "Credit Card")));
        Assert.DoesNotMatch("<input[^>]*name=\"[^\"]*txtCCNumber\"[^>]*disabled", card.Html);

        // The validator flags the empty expiry date (a browser's client-side check stops the post there; the save handler itself does not ask IsValid).
        var caught = card.Submit("btnSavePayment", ("txtPaymentAmount", "10"), ("txtPaymentDT", "12/22/2026"), ("txtCCNumber", "4111111111111111"));
        Assert.Equal("Expiry Date is required", caught.Text("RequiredFieldValidator_txtCCExpireDT"));
    }

    [Fact]
    public void AnAdHocInvoiceIsBuiltFromTypedItemsAndPickedPartsAndCreated()
    {
        var browser = portal.SignIn("admin", "admin");
        int location = AddLocation(browser, "AdHoc Site");
        // The part costs 4 per unit. Five of them are picked later, which gives a material cost of
        // 20.
        int product = AddProduct(browser, "Gutter bracket", "4");

        var page = browser.Get($"/RS/SYBEVAN/RSAdHocInvoice.aspx?locationid={location}");
        // The ad-hoc page pre-fills the job address from the location's street.
        Assert.Contains("2 Part St", Value(page, "txtJobAddress"));
        page = page.Submit("btnAddInvoiceItem", ("ddlItemType", "WorkOrder"), ("txtItemName", "Gutter clean"), ("txtAmount", "80"));
        page = page.Submit("btnAddInvoiceItem", ("ddlItemType", "Task"), ("txtItemName", "Ladder hire"), ("txtAmount", "20"));
        page = page.Submit("btnAddInvoiceItem", ("ddlItemType", "Task"), ("txtItemName", "Wrong task"), ("txtAmount", "99"));
        Assert.Contains("Wrong task", page.Text("gvInvoiceItems"));
        // The remove link at index 2 is posted. The next assertion confirms that the removed row
        // is the "Wrong task" item.
        page = PostBack(page, Target(page, "lnkRemove", 2));
        Assert.DoesNotContain("Wrong task", page.Text("gvInvoiceItems"));

        // Choosing the Part type does not add a row. Instead it redirects to the shopping page for
        // the same location, where stock parts are picked.
        var shop = page.Submit("btnAddInvoiceItem", ("ddlItemType", "Part"));
        Assert.Equal($"/RS/SYBEVAN/RSShoppingPart.aspx?locationid={location}", shop.Redirects[0]);
        // PickRow selects the part's grid row and adds quantity 5. btnSubmit then returns to the
        // invoice page with the part added to the earlier typed items.
        page = PickRow(shop, "Gutter bracket", "5").Submit("btnSubmit");
        Assert.Contains("Gutter bracket", page.Text("gvInvoiceItems"));
        Assert.Contains("Ladder hire", page.Text("gvInvoiceItems"));

        var created = page.Submit("btnCreateInvoice", ("txtInvoiceNum", "AH-1"), ("txtPONum", "PO-7"), ("txtBillingAddress", "2 Part St"));
        Assert.Equal("Invoice Created Successfully!", created.Text("lblActionMessage"));
        var invoice = portal.Query("select WorkOrderId, WorkOrderTotalMaterialCost_CF, WorkOrderTotalLaborCost_CF, IsAdHoc from rs_tblInvoice where LocationId = @location", ("@location", location)).Single();
        // Worked value: the typed items 80 and 20 sum to a labour cost of 100, and the part at 5 ×
        // 4 gives a material cost of 20. The invoice is also flagged as ad hoc.
        Assert.Equal((20m, 100m, true), ((decimal)invoice["WorkOrderTotalMaterialCost_CF"], (decimal)invoice["WorkOrderTotalLaborCost_CF"], (bool)invoice["IsAdHoc"]));
        // The picked part is stored as a work-order part under the work order that the ad-hoc
        // invoice created, with quantity 5.
        Assert.Equal(5, portal.Query("select Quantity from rs_tblWorkOrderPart where WorkOrderId = @WorkOrderId and ProductId = @product", ("@WorkOrderId", invoice["WorkOrderId"]), ("@product", product)).Single()["Quantity"]);
        // After creation, the modal's OK button leads to the location's invoice history.
        Assert.Equal($"/RS/SYBEVAN/RSLocationHistoryInvoices.aspx?locationid={location}", created.Submit("btnModalOK").Redirects[0]);
    }

    [Fact]
    public void ASecondAdHocInvoiceTakesOnlyItsOwnItems()
    {
        var browser = portal.SignIn("admin", "admin");
        int location = AddLocation(browser, "Second AdHoc Site");
        foreach (var (job, amount) in new[] { ("First job", "40"), ("Second job", "60") })
        {
            // Each pass loads a fresh ad-hoc page and adds a single item. If items carried over
            // from the first invoice, the second would total 100 instead of 60.
            var page = browser.Get($"/RS/SYBEVAN/RSAdHocInvoice.aspx?locationid={location}")
                .Submit("btnAddInvoiceItem", ("ddlItemType", "WorkOrder"), ("txtItemName", job), ("txtAmount", amount));
            Assert.Equal("Invoice Created Successfully!", page.Submit("btnCreateInvoice", ("txtInvoiceNum", "AH-2"), ("txtPONum", "PO-8"),
                ("txtBillingAddress", "2 Part St")).Text("lblActionMessage"));
        }
        // Ordering by InvoiceId pairs the first invoice with 40 and the second with 60.
        Assert.Equal(new[] { 40m, 60m }, portal.Query("select WorkOrderTotalLaborCost_CF from rs_tblInvoice where LocationId = @location order by InvoiceId",
            ("@location", location)).Select(r => (decimal)r["WorkOrderTotalLaborCost_CF"]));
    }

    [Fact]
    public void AWorkOrderItemCanBeAddedAgainAfterTheFirstIsRemoved()
    {
        var browser = portal.SignIn("admin", "admin");
        var page = browser.Get($"/RS/SYBEVAN/RSAdHocInvoice.aspx?locationid={AddLocation(browser, "Removed Item Site")}")
            .Submit("btnAddInvoiceItem", ("ddlItemType", "WorkOrder"), ("txtItemName", "Wrong job"), ("txtAmount", "10"));
        // With only one item on the page, Target without an index picks its single remove link.
        page = PostBack(page, Target(page, "lnkRemove"));
        // A WorkOrder item is added again after the first was removed. The grid must then show the
        // new item.
        page = page.Submit("btnAddInvoiceItem", ("ddlItemType", "WorkOrder"), ("txtItemName", "Right job"), ("txtAmount", "20"));
        Assert.Contains("Right job", page.Text("gvInvoiceItems"));
    }

    [Fact]
    public void AUserWithoutWriteOrDeleteRightsCannotChangeInvoicesOrPayments()
    {
        var admin = portal.SignIn("admin", "admin");
        var (location, workOrder, invoice) = AddInvoice(admin, "Guarded Invoice Site", "Guarded work");
        try
        {
            // Removing only the delete right first lets the test check the list's delete link
            // while the edit paths are still allowed.
            portal.Query("update rs_tblEmployee set CanDelete = 0 where EmployeeID = 1");
            // A fresh sign-in follows each rights update, so the pages run in a session begun
            // after the change.
            var browser = portal.SignIn("admin", "admin");
            var list = browser.Get($"/RS/SYBEVAN/RSWorkOrderInvoices.aspx?workorderid={workOrder}");
            Assert.Equal(Denied, PostBack(list, Target(list, "lnkDeleteInvoice")).Text("lblActionMessage"));

            portal.Query("update rs_tblEmployee set CanWrite = 0 where EmployeeID = 1");
            browser = portal.SignIn("admin", "admin");
            Assert.Equal(Denied, browser.Get($"/RS/SYBEVAN/RSInvoiceDetail.aspx?invoiceid={invoice}").Submit("btnEditInvoice").Text("lblActionMessage"));
            Assert.Equal(Denied, browser.Get($"/RS/SYBEVAN/RSInvoicePayments.aspx?invoiceid={invoice}").Submit("btnAddPayment").Text("lblActionMessage"));
            var adhoc = browser.Get($"/RS/SYBEVAN/RSAdHocInvoice.aspx?locationid={location}");
            Assert.Equal(Denied, adhoc.Submit("btnAddInvoiceItem", ("ddlItemType", "WorkOrder"), ("txtItemName", "Refused"), ("txtAmount", "1")).Text("lblActionMessage"));
            // None of the refused actions may have changed the data. The work order still has
            // exactly its one invoice.
            Assert.Single(portal.Query("select InvoiceId from rs_tblInvoice where WorkOrderId = @workOrder", ("@workOrder", workOrder)));
        }
        finally
        {
            // The rights are restored in finally so that later tests, which sign in as the same
            // employee, are not left without write or delete rights even if an assertion above
            // fails.
            portal.Query("update rs_tblEmployee set CanWrite = 1, CanDelete = 1 where EmployeeID = 1");
        }
    }

    [Fact]
    public void TheNewsLetterIsSavedPreviewedAndMailedToTheCompanyContacts()
    {
        var browser = portal.SignIn("admin", "admin");
        // Six hex characters from a new GUID make the contact names, title and body unique.
        // Searches of the shared database and mail folder then match only this run's rows and
        // mails.
        string tag = Guid.NewGuid().ToString("N")[..6];
        int location = AddLocation(browser, "News Site");
        // Two contacts with email addresses are added at the new location. The sent newsletter
        // must address both of them.
        foreach (var name in new[] { "Ada", "Bea" })
            browser.Get($"/RS/SYBEVAN/RSManageContact.aspx?action=add&locationid={location}").Submit("btnAddNewContact")
                .Submit("btnSaveContact", ("txtFirstName", name), ("txtLastName", "Reader" + tag), ("txtEmail", $"{name}.{tag}@example.com"));

        var page = browser.Get("/RS/SYBEVAN/NewsLetter/RSManageNewsLetter.aspx");
        // The template's option value is read from the dropdown by its label. Selecting it through
        // an auto-postback loads the template before the title and body are saved.
        string template = Regex.Match(page.Html, "<option value=\"(\\d+)\">Monthly Template</option>").Groups[1].Value;
        page = page.Submit("none", ("__EVENTTARGET", Name(page, "ddlTemplates")), ("ddlTemplates", template));
        page = page.Submit("btnSave", ("txtNewsLetterTitle", "SB" + tag), ("RadEditor1", "<p>Service news " + tag + "</p>"));
        Assert.Equal("News Letter Successfully Saved!", page.Text("lblActionMessage"));
        int id = (int)portal.Query("select NewsLetterId from rs_tblNewsLetter where Title = @title", ("@title", "SB" + tag)).Single()["NewsLetterId"];
        Assert.Contains("<p>Service news " + tag + "</p>", browser.Get($"/RS/SYBEVAN/NewsLetter/PreviewNewsLetter.aspx?newsletterid={id}").Html);

        page = browser.Get("/RS/SYBEVAN/NewsLetter/RSManageNewsLetter.aspx");
        // Picking the saved newsletter in ddlNewsLetters loads it before btnSendNewLetter sends
        // it.
        page = page.Submit("none", ("__EVENTTARGET", Name(page, "ddlNewsLetters")), ("ddlNewsLetters", id.ToString()));
        Assert.Equal("Thank you.  Your email message has been sent.", page.Submit("btnSendNewLetter").Text("lblActionMessage"));
        // A single mail file is expected to contain the body text and both recipient addresses.
        string mail = Mails("Service news " + tag).Single();
        Assert.Contains($"Ada.{tag}@example.com", mail);
        Assert.Contains($"Bea.{tag}@example.com", mail);
    }

    [Fact]
    public void ANewsLetterSavedTwiceFromATemplateIsStoredOnce()
    {
        var browser = portal.SignIn("admin", "admin");
        string title = "Twice" + Guid.NewGuid().ToString("N")[..6];
        var page = browser.Get("/RS/SYBEVAN/NewsLetter/RSManageNewsLetter.aspx");
        string template = Regex.Match(page.Html, "<option value=\"(\\d+)\">Monthly Template</option>").Groups[1].Value;
        page = page.Submit("none", ("__EVENTTARGET", Name(page, "ddlTemplates")), ("ddlTemplates", template));
        // The second save reuses the page returned by the first, changing only the body. Single
        // below proves that the second save updated the first row rather than inserting another.
        page = page.Submit("btnSave", ("txtNewsLetterTitle", title), ("RadEditor1", "<p>First</p>")).Submit("btnSave", ("RadEditor1", "<p>Second</p>"));
        Assert.Equal("News Letter Successfully Saved!", page.Text("lblActionMessage"));
        Assert.Equal("<p>Second</p>", portal.Query("select Description from rs_tblNewsLetter where Title = @title", ("@title", title)).Single()["Description"]);
    }

    [Fact]
    public void TheAnnouncementBoardShowsTheCompanysAnnouncementsInTheirColours()
    {
        var browser = portal.SignIn("admin", "admin");
        // Two announcements are inserted directly, one for company 1 and one for company 2. The
        // board is expected to show only the first, since the other belongs to company 2.
        portal.Query("insert into rs_tblAnnouncement (Subject, [Start], [End], Description, AppointmentColor, CompanyId) values " +
            "('Office party', '2026-12-23 16:00', '2026-12-23 18:00', 'Upstairs', '-65536', 1), ('Other firm news', '2026-12-23 09:00', '2026-12-23 10:00', '', NULL, 2)");
        Assert.Equal("Company Announcements", browser.Get("/RS/SYBEVAN/Telerik/RSAnnouncement.aspx").Text("lblNordaVioPageHeader"));
        var board = browser.Get("/RS/SYBEVAN/Telerik/Announcement.aspx");
        // The pattern takes the appointment div from its rsApt class up to the "Office party" text
        // without crossing a closing div. The colour and title checks then apply only to that
        // appointment.
        var party = Regex.Match(board.Html, "<div[^>]*class=\"rsApt\"[^>]*>(?:(?!</div>).)*Office party", RegexOptions.Singleline).Value;
        Assert.Matches("background-color:(Red|#FF0000)", party);
        Assert.Contains("title=\"Office party: Upstairs\"", party);
        Assert.DoesNotContain("Other firm news", board.Html);
    }

    [Fact]
    public void TheMapShowsItsMarker()
    {
        var map = portal.SignIn("admin", "admin").Get("/RS/SYBEVAN/Components/GoogleMap/ViewGoogleMap.aspx");
        // The map page lists its markers in the map-markers element. The test checks a marker's
        // address and its description text.
        Assert.Contains("100 Sample Street, Exampleton, ST 00000", map.Text("map-markers"));
        Assert.Contains("Sample User lives here", map.Text("map-markers"));
    }

    /// <summary>Adds a location, a work order with 120 labour at it, completes it and generates its invoice; returns the three ids.</summary>
    private (int Location, int WorkOrder, int Invoice) AddInvoice(Browser browser, string site, string name)
    {
        // Each call creates its own location. Invoices made by different tests therefore never
        // share a location or a work order.
        int location = AddLocation(browser, site);
        var page = browser.Get($"/RS/SYBEVAN/RSManageWorkOrder.aspx?action=add&locationid={location}");
        // The work order is saved as Completed, with 120 labour, a start and end time, and type
        // and schedule options chosen by their labels.
        page.Submit("btnSaveWorkOrder", ("txtWorkOrderName", name), ("txtStartDate", "12/17/2026"), ("txtStartTime", "08:00"),
            ("txtEndDate", "12/17/2026"), ("txtEndTime", "11:00"), ("txtLaborCost", "120"),
            ("ddlWorkOrderStatus", Option(page, "ddlWorkOrderStatus", "Completed")), ("ddlWorkOrderType", Option(page, "ddlWorkOrderType", "Repair")),
            ("ddlScheduleType", Option(page, "ddlScheduleType", "Service Visit")));
        // The save does not return the new id, so it is read back as the highest work-order id at
        // the location.
        int workOrder = (int)portal.Query("select max(WorkOrderId) as Id from rs_tblWorkOrder where LocationId = @location", ("@location", location)).Single()["Id"];
        var invoiced = browser.Get($"/RS/SYBEVAN/RSWorkOrderDetail.aspx?locationid={location}&workorderid={workOrder}").Submit("btnGenerateInvoice");
        Assert.Equal("Invoice Generated Successfully!", invoiced.Text("lblActionMessage"));
        // Single requires that generating produced exactly one invoice for the work order.
        return (location, workOrder, (int)portal.Query("select InvoiceId from rs_tblInvoice where WorkOrderId = @workOrder", ("@workOrder", workOrder)).Single()["InvoiceId"]);
    }

    /// <summary>Adds a location through RSLocationDetail and returns its id.</summary>
    private static int AddLocation(Browser browser, string name)
    {
        // The location is created with a fixed street. The ad-hoc test relies on that street to
        // check the job and billing address.
        var page = browser.Get("/RS/SYBEVAN/RSLocationDetail.aspx?action=add").Submit("btnSaveLocation", ("txtLocationName", name),
            ("txtStreet", "2 Part St"), ("txtCity", "Joliet"), ("txtState", "IL"), ("txtZip", "60431"));
        // After the save, the page shows the new location's id in txtLocationId, which is parsed
        // as the return value.
        return int.Parse(Value(page, "txtLocationId"));
    }

    /// <summary>Adds a stock part (under a new category) through RSManageProduct and returns its id.</summary>
    private int AddProduct(Browser browser, string name, string price)
    {
        // Parent starts at 0 for the category. The first pass saves the category (name plus "s",
        // price 0), and its id becomes the parent of the part saved in the second pass.
        int parent = 0;
        foreach (var (item, cost) in new[] { (name + "s", "0"), (name, price) })
        {
            browser.Get("/RS/SYBEVAN/RSManageProduct.aspx?action=add&cat=part").Submit("btnSaveProduct", ("txtProductName", item),
                ("txtParentId", parent.ToString()), ("txtUnitPrice", cost), ("txtUnitsInStock", "10"));
            // The newest product with that name is taken with max, so rows left by earlier runs
            // with the same name do not make the query ambiguous.
            parent = (int)portal.Query("select max(ProductId) as Id from rs_tblInventory where ProductName = @item", ("@item", item)).Single()["Id"];
        }
        return parent;
    }

    /// <summary>Selects the inventory row of the named part on RSShoppingPart and adds it with the quantity given.</summary>
    private static Page PickRow(Page shop, string text, string quantity)
    {
        // Only the inventory grid's table is searched, so rows of other tables on the page cannot
        // be picked.
        var table = Regex.Match(shop.Html, "<table[^>]*id=\"[^\"]*gvInventoryList\".*?</table>", RegexOptions.Singleline);
        // One is subtracted because the first table row is the header. Example: a part in the
        // first data row has row index 1, so the grid row becomes 0.
        int row = Regex.Matches(table.Value, "<tr.*?</tr>", RegexOptions.Singleline).Select(m => m.Value).ToList().FindIndex(r => r.Contains(">" + text + "<")) - 1;
        // The table's client id becomes the postback target by turning its underscores into dollar
        // signs. Select$row then selects the found row.
        var selected = PostBack(shop, Regex.Match(table.Value, "id=\"([^\"]*)\"").Groups[1].Value.Replace('_', '$'), $"Select${row}");
        // GridView rows are numbered in control names from ctl02 for the first data row, after the
        // header's ctl01. Row 0 therefore gives the prefix "ctl02$".
        string prefix = $"ctl{row + 2:00}$";
        // The selected row's quantity box and add button are found by that prefix. Submitting them
        // adds the part with the given quantity.
        return selected.Submit(Name(selected, prefix + "btnAddPart"), (Name(selected, prefix + "txtQuantity"), quantity));
    }

    /// <summary>The invoice numbers an invoice list shows.</summary>
    private static List<string> InvoiceIds(Page page) =>
        Regex.Matches(page.Html, "id=\"[\\w]*lnkSelect_\\d+\"[^>]*>(\\d+)<").Select(m => m.Groups[1].Value).ToList();

    /// <summary>The text of the report viewer's table for the data set named.</summary>
    private static string Report(Page page, string dataSet) =>
        Regex.Match(page.Html, $"<caption>{dataSet}</caption>(.*?)</table>", RegexOptions.Singleline).Groups[1].Value;

    /// <summary>The mails in the pickup folder that contain the text given.</summary>
    private List<string> Mails(string text) => Directory.GetFiles(Path.Combine(portal.Work, "mail"))
        .Select(File.ReadAllText).Where(m => m.Contains(text)).ToList();
}
