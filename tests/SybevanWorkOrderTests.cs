// Tests of SYBEVAN work orders: estimates, work orders with tasks, parts, equipment and issues, the inventory.
using System.Text.RegularExpressions;
using Xunit;
using static priraLio.Tests.SybevanTests;

namespace priraLio.Tests;

/// <summary>
/// Drives the work order pages end to end through a scripted browser. Each test signs in, fills and
/// posts forms, then checks the message label on the returned page and the rows the action left in
/// the database, read through the fixture's Query. All tests share one fixture and database through
/// the Portal collection, so each builds its own location, estimate, work order or inventory items
/// with the helpers at the bottom. Any test that changes shared rows puts them back in a finally
/// block. The helpers find control and postback names by matching regular expressions against the
/// rendered HTML, so the markup must keep the ids and naming they look for.
/// </summary>
[Collection("Portal")]
public class SybevanWorkOrderTests
{
    /// <summary>
    /// The exact text each refused write or delete leaves in lblActionMessage; the rights test
    /// compares every refused action against it.
    /// </summary>
    private const string Denied = "You Do Not Have Permission To Perform This Action!";
    /// <summary>
    /// The shared collection fixture: it signs browsers in and runs SQL against the same database
    /// the pages write to.
    /// </summary>
    private readonly PortalFixture portal;
    /// <summary>
    /// xUnit passes in the single fixture instance of the Portal collection, so every test in the
    /// class reuses one portal and database.
    /// </summary>
    public SybevanWorkOrderTests(PortalFixture portal) => this.portal = portal;

    [Fact]
    public void AnEstimateIsCreatedEditedAndRemoved()
    {
        // Each test signs in on its own, so no browser session or page state carries over from
        // another test.
        var browser = portal.SignIn("admin", "admin");
        int location = AddLocation(browser, "Estimate Site");
        int estimate = AddEstimate(browser, location, "Boiler swap");

        var detail = browser.Get($"/RS/SYBEVAN/RSEstimateDetail.aspx?estimateid={estimate}");
        Assert.Equal("Boiler swap", Value(detail, "txtWorkOrderName"));
        // The estimate must be switched into edit mode before Save is posted, so the save is
        // submitted from the page that Edit returns; only the name field is overridden in that
        // post.
        var saved = detail.Submit("btnEditEstimate").Submit("btnSaveEstimate", ("txtWorkOrderName", "Boiler replacement"));
        Assert.Equal("Estimate Successfully Saved!", saved.Text("lblActionMessage"));
        // Reading the row back, and not only the label, confirms the rename reached
        // rs_tblEstimate.
        Assert.Equal("Boiler replacement", portal.Query("select WorkOrderName from rs_tblEstimate where EstimateId = @estimate", ("@estimate", estimate)).Single()["WorkOrderName"]);

        // The detail page is loaded again, and edit mode is entered again, because Remove is
        // pressed from edit mode.
        var removed = browser.Get($"/RS/SYBEVAN/RSEstimateDetail.aspx?estimateid={estimate}").Submit("btnEditEstimate").Submit("btnRemoveEstimate");
        Assert.Equal("Estimate and Associations Deleted Successfully!", removed.Text("lblActionMessage"));
        // An empty result proves the estimate row itself is gone, not just hidden from the page.
        Assert.Empty(portal.Query("select EstimateId from rs_tblEstimate where EstimateId = @estimate", ("@estimate", estimate)));
    }

    [Fact]
    public void EstimateTasksAreAddedEditedAndDeletedInTheModalAndOnTheirOwnPage()
    {
        var browser = portal.SignIn("admin", "admin");
        int estimate = AddEstimate(browser, AddLocation(browser, "Task Site"), "Roof repair");

        var tasks = browser.Get($"/RS/SYBEVAN/RSEstimateTasks.aspx?estimateid={estimate}");
        // The Add button sits inside the list user control, so its full form name, which carries
        // the control's prefix, is looked up with Name.
        var modal = tasks.Submit(Name(tasks, "ucEstimateTaskListControl$btnAddTask"));
        // The status is sent as the option value found by its visible text, so the test does not
        // depend on how the list numbers its options.
        var saved = modal.Submit("btnSaveTask", ("txtTaskName", "Remove shingles"), ("txtStartDate", "12/15/2026"), ("txtStartTime", "07:30"),
            ("txtLaborCost", "80"), ("ddlTaskStatus", Option(modal, "ddlTaskStatus", "Open")));
        Assert.Equal("Task successfully saved!", saved.Text("lblMessage"));
        // Return closes the modal and gives back the task list, which must now show the new task.
        tasks = saved.Submit("btnReturn");
        Assert.Contains("Remove shingles", tasks.Text("gvEstimateTasks"));

        // The row's edit link opens the task read-only; Edit Task unlocks it so the rename can be
        // saved.
        var edit = PostBack(tasks, Target(tasks, "lnkEdit")).Submit("btnEditTask");
        saved = edit.Submit("btnSaveTask", ("txtTaskName", "Strip shingles"));
        Assert.Equal("Task successfully saved!", saved.Text("lblMessage"));
        // Single also proves the edit updated the existing task and did not add a second one.
        Assert.Equal("Strip shingles", portal.Query("select TaskName from rs_tblEstimateTask where EstimateId = @estimate", ("@estimate", estimate)).Single()["TaskName"]);
        // A task opened and closed leaves nothing in the form that Add opens.
        var closed = PostBack(tasks, Target(tasks, "lnkEdit")).Submit(Name(tasks, "ucModalEstimateTaskControl$btnReturn"));
        var fresh = closed.Submit(Name(closed, "ucEstimateTaskListControl$btnAddTask"));
        // A missing field and an empty one both count as blank, because a null Value is turned
        // into an empty string.
        Assert.Equal(("", ""), (Value(fresh, "txtTaskId") ?? "", Value(fresh, "txtTaskName") ?? ""));

        // The page-level Add button leaves the modal path and redirects to the separate task page;
        // Redirects[0] holds the first redirect taken.
        var page = tasks.Submit("btnAddTask");
        Assert.Equal($"/RS/SYBEVAN/RSManageEstimateTask.aspx?action=add&Estimateid={estimate}", page.Redirects[0]);
        var added = page.Submit("btnSaveTask", ("txtTaskName", "Fit flashing"), ("txtStartDate", "12/16/2026"), ("txtStartTime", "07:45"),
            ("ddlTaskStatus", Option(page, "ddlTaskStatus", "Open")));
        Assert.Equal("Task successfully saved!", added.Text("lblActionMessage"));
        // The separate date and time boxes end up combined in StartDT: the modal's date with time
        // 07:30 is stored as that day at 7:30. Ordering by TaskId puts the modal task first and
        // the page task second.
        Assert.Equal(new[] { new DateTime(2026, 12, 15, 7, 30, 0), new DateTime(2026, 12, 16, 7, 45, 0) },
            portal.Query("select StartDT from rs_tblEstimateTask where EstimateId = @estimate order by TaskId", ("@estimate", estimate)).Select(r => (DateTime)r["StartDT"]));

        // The list is loaded again so the delete link comes from a page showing both tasks.
        tasks = browser.Get($"/RS/SYBEVAN/RSEstimateTasks.aspx?estimateid={estimate}");
        var deleted = PostBack(tasks, Target(tasks, "lnkDelete"));
        Assert.Equal("Task deleted successfully!", deleted.Text("lblActionMessage"));
        // Exactly one of the two tasks must remain after one delete.
        Assert.Single(portal.Query("select TaskId from rs_tblEstimateTask where EstimateId = @estimate", ("@estimate", estimate)));
    }

