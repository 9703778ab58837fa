<%@ Control Language="C#" Inherits="priraLio.Web.RS.SYBEVAN.Controls.CallListControl" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/ModalCallDetailControl.ascx" TagName="ModalCallDetailControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:UpdatePanel ID="upnlLocationCallList" runat="server">
    <ContentTemplate>
        <asp:HiddenField ID="hfSelectedLocationId" runat="server" />
        <asp:Label ID="lblCallHistory" runat="server" Text="Service Calls" />
        <asp:Button ID="lnkAddCall" runat="server" Text="Add Call" OnClick="btnAddCallToLocation_Click" />
        <asp:GridView ID="gvCallListGrid" runat="server" AutoGenerateColumns="false" DataKeyNames="CallId" EmptyDataText="No service calls">
            <Columns>
                <asp:TemplateField HeaderText="Call #">
                    <ItemTemplate><asp:LinkButton ID="lnkSelect" runat="server" Text='<%# Eval("CallId") %>' CommandName="SelectCall" CommandArgument='<%# Eval("CallId") %>' OnCommand="gvCall_Select" /></ItemTemplate>
                </asp:TemplateField>
                <asp:BoundField DataField="CallDt" HeaderText="Date" DataFormatString="{0:MM/dd/yyyy}" />
                <asp:BoundField DataField="Subject" HeaderText="Subject" />
                <asp:BoundField DataField="CallType" HeaderText="Type" />
                <asp:BoundField DataField="Status" HeaderText="Status" />
                <asp:TemplateField>
                    <ItemTemplate><asp:LinkButton ID="lnkDelete" runat="server" Text="Delete" CommandName="Remove" CommandArgument='<%# Eval("CallId") %>' OnCommand="gvCallListGrid_Delete" /></ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalCallDetailControl ID="ucModalCallDetailControl" runat="server" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
