<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.ActivityHistoryControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfLeaseID" runat="server" />
<asp:HiddenField ID="hfPropertyID" runat="server" />
<asp:Panel ID="pnlAddActivity" runat="server" Visible="false">
    Activity <asp:DropDownList ID="ddlActivityCode" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlActivityCode_SelectedIndexChanged" />
    Has cost <asp:DropDownList ID="ddlHaveCost" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlHaveCost_SelectedIndexChanged">
        <asp:ListItem Text="No" Value="No" />
        <asp:ListItem Text="Yes" Value="Yes" />
    </asp:DropDownList>
    <asp:TextBox ID="txtActivityCost" runat="server" Text="0" Visible="false" />
    Entry <asp:TextBox ID="txtActivityData" runat="server" />
    <asp:RequiredFieldValidator ID="RequiredField_ActivityData" runat="server" ControlToValidate="txtActivityData" ValidationGroup="Activity" ErrorMessage="Entry is required" />
    Date <asp:TextBox ID="txtActivityDate" runat="server" />
    <ajaxToolkit:CalendarExtender ID="CalendarExtender_txtActivityDate" runat="server" TargetControlID="txtActivityDate" />
    <asp:Button ID="btnAddActivityHistory" runat="server" Text="Add Activity" OnClick="btnAddActivityHistory_Click" ValidationGroup="Activity" />
</asp:Panel>
<asp:GridView ID="gvActivityCode" runat="server" AutoGenerateColumns="false" OnRowDataBound="gvActivityCode_OnRowDataBound" ShowHeader="false">
    <Columns>
        <asp:TemplateField>
            <ItemTemplate>
                <b><%# Eval("CodeName") %></b>
                <asp:GridView ID="gvActivityHistory" runat="server" AutoGenerateColumns="false">
                    <Columns>
                        <asp:BoundField DataField="ActivityDate" HeaderText="Date" DataFormatString="{0:d}" />
                        <asp:BoundField DataField="History" HeaderText="Entry" />
                        <asp:BoundField DataField="ActivityCost" HeaderText="Cost" />
                        <asp:BoundField DataField="Audit_CreateBy" HeaderText="By" />
                        <asp:TemplateField>
                            <ItemTemplate>
                                <asp:Button ID="btnRemoveActivity" runat="server" Text="Remove" CommandName="Remove" CommandArgument='<%# Eval("ActivityHistoryID") %>' OnCommand="gvActivityHistory_Remove" CausesValidation="false" />
                            </ItemTemplate>
                        </asp:TemplateField>
                    </Columns>
                </asp:GridView>
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<ajaxToolkit:ConfirmButtonExtender ID="cbe" runat="server" TargetControlID="btnAddActivityHistory" ConfirmText="Add this activity?" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