    [Fact]
    public void PartsArePickedIntoAnEstimateWithAQuantityPricedFromTheInventoryAndRemoved()
    {
        var browser = portal.SignIn("admin", "admin");
        // A category is an inventory item with parent 0 and price 0; the real part then uses the
        // category's id as its parent.
        int category = AddProduct(browser, "part", "Valves", 0, "0");
        int valve = AddProduct(browser, "part", "Ball valve", category, "12.50");
        int estimate = AddEstimate(browser, AddLocation(browser, "Parts Site"), "Valve change");

        var parts = browser.Get($"/RS/SYBEVAN/RSEstimateParts.aspx?estimateid={estimate}");
        var shop = parts.Submit("btnAddParts");
        // The isestimate=1 flag in the redirect tells the shopping page to add parts to the
        // estimate instead of a work order.
        Assert.Equal($"/RS/SYBEVAN/RSShoppingPart.aspx?isestimate=1&action=add&estimateid={estimate}", shop.Redirects[0]);
        // Picking puts the part and quantity 3 into the basket grid; nothing is stored until
        // Submit is pressed.
        shop = PickPart(shop, "Ball valve", "3");
        Assert.Contains("Ball valve", shop.Text("gvShoppingPartList"));
        var added = shop.Submit("btnSubmit");
        Assert.Equal("Parts Added Successfully!", added.Text("lblActionMessage"));
        var row = portal.Query("select ProductId, Quantity, UnitPrice from rs_tblEstimatePart where EstimateId = @estimate", ("@estimate", estimate)).Single();
        // The unit price is copied from the inventory price of 12.50, and the quantity of 3 is
        // kept as its own column, not folded into the price.
        Assert.Equal((valve, 3, 12.50m), ((int)row["ProductId"], (int)row["Quantity"], (decimal)row["UnitPrice"]));

        // A fresh shopping page for the same estimate no longer offers a part that is already on
        // it.
        Assert.DoesNotContain("Ball valve", browser.Get($"/RS/SYBEVAN/RSShoppingPart.aspx?isestimate=1&action=add&estimateid={estimate}").Text("gvInventoryList"));

        // OK dismisses the confirmation and returns to the estimate's parts list.
        parts = added.Submit("btnModalOK");
        Assert.Contains("Ball valve", parts.Text("gvEstimatePartList"));
        // The page returned by Remove is not checked; the database query below is the assertion.
        PostBack(parts, Target(parts, "lnkRemove"));
        Assert.Empty(portal.Query("select ProductId from rs_tblEstimatePart where EstimateId = @estimate", ("@estimate", estimate)));
    }

    [Fact]
    public void AnEmptyOrNonNumericPartQuantityAddsNothing()
    {
        var browser = portal.SignIn("admin", "admin");
        int category = AddProduct(browser, "part", "Fittings", 0, "0");
        AddProduct(browser, "part", "Brass elbow", category, "2");
        int estimate = AddEstimate(browser, AddLocation(browser, "Quantity Site"), "Elbows");
        // One shop page is reused, so each bad quantity is posted from the same starting state and
        // the attempts do not affect each other.
        var shop = browser.Get($"/RS/SYBEVAN/RSShoppingPart.aspx?isestimate=1&action=add&estimateid={estimate}");
        // An empty quantity and a non-numeric one must both leave the basket without the part; the
        // grid may be absent entirely, hence the fallback to an empty string.
        foreach (var quantity in new[] { "", "two" })
            Assert.DoesNotContain("Brass elbow", PickPart(shop, "Brass elbow", quantity).Text("gvShoppingPartList") ?? "");
        // Submit is never pressed here, and the query confirms that no estimate part row was
        // written.
        Assert.Empty(portal.Query("select ProductId from rs_tblEstimatePart where EstimateId = @estimate", ("@estimate", estimate)));
    }

    [Fact]
    public void AnEstimateWithATaskAndAPartIsReportedRolledIntoAWorkOrderAndBack()
    {
        var browser = portal.SignIn("admin", "admin");
        // The inner call creates the category first, and its returned id becomes the pump's
        // parent.
        int part = AddProduct(browser, "part", "Heat pump", AddProduct(browser, "part", "Pumps", 0, "0"), "900");
        int location = AddLocation(browser, "Roll Site");
        int estimate = AddEstimate(browser, location, "Pump install");
        var tasks = browser.Get($"/RS/SYBEVAN/RSManageEstimateTask.aspx?action=add&Estimateid={estimate}");
        tasks.Submit("btnSaveTask", ("txtTaskName", "Mount pump"), ("txtStartDate", "12/15/2026"), ("txtStartTime", "7:00"), ("txtLaborCost", "200"),
            ("ddlTaskStatus", Option(tasks, "ddlTaskStatus", "Open")));
        // Picking and submitting are chained, so the part is saved onto the estimate in one step.
        PickPart(browser.Get($"/RS/SYBEVAN/RSShoppingPart.aspx?isestimate=1&action=add&estimateid={estimate}"), "Heat pump", "1").Submit("btnSubmit");

        // Report reads the text of the viewer table whose caption names a data set: the estimate
        // header, its items (tasks and parts together) and the company.
        var report = browser.Get($"/RS/SYBEVAN/RSEstimateReport.aspx?estimateid={estimate}");
        Assert.Contains("Pump install", Report(report, "vwEstimate"));
        Assert.Contains("Mount pump", Report(report, "vwEstimateItem"));
        Assert.Contains("Heat pump", Report(report, "vwEstimateItem"));
        Assert.Contains("Sybevan Services", Report(report, "tblCompany"));

        // Rolling is pressed straight from the detail page; unlike Remove, it needs no edit mode.
        var rolled = browser.Get($"/RS/SYBEVAN/RSEstimateDetail.aspx?estimateid={estimate}").Submit("btnRollEstimateIntoWorkOrder");
        Assert.Equal("Estimate Converted Into WorkOrder Successfully!", rolled.Text("lblActionMessage"));
        // The new work order points back to its estimate through EstimateId, and Single proves
        // exactly one was made.
        int workOrder = (int)portal.Query("select WorkOrderId from rs_tblWorkOrder where EstimateId = @estimate", ("@estimate", estimate)).Single()["WorkOrderId"];
        Assert.Equal("Mount pump", portal.Query("select TaskName from rs_tblWorkOrderTask where WorkOrderId = @workOrder", ("@workOrder", workOrder)).Single()["TaskName"]);
        // The part's unit price of 900 is carried from the estimate into the work order's parts.
        Assert.Equal(900m, portal.Query("select UnitPrice from rs_tblWorkOrderPart where WorkOrderId = @workOrder and ProductId = @part", ("@workOrder", workOrder), ("@part", part)).Single()["UnitPrice"]);
        // Rolling also books one appointment named after the estimate at the estimate's location.
        Assert.Single(portal.Query("select AppointmentID from rs_tblAppointment where Subject = 'Pump install' and LocationID = @location", ("@location", location)));
        // The estimate is flagged as rolled; rolling back below must clear the flag again.
        Assert.Equal(true, portal.Query("select IsRolledIntoWorkOrder from rs_tblEstimate where EstimateId = @estimate", ("@estimate", estimate)).Single()["IsRolledIntoWorkOrder"]);

        // Rollback is pressed on the work order detail page, addressed by both location and work
        // order id.
        var rolledBack = browser.Get($"/RS/SYBEVAN/RSWorkOrderDetail.aspx?locationid={location}&workorderid={workOrder}").Submit("btnRollbackWorkOrderIntoEstimate");
        Assert.Equal("WorkOrder Successfully Rollback Into Estimate!", rolledBack.Text("lblActionMessage"));
        // Rolling back deletes the work order row, and the estimate survives with its flag reset.
        Assert.Empty(portal.Query("select WorkOrderId from rs_tblWorkOrder where WorkOrderId = @workOrder", ("@workOrder", workOrder)));
        Assert.Equal(false, portal.Query("select IsRolledIntoWorkOrder from rs_tblEstimate where EstimateId = @estimate", ("@estimate", estimate)).Single()["IsRolledIntoWorkOrder"]);
    }

