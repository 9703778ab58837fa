<%@ Control Language="C#" Inherits="priraLio.Web.RS.Modules.MLS.Controls.PublicMLSConfirmControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfMLSID" runat="server" />
<asp:HiddenField ID="hfMLSToken" runat="server" />
<asp:HiddenField ID="hfIsApproved" runat="server" />
<p><asp:Label ID="lblMessage" runat="server" /></p>
<asp:Panel ID="pnlUserEmail" runat="server">
    <asp:PlaceHolder ID="phUserEmail" runat="server">
        <p>Your e-mail <asp:TextBox ID="txtUserEmail" runat="server" />
            <asp:Button ID="btnSubmitUserEmail" runat="server" Text="Submit" CausesValidation="false" OnClick="btnSubmitUserEmail_Click" /></p>
    </asp:PlaceHolder>
</asp:Panel>
<asp:Panel ID="pnlMLSDetail" runat="server" Visible="false">
    <table>
        <tr><td>MLS ID</td><td><asp:TextBox ID="txtMLSID" runat="server" /></td>
            <td>Status</td><td><asp:DropDownList ID="ddlMLSStatus" runat="server" /></td></tr>
        <tr><td>Type</td><td><asp:DropDownList ID="ddlMLSType" runat="server" /></td>
            <td>Occupied</td><td><asp:CheckBox ID="chkIsOccupied" runat="server" /></td></tr>
        <tr><td colspan="2"><asp:Panel ID="pnlSalePrice" runat="server">Sale Price <asp:TextBox ID="txtSalePrice" runat="server" /></asp:Panel></td>
            <td colspan="2"><asp:Panel ID="pnlRentPrice" runat="server">Rent Price <asp:TextBox ID="txtRentPrice" runat="server" /></asp:Panel></td></tr>
        <tr><td>Tax</td><td><asp:TextBox ID="txtTax" runat="server" /></td>
            <td>HOA Fee</td><td><asp:TextBox ID="txtHOAFee" runat="server" /> <asp:DropDownList ID="ddlHOATerm" runat="server" /></td></tr>
        <tr><td>Property Type</td><td><asp:DropDownList ID="ddlPropertyType" runat="server" /></td>
            <td>Subdivision</td><td><asp:TextBox ID="txtSubdivisionName" runat="server" /></td></tr>
        <tr><td>Year Built</td><td><asp:TextBox ID="txtYearBuilt" runat="server" />
                <asp:RequiredFieldValidator ID="RequiredField_YearBuilt" runat="server" ControlToValidate="txtYearBuilt" ErrorMessage="Year Built is required." Display="Dynamic" /></td>
            <td>Sq Ft</td><td><asp:TextBox ID="txtSqFt" runat="server" /></td></tr>
        <tr><td>Bedrooms</td><td><asp:DropDownList ID="ddlBedNum" runat="server" /></td>
            <td>Bathrooms</td><td><asp:DropDownList ID="ddlBathNum" runat="server" /></td></tr>
        <tr><td>Street</td><td><asp:TextBox ID="txtStreet" runat="server" /></td>
            <td>City</td><td><asp:TextBox ID="txtCity" runat="server" /></td></tr>
        <tr><td>County</td><td><asp:TextBox ID="txtCounty" runat="server" /></td>
            <td>State</td><td><asp:TextBox ID="txtState" runat="server" /></td></tr>
        <tr><td>Zip</td><td><asp:TextBox ID="txtZip" runat="server" /></td>
            <td>Country</td><td><asp:TextBox ID="txtCountry" runat="server" /></td></tr>
        <tr><td>Elementary School</td><td><asp:TextBox ID="txtElementarySchool" runat="server" /></td>
            <td>Middle School</td><td><asp:TextBox ID="txtMiddleSchool" runat="server" /></td></tr>
        <tr><td>High School</td><td><asp:TextBox ID="txtHighSchool" runat="server" /></td>
            <td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td>Photo</td><td colspan="3"><asp:Image ID="imgPropertyPhoto" runat="server" /> <asp:FileUpload ID="FileUpload1" runat="server" /></td></tr>
    </table>
    <p><asp:Button ID="btnEdit" runat="server" Text="Edit" Visible="false" CausesValidation="false" OnClick="btnEdit_Click" />
        <asp:Button ID="btnSave" runat="server" Text="Confirm" OnClick="btnConfirm_Click" />
        <asp:Button ID="btnDelete" runat="server" Text="Delete" CausesValidation="false" OnClick="btnDelete_Click" />
        <asp:Button ID="btnReturn" runat="server" Text="Return" CausesValidation="false" OnClick="btnReturn_Click" /></p>
</asp:Panel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
