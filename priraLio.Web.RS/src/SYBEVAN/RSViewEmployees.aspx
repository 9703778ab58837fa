<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSViewEmployees" Title="Employees" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/EmployeeListControl.ascx" TagName="EmployeeListControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="pnlEmployeeList" runat="server">
        <uc:EmployeeListControl ID="ucEmployeeListControl" runat="server" />
    </asp:Panel>
</asp:Content>
