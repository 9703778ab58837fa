<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.OwnerControl" %>
Title <asp:TextBox ID="txtTitle" runat="server" ReadOnly="true" />
First Name <asp:TextBox ID="txtFirstName" runat="server" ReadOnly="true" />
Middle Name <asp:TextBox ID="txtMiddleName" runat="server" ReadOnly="true" />
Last Name <asp:TextBox ID="txtLastName" runat="server" ReadOnly="true" />
Mobile <asp:TextBox ID="txtMobile" runat="server" ReadOnly="true" />
Phone 1 <asp:TextBox ID="txtPhone1" runat="server" ReadOnly="true" />
Email <asp:TextBox ID="txtEmail" runat="server" ReadOnly="true" />
Phone 2 <asp:TextBox ID="txtPhone2" runat="server" ReadOnly="true" />
Fax <asp:TextBox ID="txtFax" runat="server" ReadOnly="true" />
Street <asp:TextBox ID="txtStreet" runat="server" ReadOnly="true" />
City <asp:TextBox ID="txtCity" runat="server" ReadOnly="true" />
State <asp:TextBox ID="txtState" runat="server" ReadOnly="true" />
Country <asp:TextBox ID="txtCountry" runat="server" ReadOnly="true" />
Zip <asp:TextBox ID="txtZip" runat="server" ReadOnly="true" />
Note <asp:TextBox ID="txtNote" runat="server" ReadOnly="true" TextMode="MultiLine" />
