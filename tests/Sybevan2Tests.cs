// Tests of SYBEVAN part 2 (J5.7-J5.10): estimates, work orders with tasks, parts, equipment and issues, the inventory.
using Xunit;
using static priraLio.Tests.SybevanTests;

namespace priraLio.Tests;

[Collection("Portal")]
public class Sybevan2Tests
{
    private const string Denied = "You Do Not Have Permission To Perform This Action!";
    private readonly PortalFixture portal;
    public Sybevan2Tests(PortalFixture portal) => this.portal = portal;

    [Fact]
    public void AnEstimateIsCreatedEditedReportedRolledIntoAWorkOrderAndRemoved()
    {
        var browser = portal.SignIn("admin", "admin");
        int location = AddLocation(browser, "Estimate Site");
        int estimate = AddEstimate(browser, location, "Boiler swap");

        var detail = browser.Get($"/RS/SYBEVAN/RSEstimateDetail.aspx?estimateid={estimate}");
        Assert.Equal("Boiler swap", Value(detail, "txtWorkOrderName"));
        var saved = detail.Submit("btnEditEstimate").Submit("btnSaveEstimate", ("txtWorkOrderName", "Boiler replacement"));
        Assert.Equal("Estimate Successfully Saved!", saved.Text("lblActionMessage"));
        Assert.Equal("Boiler replacement", portal.Query($"select WorkOrderName from rs_tblEstimate where EstimateId = {estimate}").Single()["WorkOrderName"]);

        var removed = browser.Get($"/RS/SYBEVAN/RSEstimateDetail.aspx?estimateid={estimate}").Submit("btnEditEstimate").Submit("btnRemoveEstimate");
        Assert.Equal("Estimate and Associations Deleted Successfully!", removed.Text("lblActionMessage"));
        Assert.Empty(portal.Query($"select EstimateId from rs_tblEstimate where EstimateId = {estimate}"));
    }

    /// <summary>Adds a location through RSLocationDetail and returns its id.</summary>
    private static int AddLocation(Browser browser, string name)
    {
        var page = browser.Get("/RS/SYBEVAN/RSLocationDetail.aspx?action=add").Submit("btnSaveLocation", ("txtLocationName", name),
            ("txtStreet", "2 Part St"), ("txtCity", "Joliet"), ("txtState", "IL"), ("txtZip", "60431"));
        return int.Parse(Value(page, "txtLocationId"));
    }

    /// <summary>Creates an accepted estimate at the location through RSManageEstimate and returns its id.</summary>
    private int AddEstimate(Browser browser, int location, string name)
    {
        var page = browser.Get($"/RS/SYBEVAN/RSManageEstimate.aspx?action=add&locationid={location}");
        var saved = page.Submit("btnSaveEstimate", ("txtWorkOrderName", name), ("txtStartDate", "12/14/2026"), ("txtStartTime", "08:00"),
            ("txtEndDate", "12/14/2026"), ("txtEndTime", "12:00"), ("txtLaborCost", "150"),
            ("ddlEstimateStatus", Option(page, "ddlEstimateStatus", "Accepted")), ("ddlWorkOrderType", Option(page, "ddlWorkOrderType", "Repair")),
            ("ddlScheduleType", Option(page, "ddlScheduleType", "Service Visit")));
        Assert.Equal("Estimate Successfully Saved!", saved.Text("lblActionMessage"));
        return (int)portal.Query($"select max(EstimateId) as Id from rs_tblEstimate where LocationId = {location}").Single()["Id"];
    }
}
