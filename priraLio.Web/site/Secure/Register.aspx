<%-- Stand-in for the host portal, in its plainest working form: its registration page. --%>
<%@ Page Language="C#" MasterPageFile="~/Site.master" Inherits="priraLio.Web.Secure.RegisterPage" Title="Register" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>Register</h2>
    <p>Login name <asp:TextBox ID="txtLoginName" runat="server" /></p>
    <p>Password <asp:TextBox ID="txtPassword" runat="server" TextMode="Password" /></p>
    <p>First name <asp:TextBox ID="txtFirstName" runat="server" /></p>
    <p>Last name <asp:TextBox ID="txtLastName" runat="server" /></p>
    <p>E-mail <asp:TextBox ID="txtEmail" runat="server" /></p>
    <p>Registration PIN <asp:TextBox ID="txtPIN" runat="server" /></p>
    <p>Employee ID <asp:TextBox ID="txtEmployeeID" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredField_EmployeeID" runat="server" ControlToValidate="txtEmployeeID" ErrorMessage="Employee ID is required" Display="Dynamic" />
        <asp:CompareValidator ID="Compare_EmployeeID" runat="server" ControlToValidate="txtEmployeeID" Operator="DataTypeCheck" Type="Integer" ErrorMessage="Employee ID must be a whole number" Display="Dynamic" /></p>
    <p><asp:Button ID="btnRegister" runat="server" Text="Register" OnClick="btnRegister_Click" /></p>
    <p><asp:Label ID="lblMessage" runat="server" CssClass="error" /></p>
</asp:Content>