    [Fact]
    public void TheEstimateListFiltersByStatusAndOpensAnEstimate()
    {
        var browser = portal.SignIn("admin", "admin");
        int estimate = AddEstimate(browser, AddLocation(browser, "List Site"), "Listed estimate");
        var list = browser.Get("/RS/SYBEVAN/RSViewEstimates.aspx");
        Assert.Contains("Listed estimate", list.Text("gvEstimateList"));
        // Setting __EVENTTARGET to the dropdown's name posts the page as if the status selection
        // had changed. The Draft filter must hide the estimate, because AddEstimate always saves
        // estimates as Accepted.
        Assert.DoesNotContain("Listed estimate", list.Submit("__dummy", ("__EVENTTARGET", Name(list, "ddlEstimateStatus")),
            ("ddlEstimateStatus", Option(list, "ddlEstimateStatus", "Draft"))).Text("gvEstimateList") ?? "");
        // The Accepted filter must show the same estimate again.
        list = list.Submit("__dummy", ("__EVENTTARGET", Name(list, "ddlEstimateStatus")), ("ddlEstimateStatus", Option(list, "ddlEstimateStatus", "Accepted")));
        Assert.Contains("Listed estimate", list.Text("gvEstimateList"));
        // The regex collects the number shown in each lnkSelect link, in page order, and IndexOf
        // turns this estimate's id into its row position for Target. For example, links showing 5,
        // 9 and 12 give position 1 for estimate 9.
        var detail = PostBack(list, Target(list, "lnkSelect", Regex.Matches(list.Html, "id=\"[\\w]*lnkSelect_\\d+\"[^>]*>(\\d+)<").Select(m => m.Groups[1].Value).ToList().IndexOf(estimate.ToString())));
        // Opening an estimate from the list redirects to its detail page with the location id in
        // the query string.
        Assert.Contains($"RSEstimateDetail.aspx?locationid=", detail.Redirects[0]);
        Assert.Equal("Listed estimate", Value(detail, "txtWorkOrderName"));
    }

    [Fact]
    public void AUserWithoutWriteOrDeleteRightsIsRefusedOnEstimatesWorkOrdersAndParts()
    {
        // Every record the refusals act on is created first, while the account still has full
        // rights.
        var admin = portal.SignIn("admin", "admin");
        int location = AddLocation(admin, "Guarded Estimate Site");
        int estimate = AddEstimate(admin, location, "Guarded estimate");
        int workOrder = AddWorkOrder(admin, location, "Guarded work order");
        int fromEstimate = AddEstimate(admin, location, "Guarded rollback");
        // A second estimate is rolled into a work order so that a refused rollback can be tried
        // later.
        admin.Get($"/RS/SYBEVAN/RSEstimateDetail.aspx?estimateid={fromEstimate}").Submit("btnRollEstimateIntoWorkOrder");
        int rolled = (int)portal.Query("select WorkOrderId from rs_tblWorkOrder where EstimateId = @estimate", ("@estimate", fromEstimate)).Single()["WorkOrderId"];
        AddProduct(admin, "part", "Guard rail", AddProduct(admin, "part", "Rails", 0, "0"), "5");
        var modal = admin.Get($"/RS/SYBEVAN/RSWorkOrderTasks.aspx?workorderid={workOrder}").Submit("btnAddTask");
        modal.Submit("btnSaveTask", ("txtTaskName", "Guarded task"), ("txtStartDate", "12/18/2026"), ("txtStartTime", "9:00"),
            ("ddlTaskStatus", Option(modal, "ddlTaskStatus", "Open")));
        try
        {
            // Write rights are removed from employee 1, and a fresh sign-in follows so the
            // checking browser's session starts after the change.
            portal.Query("update rs_tblEmployee set CanWrite = 0 where EmployeeID = 1");
            var browser = portal.SignIn("admin", "admin");
            // Each action below is a write and must end on the Denied message instead of opening
            // or saving.
            Assert.Equal(Denied, browser.Get($"/RS/SYBEVAN/RSEstimateDetail.aspx?estimateid={estimate}").Submit("btnEditEstimate").Text("lblActionMessage"));
            var estimateTasks = browser.Get($"/RS/SYBEVAN/RSEstimateTasks.aspx?estimateid={estimate}");
            Assert.Equal(Denied, estimateTasks.Submit(Name(estimateTasks, "ucEstimateTaskListControl$btnAddTask")).Text("lblActionMessage"));
            Assert.Equal(Denied, browser.Get($"/RS/SYBEVAN/RSEstimateParts.aspx?estimateid={estimate}").Submit("btnAddParts").Text("lblActionMessage"));
            Assert.Equal(Denied, browser.Get($"/RS/SYBEVAN/RSWorkOrderDetail.aspx?workorderid={workOrder}").Submit("btnEditWorkOrder").Text("lblActionMessage"));
            Assert.Equal(Denied, browser.Get($"/RS/SYBEVAN/RSManageWorkOrder.aspx?action=add&locationid={location}").Submit("btnSaveWorkOrder", ("txtWorkOrderName", "Unsaved")).Text("lblActionMessage"));
            Assert.Equal(Denied, browser.Get($"/RS/SYBEVAN/RSManageIssue.aspx?action=add&workorderid={workOrder}").Submit("btnSaveIssue", ("txtIssueName", "Unsaved")).Text("lblActionMessage"));
            Assert.Equal(Denied, browser.Get($"/RS/SYBEVAN/RSWorkOrderDetail.aspx?locationid={location}&workorderid={rolled}").Submit("btnRollbackWorkOrderIntoEstimate").Text("lblActionMessage"));
            // Both work orders still exist and nothing named Unsaved was added: the refused
            // rollback kept the rolled one, and the refused save added none. Ordering by id puts
            // the directly created work order first.
            Assert.Equal(new[] { workOrder, rolled }, portal.Query("select WorkOrderId from rs_tblWorkOrder where LocationId = @location order by WorkOrderId", ("@location", location)).Select(r => (int)r["WorkOrderId"]));
            // The refused issue save left no issue behind.
            Assert.Empty(portal.Query("select IssueId from rs_tblIssue where WorkOrderId = @workOrder", ("@workOrder", workOrder)));
            var shop = browser.Get($"/RS/SYBEVAN/RSShoppingPart.aspx?isestimate=1&action=add&estimateid={estimate}");
            // Even putting a part into the basket counts as a write and is refused.
            Assert.Equal(Denied, PickPart(shop, "Guard rail", "1").Text("lblActionMessage"));

            // Write is given back and delete is taken away, so only the delete path is refused
            // next.
            portal.Query("update rs_tblEmployee set CanWrite = 1, CanDelete = 0 where EmployeeID = 1");
            browser = portal.SignIn("admin", "admin");
            var workOrderTasks = browser.Get($"/RS/SYBEVAN/RSWorkOrderTasks.aspx?workorderid={workOrder}");
            // Deleting a task is refused for lack of the delete right alone.
            Assert.Equal(Denied, PostBack(workOrderTasks, Target(workOrderTasks, "lnkDelete")).Text("lblActionMessage"));
            // The task created during setup is still there.
            Assert.Single(portal.Query("select TaskId from rs_tblWorkOrderTask where WorkOrderId = @workOrder", ("@workOrder", workOrder)));
        }
        finally
        {
            // Both rights are restored even when an assertion fails, because every other test
            // shares this account and database.
            portal.Query("update rs_tblEmployee set CanWrite = 1, CanDelete = 1 where EmployeeID = 1");
        }
    }

