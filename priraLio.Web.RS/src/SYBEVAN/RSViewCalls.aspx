<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSViewCalls" Title="Service Calls" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <table>
        <tr>
            <td>Call #</td><td><asp:TextBox ID="txtCallID" runat="server" /> <asp:Button ID="btnGo" runat="server" Text="Go" OnClick="btnSearchCalls_Click" /></td>
        </tr>
        <tr>
            <td>Date</td><td><asp:TextBox ID="txtDate" runat="server" />
                <ajaxToolkit:CalendarExtender ID="CalendarExtender_CallDate" runat="server" TargetControlID="txtDate" /></td>
            <td>Location</td><td><asp:DropDownList ID="ddlLocation" runat="server" /></td>
            <td>Type</td><td><asp:DropDownList ID="ddlCallType" runat="server" /></td>
            <td>Status</td><td><asp:DropDownList ID="ddlCallStatus" runat="server" /></td>
        </tr>
    </table>
    <asp:Button ID="btnSearchCalls" runat="server" Text="Search" OnClick="btnSearchCalls_Click" />
    <asp:Button ID="btnResetSearch" runat="server" Text="Reset" OnClick="btnResetSearch_Click" />
    <asp:Button ID="btnAddNewServiceCall" runat="server" Text="Add New Service Call" OnClick="btnAddNewServiceCall_Click" />
    Calls: <asp:Label ID="lblCallCount" runat="server" />
    <asp:GridView ID="gvCallList" runat="server" AutoGenerateColumns="false" DataKeyNames="CallId" AllowPaging="true" PageSize="20"
        AllowSorting="true" OnPageIndexChanging="gvCallList_PageIndexChanging" OnSorting="gvCallList_Sorting" EmptyDataText="No service calls">
        <Columns>
            <asp:TemplateField HeaderText="Call #" SortExpression="CallId">
                <ItemTemplate><asp:LinkButton ID="lnkSelect" runat="server" Text='<%# Eval("CallId") %>' CommandName="SelectCall" CommandArgument='<%# Eval("CallId") %>' OnCommand="gvCallList_Select" /></ItemTemplate>
            </asp:TemplateField>
            <asp:BoundField DataField="CallDt" HeaderText="Date" SortExpression="CallDt" DataFormatString="{0:MM/dd/yyyy}" />
            <asp:BoundField DataField="Subject" HeaderText="Subject" SortExpression="Subject" />
            <asp:BoundField DataField="Address" HeaderText="Location" SortExpression="Address" />
            <asp:BoundField DataField="CallType" HeaderText="Type" SortExpression="CallType" />
            <asp:BoundField DataField="Status" HeaderText="Status" SortExpression="Status" />
        </Columns>
    </asp:GridView>
</asp:Content>
