<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.RS.PRM.RSEmployeeDetail" Title="Employee" %>
<%@ Register Src="~/RS/PRM/Controls/EmployeeControl.ascx" TagName="EmployeeControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Label ID="lblMessage" runat="server" />
    <asp:Panel ID="pnlEmployee" runat="server">
        <uc:EmployeeControl ID="ucEmployeeControl" runat="server" />
    </asp:Panel>
    <uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
</asp:Content>