    [Fact]
    public void AWorkOrderIsCreatedEditedInvoicedAndRemoved()
    {
        var browser = portal.SignIn("admin", "admin");
        int location = AddLocation(browser, "Work Site");
        int workOrder = AddWorkOrder(browser, location, "Furnace service");
        // Saving a work order also books one appointment named after it at its location.
        Assert.Single(portal.Query("select AppointmentID from rs_tblAppointment where Subject = 'Furnace service' and LocationID = @location", ("@location", location)));

        var detail = browser.Get($"/RS/SYBEVAN/RSWorkOrderDetail.aspx?locationid={location}&workorderid={workOrder}");
        Assert.Equal("Furnace service", Value(detail, "txtWorkOrderName"));
        var edit = detail.Submit("btnEditWorkOrder");
        // The status is set to Completed while the name is changed in the same save.
        var saved = edit.Submit("btnSaveWorkOrder", ("txtWorkOrderName", "Furnace overhaul"), ("ddlWorkOrderStatus", Option(edit, "ddlWorkOrderStatus", "Completed")));
        Assert.Equal("WorkOrder Successfully Saved!", saved.Text("lblActionMessage"));
        Assert.Equal("Furnace overhaul", portal.Query("select WorkOrderName from rs_tblWorkOrder where WorkOrderId = @workOrder", ("@workOrder", workOrder)).Single()["WorkOrderName"]);

        // OK dismisses the save confirmation before the invoice is generated from the returned
        // page.
        var invoiced = saved.Submit("btnModalOK").Submit("btnGenerateInvoice");
        Assert.Equal("Invoice Generated Successfully!", invoiced.Text("lblActionMessage"));
        var invoice = portal.Query("select WorkOrderTotalLaborCost_CF, BalanceDue_CF from rs_tblInvoice where WorkOrderId = @workOrder", ("@workOrder", workOrder)).Single();
        // The labor cost is the 120 that AddWorkOrder always enters.
        Assert.Equal(120m, invoice["WorkOrderTotalLaborCost_CF"]);
        // Generating the invoice also flags the work order as invoiced.
        Assert.Equal(true, portal.Query("select IsInvoiced from rs_tblWorkOrder where WorkOrderId = @workOrder", ("@workOrder", workOrder)).Single()["IsInvoiced"]);
        // The invoices tab lists the invoice; its grid text includes the work order id.
        Assert.Contains(workOrder.ToString(), browser.Get($"/RS/SYBEVAN/RSWorkOrderInvoices.aspx?workorderid={workOrder}").Text("gvInvoiceList"));

        var removed = browser.Get($"/RS/SYBEVAN/RSWorkOrderDetail.aspx?locationid={location}&workorderid={workOrder}").Submit("btnEditWorkOrder").Submit("btnRemoveWorkOrder");
        // Removing the work order reports that its tasks went with it.
        Assert.Equal("WorkOrder and Associated Tasks Deleted Successfully!", removed.Text("lblActionMessage"));
        Assert.Empty(portal.Query("select WorkOrderId from rs_tblWorkOrder where WorkOrderId = @workOrder", ("@workOrder", workOrder)));
    }

