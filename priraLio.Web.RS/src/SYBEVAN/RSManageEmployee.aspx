<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.SYBEVAN.RSManageEmployee" Title="Employee" %>
<%@ Register Src="~/RS/SYBEVAN/Controls/EmployeeControl.ascx" TagName="EmployeeControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Label ID="lblMessage" runat="server" />
    <asp:Panel ID="pnlEmployees" runat="server">
        <uc:EmployeeControl ID="ucEmployeeControl" runat="server" />
    </asp:Panel>
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
</asp:Content>
