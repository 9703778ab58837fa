<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSSBMHome" Title="Home" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/StatusCounterControl.ascx" TagName="StatusCounterControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <table>
        <tr>
            <td><asp:ImageButton ID="btnServiceCall" runat="server" AlternateText="Service Calls" OnClick="btnServiceCalls_Click" /><br /><asp:Label ID="Label9" runat="server" Text="Service Calls" /></td>
            <td><asp:ImageButton ID="btnLocation" runat="server" AlternateText="Locations" OnClick="btnLocations_Click" /><br /><asp:Label ID="Label10" runat="server" Text="Locations" /></td>
            <td><asp:ImageButton ID="btnContact" runat="server" AlternateText="Contacts" OnClick="btnContacts_Click" /><br /><asp:Label ID="Label11" runat="server" Text="Contacts" /></td>
            <td><asp:ImageButton ID="btnEstimate" runat="server" AlternateText="Estimates" OnClick="btnEstimates_Click" /><br /><asp:Label ID="lblEstimate" runat="server" Text="Estimates" /></td>
        </tr>
        <tr>
            <td><asp:ImageButton ID="btnWorkOrder" runat="server" AlternateText="Work Orders" OnClick="btnWorkOrders_Click" /><br /><asp:Label ID="Label1" runat="server" Text="Work Orders" /></td>
            <td><asp:ImageButton ID="btnIssue" runat="server" AlternateText="Issues" OnClick="btnIssues_Click" /><br /><asp:Label ID="Label2" runat="server" Text="Issues" /></td>
            <td><asp:ImageButton ID="btnServiceVisit" runat="server" AlternateText="Service Visits" OnClick="btnServiceVisits_Click" /><br /><asp:Label ID="Label3" runat="server" Text="Service Visits" /></td>
            <td><asp:ImageButton ID="btnSchedules" runat="server" AlternateText="Schedule" OnClick="btnSchedule_Click" /><br /><asp:Label ID="Label4" runat="server" Text="Schedule" /></td>
        </tr>
        <tr>
            <td><asp:ImageButton ID="btnCommunicationBoards" runat="server" AlternateText="Communication Board" OnClick="btnCommunicationBoard_Click" /><br /><asp:Label ID="Label5" runat="server" Text="Communication Board" /></td>
            <td><asp:ImageButton ID="btnInventorys" runat="server" AlternateText="Parts Inventory" OnClick="btnInventory_Click" /><br /><asp:Label ID="Label6" runat="server" Text="Parts Inventory" /></td>
            <td><asp:ImageButton ID="btnEquipment" runat="server" AlternateText="Equipment" OnClick="btnEquipment_Click" /><br /><asp:Label ID="Label7" runat="server" Text="Equipment" /></td>
            <td><asp:ImageButton ID="btnDocument" runat="server" AlternateText="Documents" OnClick="btnDocuments_Click" /><br /><asp:Label ID="Label8" runat="server" Text="Documents" /></td>
        </tr>
    </table>
    <uc:StatusCounterControl ID="ucStatusCounterControl" runat="server" />
</asp:Content>