    [Fact]
    public void AWorkOrdersTabsAddTasksIssuesAndPartsThatTheCompanyListsShow()
    {
        var browser = portal.SignIn("admin", "admin");
        int category = AddProduct(browser, "part", "Filters", 0, "0");
        AddProduct(browser, "part", "Air filter", category, "15");
        int workOrder = AddWorkOrder(browser, AddLocation(browser, "Tab Site"), "Tab work order");

        var tasks = browser.Get($"/RS/SYBEVAN/RSWorkOrderTasks.aspx?workorderid={workOrder}");
        var modal = tasks.Submit("btnAddTask");
        var saved = modal.Submit("btnSaveTask", ("txtTaskName", "Check burner"), ("txtStartDate", "12/18/2026"), ("txtStartTime", "9:00"),
            ("ddlTaskStatus", Option(modal, "ddlTaskStatus", "Open")));
        Assert.Equal("Task successfully saved!", saved.Text("lblMessage"));
        // Returning from the modal must show the new task in the work order's task grid.
        Assert.Contains("Check burner", saved.Submit("btnReturn").Text("gvWorkOrderTasks"));
        var taskPage = browser.Get($"/RS/SYBEVAN/RSManageWorkOrderTask.aspx?action=add&workorderid={workOrder}");
        Assert.Equal("Task successfully saved!", taskPage.Submit("btnSaveTask", ("txtTaskName", "Clean ducts"), ("txtStartDate", "12/18/2026"),
            ("txtStartTime", "10:00"), ("ddlTaskStatus", Option(taskPage, "ddlTaskStatus", "Open"))).Text("lblActionMessage"));
        // One task from the modal and one from the separate page make two.
        Assert.Equal(2, portal.Query("select TaskId from rs_tblWorkOrderTask where WorkOrderId = @workOrder", ("@workOrder", workOrder)).Count);

        var issues = browser.Get($"/RS/SYBEVAN/RSWorkOrderIssues.aspx?workorderid={workOrder}");
        // The issue list's Add button sits inside its user control, so the prefixed form name is
        // looked up.
        modal = issues.Submit(Name(issues, "ucWorkOrderIssueListControl$btnAddIssues"));
        saved = modal.Submit("btnSaveIssue", ("txtIssueName", "Cracked flue"), ("txtIssueDate", "12/18/2026"), ("txtIssueTime", "09:30"),
            ("ddlIssueStatus", Option(modal, "ddlIssueStatus", "Open")));
        Assert.Equal("Issue Successfully Saved!", saved.Text("lblMessage"));
        issues = saved.Submit("btnReturn");
        Assert.Contains("Cracked flue", issues.Text("gvWorkOrderIssueList"));
        // An issue or task opened and closed leaves nothing in the form that Add opens.
        var closed = PostBack(issues, Target(issues, "lnkEdit")).Submit(Name(issues, "ucModalWorkOrderIssueControl$btnReturn"));
        var fresh = closed.Submit(Name(closed, "ucWorkOrderIssueListControl$btnAddIssues"));
        Assert.Equal(("", ""), (Value(fresh, "txtIssueId") ?? "", Value(fresh, "txtIssueName") ?? ""));
        // Tasks are checked the same way, from a freshly loaded task list.
        tasks = browser.Get($"/RS/SYBEVAN/RSWorkOrderTasks.aspx?workorderid={workOrder}");
        closed = PostBack(tasks, Target(tasks, "lnkEdit")).Submit(Name(tasks, "ucModalWorkOrderTaskControl$btnReturn"));
        fresh = closed.Submit("btnAddTask");
        Assert.Equal(("", ""), (Value(fresh, "txtTaskId") ?? "", Value(fresh, "txtTaskName") ?? ""));

        // The page-level Add Issues button redirects to the separate issue page for this work
        // order.
        var issuePage = issues.Submit("btnAddIssues");
        Assert.Equal($"/RS/SYBEVAN/RSManageIssue.aspx?action=add&workorderid={workOrder}", issuePage.Redirects[0]);
        Assert.Equal("Issue Successfully Saved!", issuePage.Submit("btnSaveIssue", ("txtIssueName", "Loose panel"), ("txtIssueDate", "12/19/2026"),
            ("txtIssueTime", "08:15"), ("ddlIssueStatus", Option(issuePage, "ddlIssueStatus", "Open"))).Text("lblActionMessage"));
        // Issue date and time are combined into IssueDT: the 09:30 modal issue comes first, and
        // the 08:15 page issue from the following day comes second.
        Assert.Equal(new[] { new DateTime(2026, 12, 18, 9, 30, 0), new DateTime(2026, 12, 19, 8, 15, 0) },
            portal.Query("select IssueDT from rs_tblIssue where WorkOrderId = @workOrder order by IssueId", ("@workOrder", workOrder)).Select(r => (DateTime)r["IssueDT"]));

        var shop = browser.Get($"/RS/SYBEVAN/RSWorkOrderParts.aspx?workorderid={workOrder}").Submit("btnAddParts");
        // For a work order the shopping page is opened without isestimate, so parts go to the work
        // order.
        Assert.Equal($"/RS/SYBEVAN/RSShoppingPart.aspx?action=add&workorderid={workOrder}", shop.Redirects[0]);
        var parts = PickPart(shop, "Air filter", "2").Submit("btnSubmit").Submit("btnModalOK");
        Assert.Contains("Air filter", parts.Text("gvWorkOrderPartList"));
        // The stored unit price is the inventory price of 15.
        Assert.Equal(15m, portal.Query("select UnitPrice from rs_tblWorkOrderPart where WorkOrderId = @workOrder", ("@workOrder", workOrder)).Single()["UnitPrice"]);

        // The company-wide task, issue and work order lists must show what was added under this
        // work order.
        Assert.Contains("Check burner", browser.Get("/RS/SYBEVAN/ViewTasks.RS.aspx").Text("gvWorkOrderTasks"));
        var issueList = browser.Get("/RS/SYBEVAN/RSViewIssues.aspx");
        Assert.Contains("Cracked flue", issueList.Text("gvWorkOrderIssueList"));
        // The Closed filter hides the issue that was saved as Open.
        Assert.DoesNotContain("Cracked flue", issueList.Submit("__dummy", ("__EVENTTARGET", Name(issueList, "ddlIssueStatus")),
            ("ddlIssueStatus", Option(issueList, "ddlIssueStatus", "Closed"))).Text("gvWorkOrderIssueList") ?? "");
        var workOrders = browser.Get("/RS/SYBEVAN/RSViewWorkOrders.aspx");
        Assert.Contains("Tab work order", workOrders.Text("gvWorkOrderListGrid"));
        // The Completed filter hides the work order that AddWorkOrder saved as Open.
        Assert.DoesNotContain("Tab work order", workOrders.Submit("__dummy", ("__EVENTTARGET", Name(workOrders, "ddlWorkOrderStatus")),
            ("ddlWorkOrderStatus", Option(workOrders, "ddlWorkOrderStatus", "Completed"))).Text("gvWorkOrderListGrid") ?? "");
    }

    [Fact]
    public void EquipmentIsCheckedOutToAWorkOrderAndReturned()
    {
        var browser = portal.SignIn("admin", "admin");
        // Equipment uses the equip category: the drill sits under its own category at price 40.
        int drill = AddProduct(browser, "equip", "Core drill", AddProduct(browser, "equip", "Drills", 0, "0"), "40");
        int workOrder = AddWorkOrder(browser, AddLocation(browser, "Equip Site"), "Drilling");

        var checkout = browser.Get($"/RS/SYBEVAN/RSWorkOrderEquips.aspx?workorderid={workOrder}").Submit("btnCheckoutEquip");
        Assert.Equal($"/RS/SYBEVAN/RSCheckoutEquip.aspx?action=add&workorderid={workOrder}", checkout.Redirects[0]);
        // A non-numeric quantity such as x leaves the drill out of the checkout basket.
        Assert.DoesNotContain("Core drill", PickRow(checkout, "gvInventoryList", "Core drill", "btnCheckoutEquip", "txtQuantity", "x").Text("gvEquipmentList") ?? "");
        // Checkout is retried from the same page with a quantity of 2.
        var basket = PickRow(checkout, "gvInventoryList", "Core drill", "btnCheckoutEquip", "txtQuantity", "2");
        Assert.Contains("Core drill", basket.Text("gvEquipmentList"));
        var added = basket.Submit("btnSubmit");
        Assert.Equal("Equipment Added Successfully!", added.Text("lblActionMessage"));
        // The checked-out quantity of 2 is stored against the work order and the drill.
        Assert.Equal(2, portal.Query("select Quantity from rs_tblWorkOrderEquip where WorkOrderId = @workOrder and ProductId = @drill", ("@workOrder", workOrder), ("@drill", drill)).Single()["Quantity"]);

        var equips = browser.Get($"/RS/SYBEVAN/RSWorkOrderEquips.aspx?workorderid={workOrder}");
        // Returning 1 of the 2 records a return quantity of 1 and keeps the drill listed on the
        // work order.
        var returned = PickRow(equips, "gvWorkOrderEquipList", "Core drill", "btnReturnEquip", "txtReturnQty", "1");
        Assert.Equal(1, portal.Query("select ReturnQty from rs_tblWorkOrderEquip where WorkOrderId = @workOrder", ("@workOrder", workOrder)).Single()["ReturnQty"]);
        Assert.Contains("Core drill", returned.Text("gvWorkOrderEquipList"));

        var inventory = browser.Get("/RS/SYBEVAN/RSViewInventoryEquip.aspx");
        // Matching the name between tags checks for a cell that holds exactly that text.
        Assert.Contains(">Core drill<", inventory.Html);
        // False lists equipment not fully returned, which still includes the drill; True, listing
        // returned equipment, must not include it yet.
        Assert.Contains("Core drill", inventory.Submit("btnViewCheckoutReturnEquip", ("ddlCheckoutReturnEquip", "False")).Text("gvCheckoutReturnEquip"));
        Assert.DoesNotContain("Core drill", inventory.Submit("btnViewCheckoutReturnEquip", ("ddlCheckoutReturnEquip", "True")).Text("gvCheckoutReturnEquip") ?? "");

        // The whole quantity back marks the equipment returned.
        PickRow(browser.Get($"/RS/SYBEVAN/RSWorkOrderEquips.aspx?workorderid={workOrder}"), "gvWorkOrderEquipList", "Core drill", "btnReturnEquip", "txtReturnQty", "2");
        // After the rest comes back, the True filter lists the drill, even when posted from the
        // inventory page loaded earlier.
        Assert.Contains("Core drill", inventory.Submit("btnViewCheckoutReturnEquip", ("ddlCheckoutReturnEquip", "True")).Text("gvCheckoutReturnEquip"));
    }

