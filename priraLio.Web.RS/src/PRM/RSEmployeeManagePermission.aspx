<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.PRM.RSEmployeeManagePermission" Title="Manage Permission" %>
<%@ Register Src="~/RS/PRM/Controls/EmployeeListManagePermissionControl.ascx" TagName="EmployeeListManagePermissionControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Label ID="lblMessage" runat="server" />
    <asp:Panel ID="pnlAgent" runat="server">
        <uc:EmployeeListManagePermissionControl ID="ucEmployeeListManagePermissionControl" runat="server" />
    </asp:Panel>
</asp:Content>