    [Fact]
    public void TheTaskAndPartListsSortByAColumnAfterAnotherListWasShown()
    {
        var browser = portal.SignIn("admin", "admin");
        AddProduct(browser, "part", "A sorted washer", AddProduct(browser, "part", "Washers", 0, "0"), "1");
        int workOrder = AddWorkOrder(browser, AddLocation(browser, "Sort Site"), "Sorted job");
        var taskPage = browser.Get($"/RS/SYBEVAN/RSManageWorkOrderTask.aspx?action=add&workorderid={workOrder}");
        taskPage.Submit("btnSaveTask", ("txtTaskName", "A sorted task"), ("txtStartDate", "12/18/2026"), ("txtStartTime", "10:00"),
            ("ddlTaskStatus", Option(taskPage, "ddlTaskStatus", "Open")));

        // Another list page is opened first and its result ignored; the sorts below must still
        // work after it.
        browser.Get("/RS/SYBEVAN/RSViewCalls.aspx");
        var tasks = browser.Get("/RS/SYBEVAN/ViewTasks.RS.aspx");
        // Grid finds the grid's postback name, and Sort$TaskName is the GridView sort argument for
        // that column.
        Assert.Contains("A sorted task", PostBack(tasks, Grid(tasks, "gvWorkOrderTasks"), "Sort$TaskName").Text("gvWorkOrderTasks"));
        var shop = browser.Get($"/RS/SYBEVAN/RSShoppingPart.aspx?action=add&workorderid={workOrder}");
        // The shopping page's inventory grid must sort by product name in the same situation.
        Assert.Contains("A sorted washer", PostBack(shop, Grid(shop, "gvInventoryList"), "Sort$ProductName").Text("gvInventoryList"));
    }

    [Fact]
    public void ThePartsToPickFromShowTheirSecondPage()
    {
        var browser = portal.SignIn("admin", "admin");
        int category = AddProduct(browser, "part", "Paging bolts", 0, "0");
        try
        {
            // Twenty-one items are written straight into the database under the new category,
            // enough to spill onto a second page.
            for (int i = 1; i <= 21; i++)
                portal.Query("insert into rs_tblInventory (ProductName, ParentId, CompanyId) values (@name, @category, 1)", ("@name", $"Paging bolt {i}"), ("@category", category));
            var shop = browser.Get("/RS/SYBEVAN/RSShoppingPart.aspx");
            // The second page must render its own rows, whose Select arguments restart at row 0.
            Assert.Contains("Select$0", PostBack(shop, Grid(shop, "gvInventoryList"), "Page$2").Html);
        }
        finally
        {
            // Only the items under the category are removed; the category item itself stays.
            portal.Query("delete from rs_tblInventory where ParentId = @category", ("@category", category));
        }
    }

    [Fact]
    public void TheWorkOrderListShowsItsSecondPage()
    {
        var browser = portal.SignIn("admin", "admin");
        try
        {
            // Twenty-one work orders, all sharing one name so the cleanup can find them, are
            // inserted directly to force a second page.
            for (int i = 1; i <= 21; i++)
                portal.Query("insert into rs_tblWorkOrder (WorkOrderName, CompanyId) values ('Paging job', 1)");
            var list = browser.Get("/RS/SYBEVAN/RSViewWorkOrders.aspx");
            // The second page must still render select links for its work orders.
            Assert.Contains("lnkSelect", PostBack(list, Grid(list, "gvWorkOrderListGrid"), "Page$2").Html);
        }
        finally
        {
            // Every work order with that name is removed, even when an assertion fails.
            portal.Query("delete from rs_tblWorkOrder where WorkOrderName = 'Paging job'");
        }
    }

    [Fact]
    public void AWorkOrderTaskListSortsDescendingOnASecondHeaderClick()
    {
        var browser = portal.SignIn("admin", "admin");
        int workOrder = AddWorkOrder(browser, AddLocation(browser, "Order Site"), "Ordered job");
        // The tasks are inserted out of alphabetical order, so a plain insertion-order listing
        // cannot pass.
        foreach (string name in new[] { "Beta step", "Alpha step", "Gamma step" })
            portal.Query("insert into rs_tblWorkOrderTask (WorkOrderId, TaskName, CompanyId) values (@workOrder, @name, 1)", ("@workOrder", workOrder), ("@name", name));

        var tasks = browser.Get($"/RS/SYBEVAN/RSWorkOrderTasks.aspx?workorderid={workOrder}");
        // The first header click sorts ascending.
        var ascending = PostBack(tasks, Grid(tasks, "gvWorkOrderTasks"), "Sort$TaskName");
        // Line endings become spaces because a dot in the pattern does not cross line breaks, and
        // the names sit in different rows.
        Assert.Matches("Alpha step.*Beta step.*Gamma step", ascending.Text("gvWorkOrderTasks").ReplaceLineEndings(" "));
        // A second click on the same header, posted from the already sorted page, reverses the
        // order.
        var descending = PostBack(ascending, Grid(ascending, "gvWorkOrderTasks"), "Sort$TaskName");
        Assert.Matches("Gamma step.*Beta step.*Alpha step", descending.Text("gvWorkOrderTasks").ReplaceLineEndings(" "));
    }

    [Fact]
    public void AWorkOrderTaskListOfMoreThanAPageShowsItsSecondPage()
    {
        var browser = portal.SignIn("admin", "admin");
        int workOrder = AddWorkOrder(browser, AddLocation(browser, "Paging Site"), "Long job");
        // With days 1 to 21 as start dates and the latest first, page 1 shows steps 21 down to 2,
        // and step 1 falls onto page 2.
        for (int i = 1; i <= 21; i++)   // twenty a page, latest start first
            portal.Query("insert into rs_tblWorkOrderTask (WorkOrderId, TaskName, StartDT, CompanyId) values (@workOrder, @name, @start, 1)",
                ("@workOrder", workOrder), ("@name", $"Paged step {i}"), ("@start", new DateTime(2026, 12, i)));

        var tasks = browser.Get($"/RS/SYBEVAN/RSWorkOrderTasks.aspx?workorderid={workOrder}");
        // The trailing < stops steps 10 to 19 from matching step 1.
        Assert.DoesNotContain("Paged step 1<", tasks.Html);
        Assert.Contains("Paged step 1<", PostBack(tasks, Grid(tasks, "gvWorkOrderTasks"), "Page$2").Html);
    }

    [Fact]
    public void PartsInventoryListsCategoriesWithTheirItemsFiltersEditsAndDeletes()
    {
        var browser = portal.SignIn("admin", "admin");
        int gauge = AddProduct(browser, "part", "Pressure gauge", AddProduct(browser, "part", "Gauges", 0, "0"), "30");
        AddProduct(browser, "part", "Garden hose", AddProduct(browser, "part", "Hoses", 0, "0"), "25");

        var list = browser.Get("/RS/SYBEVAN/RSViewInventoryPart.aspx");
        Assert.Contains(">Pressure gauge<", list.Html);
        Assert.Contains(">Garden hose<", list.Html);
        // Choosing the Gauges category in the filter must keep the gauge and drop the hose from
        // another category.
        var gauges = list.Submit("__dummy", ("__EVENTTARGET", Name(list, "ddlInventoryCategory")), ("ddlInventoryCategory", Option(list, "ddlInventoryCategory", "Gauges")));
        Assert.Contains(">Pressure gauge<", gauges.Html);
        Assert.DoesNotContain(">Garden hose<", gauges.Html);

        // The regex finds the edit link whose text is the gauge's id and captures its __doPostBack
        // target, where &#39; is the HTML-encoded quote. The id may or may not carry a row suffix.
        string edit = Regex.Match(gauges.Html, $"id=\"[\\w]*lnkEdit(?:_\\d+)?\" href=\"javascript:__doPostBack\\(&#39;([^&]+)&#39;[^>]*>{gauge}<").Groups[1].Value;
        // Posting that target opens the item in a read-only modal showing its name.
        var modal = PostBack(gauges, edit);
        Assert.Equal("Pressure gauge", Value(modal, "txtProductName"));
        // The modal must be switched to edit mode before Save, and only the price is changed to
        // 32.
        var saved = modal.Submit("btnEditProduct").Submit("btnSaveProduct", ("txtUnitPrice", "32"));
        Assert.Equal("Item Successfully Saved!", saved.Text("lblMessage"));
        Assert.Equal(32m, portal.Query("select UnitPrice from rs_tblInventory where ProductId = @gauge", ("@gauge", gauge)).Single()["UnitPrice"]);
        // A price with cents comes back into the form as it is stored.
        modal.Submit("btnEditProduct").Submit("btnSaveProduct", ("txtUnitPrice", "123456.78"));
        // The modal is reopened from the filtered page and must show the price exactly as saved.
        Assert.Equal("123456.78", Value(PostBack(gauges, edit), "txtUnitPrice"));

        var managed = browser.Get($"/RS/SYBEVAN/RSManageProduct.aspx?action=inventory&productid={gauge}");
        // The standalone manage page must show the same stored price.
        Assert.Equal("123456.78", Value(managed, "txtUnitPrice"));
        // Delete is pressed on the manage page without entering edit mode.
        var deleted = managed.Submit("btnDeleteProduct");
        Assert.Equal("Item deleted successfully!", deleted.Text("lblActionMessage"));
        Assert.Empty(portal.Query("select ProductId from rs_tblInventory where ProductId = @gauge", ("@gauge", gauge)));
    }

    [Fact]
    public void TheInventoryTreeOpensItsTopLevelAndPartsArePickedFromItIntoAWorkOrder()
    {
        var browser = portal.SignIn("admin", "admin");
        int ladder = AddProduct(browser, "part", "Step ladder", AddProduct(browser, "part", "Ladders", 0, "0"), "60");
        int workOrder = AddWorkOrder(browser, AddLocation(browser, "Tree Site"), "Ladder job");

        var tree = browser.Get("/RS/SYBEVAN/Telerik/View/RSViewInventory.aspx");
        // The tree shows the part, and its link opens the manage page with the item's id, where
        // &amp; is the HTML-encoded ampersand.
        Assert.Contains("Step ladder", tree.Text("RadTreeList1"));
        Assert.Contains($"RSManageProduct.aspx?action=inventory&amp;productid={ladder}", tree.Html);

        var add = browser.Get($"/RS/SYBEVAN/Telerik/Product/Add/RSAddProduct.aspx?workorderid={workOrder}");
        // The add page links to the manage page through a relative path.
        Assert.Contains($"href=\"../../../RSManageProduct.aspx?productid={ladder}\"", add.Html);
        // The sel control in a row toggles its selection: the first press selects the row, and the
        // second clears it.
        var selected = add.Submit(TreeButton(add, "Step ladder", "sel"));
        var deselected = selected.Submit(TreeButton(selected, "Step ladder", "sel"));
        // A cleared row no longer offers its Add button.
        Assert.DoesNotContain("btnAddItem", TreeRow(deselected, "Step ladder"));
        selected = deselected.Submit(TreeButton(deselected, "Step ladder", "sel"));
        // Add Item is pressed with the row's quantity box set to 2; the box's name is also found
        // in the same tree row.
        var picked = selected.Submit(TreeButton(selected, "Step ladder", "btnAddItem"), (TreeButton(selected, "Step ladder", "txtItemQuantity"), "2"));
        Assert.Contains("Step ladder", picked.Text("gvSelectedPartList"));
        var saved = picked.Submit("btnSaveSelectedParts");
        Assert.Equal("Parts Added Successfully!", saved.Text("lblActionMessage"));
        var row = portal.Query("select Quantity, UnitPrice from rs_tblWorkOrderPart where WorkOrderId = @workOrder and ProductId = @ladder", ("@workOrder", workOrder), ("@ladder", ladder)).Single();
        // The part is stored with quantity 2 at the inventory price of 60.
        Assert.Equal((2, 60m), ((int)row["Quantity"], (decimal)row["UnitPrice"]));
    }

    [Fact]
    public void APartPickedFromTheTreeWithoutAQuantityIsSkippedWhenThePartsAreSaved()
    {
        var browser = portal.SignIn("admin", "admin");
        AddProduct(browser, "part", "Spare fuse", AddProduct(browser, "part", "Fuses", 0, "0"), "3");
        int workOrder = AddWorkOrder(browser, AddLocation(browser, "Fuse Site"), "Fuse job");
        var add = browser.Get($"/RS/SYBEVAN/Telerik/Product/Add/RSAddProduct.aspx?workorderid={workOrder}");
        var selected = add.Submit(TreeButton(add, "Spare fuse", "sel"));
        // Add Item is pressed without filling the quantity box.
        var picked = selected.Submit(TreeButton(selected, "Spare fuse", "btnAddItem"));
        // Saving still reports success even though the picked part had no quantity.
        Assert.Equal("Parts Added Successfully!", picked.Submit("btnSaveSelectedParts").Text("lblActionMessage"));
        // No part row is written for the part that had no quantity.
        Assert.Empty(portal.Query("select ProductId from rs_tblWorkOrderPart where WorkOrderId = @workOrder", ("@workOrder", workOrder)));
    }

    /// <summary>Adds a location through RSLocationDetail and returns its id.</summary>
    private static int AddLocation(Browser browser, string name)
    {
        // The location is saved through the add form with a fixed address.
        var page = browser.Get("/RS/SYBEVAN/RSLocationDetail.aspx?action=add").Submit("btnSaveLocation", ("txtLocationName", name),
            ("txtStreet", "2 Part St"), ("txtCity", "Joliet"), ("txtState", "IL"), ("txtZip", "60431"));
        // The new id is read back from the form, and int.Parse fails the test here when the save
        // produced no id.
        return int.Parse(Value(page, "txtLocationId"));
    }

    /// <summary>Creates an accepted estimate at the location through RSManageEstimate and returns its id.</summary>
    private int AddEstimate(Browser browser, int location, string name)
    {
        // The estimate form is opened for the given location so the estimate is tied to it.
        var page = browser.Get($"/RS/SYBEVAN/RSManageEstimate.aspx?action=add&locationid={location}");
        // Fixed times, a labor cost of 150 and the Accepted status are entered; the filter and
        // rollback tests rely on that status.
        var saved = page.Submit("btnSaveEstimate", ("txtWorkOrderName", name), ("txtStartDate", "12/14/2026"), ("txtStartTime", "08:00"),
            ("txtEndDate", "12/14/2026"), ("txtEndTime", "12:00"), ("txtLaborCost", "150"),
            ("ddlEstimateStatus", Option(page, "ddlEstimateStatus", "Accepted")), ("ddlWorkOrderType", Option(page, "ddlWorkOrderType", "Repair")),
            ("ddlScheduleType", Option(page, "ddlScheduleType", "Service Visit")));
        // A failed save stops the calling test here instead of later.
        Assert.Equal("Estimate Successfully Saved!", saved.Text("lblActionMessage"));
        // Each test adds estimates to its own new location, so the highest estimate id there is
        // the one just saved.
        return (int)portal.Query("select max(EstimateId) as Id from rs_tblEstimate where LocationId = @location", ("@location", location)).Single()["Id"];
    }

    /// <summary>Adds an inventory item through RSManageProduct (cat part or equip) and returns its id.</summary>
    private int AddProduct(Browser browser, string cat, string name, int parent, string price)
    {
        // Categories pass parent 0; items pass their category's id. Stock is always 10, and the
        // model number is built from the name's length, so Ball valve gives M-10.
        var saved = browser.Get($"/RS/SYBEVAN/RSManageProduct.aspx?action=add&cat={cat}").Submit("btnSaveProduct", ("txtProductName", name),
            ("txtParentId", parent.ToString()), ("txtUnitPrice", price), ("txtUnitsInStock", "10"), ("txtModelNo", "M-" + name.Length));
        Assert.Equal("Item Successfully Saved!", saved.Text("lblActionMessage"));
        // The newest item with the given name is taken, so names repeated from earlier runs still
        // return this one.
        return (int)portal.Query("select max(ProductId) as Id from rs_tblInventory where ProductName = @name", ("@name", name)).Single()["Id"];
    }

    /// <summary>Creates an open work order at the location through RSManageWorkOrder and returns its id.</summary>
    private int AddWorkOrder(Browser browser, int location, string name)
    {
        // The work order form is opened for the given location so the work order is tied to it.
        var page = browser.Get($"/RS/SYBEVAN/RSManageWorkOrder.aspx?action=add&locationid={location}");
        // The labor cost of 120 and the Open status entered here are what the invoice and filter
        // tests check against.
        var saved = page.Submit("btnSaveWorkOrder", ("txtWorkOrderName", name), ("txtStartDate", "12/17/2026"), ("txtStartTime", "08:00"),
            ("txtEndDate", "12/17/2026"), ("txtEndTime", "11:00"), ("txtLaborCost", "120"),
            ("ddlWorkOrderStatus", Option(page, "ddlWorkOrderStatus", "Open")), ("ddlWorkOrderType", Option(page, "ddlWorkOrderType", "Repair")),
            ("ddlScheduleType", Option(page, "ddlScheduleType", "Service Visit")));
        Assert.Equal("WorkOrder Successfully Saved!", saved.Text("lblActionMessage"));
        // The highest work order id at the test's own location is the one just saved.
        return (int)portal.Query("select max(WorkOrderId) as Id from rs_tblWorkOrder where LocationId = @location", ("@location", location)).Single()["Id"];
    }

    /// <summary>The row of the tree list that shows the text given.</summary>
    private static string TreeRow(Page page, string text) =>
        Regex.Matches(page.Html, "<tr.*?</tr>", RegexOptions.Singleline).Select(m => m.Value).First(r => r.Contains(">" + text + "<") && r.Contains("RadTreeList1"));

    /// <summary>The form name of a control (by its ID's end) in the tree list row that shows the text given.</summary>
    private static string TreeButton(Page page, string text, string id) =>
        Regex.Match(TreeRow(page, text), $"name=\"([^\"]*\\${id})\"").Groups[1].Value;

    /// <summary>The postback name of the grid whose ID ends with the given ID.</summary>
    private static string Grid(Page page, string id) =>
        Regex.Match(page.Html, $"__doPostBack\\(&#39;([^&]*{id})&#39;").Groups[1].Value;

    /// <summary>The text of the report viewer's table for the data set named.</summary>
    private static string Report(Page page, string dataSet) =>
        Regex.Match(page.Html, $"<caption>{dataSet}</caption>(.*?)</table>", RegexOptions.Singleline).Groups[1].Value;

    /// <summary>Selects the inventory row of the named item on RSShoppingPart and adds it with the quantity given.</summary>
    private static Page PickPart(Page shop, string name, string quantity) =>
        PickRow(shop, "gvInventoryList", name, "btnAddPart", "txtQuantity", quantity);

    /// <summary>Selects the row of a grid that shows the text given, fills the row's box and presses the row's button.</summary>
    private static Page PickRow(Page page, string grid, string text, string button, string box, string value)
    {
        // The grid is located by a table whose id ends with the grid's name, matched up to its
        // first closing table tag.
        var table = Regex.Match(page.Html, $"<table[^>]*id=\"[^\"]*{grid}\".*?</table>", RegexOptions.Singleline);
        // Subtracting 1 skips the header row. For example, text found in the third tr gives index
        // 2, which is data row 1.
        int row = Regex.Matches(table.Value, "<tr.*?</tr>", RegexOptions.Singleline).Select(m => m.Value).ToList().FindIndex(r => r.Contains(">" + text + "<")) - 1;
        // The first id in the matched text is the table's own; replacing underscores with $ turns
        // it into the name form that __doPostBack expects.
        string name = Regex.Match(table.Value, "id=\"([^\"]*)\"").Groups[1].Value.Replace('_', '$');
        // The Select argument selects the row, and the returned page holds that row's controls.
        var selected = PostBack(page, name, $"Select${row}");
        // Row numbers are turned into the grid's per-row naming, which starts data rows at ctl02.
        // For example, row 0 gives ctl02$ and row 9 gives ctl11$.
        string prefix = $"ctl{row + 2:00}$";
        // The row's button and box are resolved to full form names, then the box's value is posted
        // together with the button press.
        return selected.Submit(Name(selected, prefix + button), (Name(selected, prefix + box), value));
    }
}
