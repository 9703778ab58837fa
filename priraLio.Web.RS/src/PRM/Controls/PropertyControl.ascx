<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.PropertyControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<table>
    <tr><td>Property ID</td><td><asp:TextBox ID="txtPropertyID" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Tenant ID</td><td><asp:TextBox ID="txtTenantID" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Occupied</td><td><asp:CheckBox ID="chkIsOccupied" runat="server" /></td></tr>
    <tr><td>Lease ID</td><td><asp:TextBox ID="txtLeaseID" runat="server" ReadOnly="true" /></td></tr>
    <tr><td>Owner</td><td><asp:DropDownList ID="ddlPropertyOwner" runat="server" /></td></tr>
    <tr><td>Photo</td><td><asp:Image ID="imgPropertyPhoto" runat="server" /> <asp:FileUpload ID="FileUpload1" runat="server" /></td></tr>
    <tr><td>Property Type</td><td><asp:DropDownList ID="ddlPropertyType" runat="server" /></td></tr>
    <tr><td>Subdivision</td><td><asp:TextBox ID="txtSubdivisionName" runat="server" /></td></tr>
    <tr><td>Year Built</td><td><asp:TextBox ID="txtYearBuilt" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredField_YearBuilt" runat="server" ControlToValidate="txtYearBuilt" ErrorMessage="Year built is required" /></td></tr>
    <tr><td>Sq Ft</td><td><asp:TextBox ID="txtSqFt" runat="server" /></td></tr>
    <tr><td>Bedrooms</td><td><asp:TextBox ID="txtBedNum" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredField_BedNum" runat="server" ControlToValidate="txtBedNum" ErrorMessage="Bedrooms are required" /></td></tr>
    <tr><td>Bathrooms</td><td><asp:TextBox ID="txtBathNum" runat="server" /></td></tr>
    <tr><td>Appraised Value</td><td><asp:TextBox ID="txtAppraisedValue" runat="server" /></td></tr>
    <tr><td>Assessed Value</td><td><asp:TextBox ID="txtAssessedValue" runat="server" /></td></tr>
    <tr><td>Street</td><td><asp:TextBox ID="txtStreet" runat="server" /></td></tr>
    <tr><td>City</td><td><asp:TextBox ID="txtCity" runat="server" /></td></tr>
    <tr><td>County</td><td><asp:TextBox ID="txtCounty" runat="server" /></td></tr>
    <tr><td>State</td><td><asp:TextBox ID="txtState" runat="server" /></td></tr>
    <tr><td>Zip</td><td><asp:TextBox ID="txtZip" runat="server" /></td></tr>
    <tr><td>Country</td><td><asp:TextBox ID="txtCountry" runat="server" /></td></tr>
    <tr><td>Elementary School</td><td><asp:TextBox ID="txtElementarySchool" runat="server" /></td></tr>
    <tr><td>Middle School</td><td><asp:TextBox ID="txtMiddleSchool" runat="server" /></td></tr>
    <tr><td>High School</td><td><asp:TextBox ID="txtHighSchool" runat="server" /></td></tr>
    <tr><td>Description</td><td><asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" /></td></tr>
</table>
<asp:Button ID="btnEdit" runat="server" Text="Edit" OnClick="btnEdit_Click" CausesValidation="false" />
<asp:Button ID="btnSave" runat="server" Text="Save" OnClick="btnSave_Click" />
<asp:Button ID="btnDelete" runat="server" Text="Delete" OnClick="btnDelete_Click" CausesValidation="false" />
<asp:Button ID="btnReturn" runat="server" Text="Return" OnClick="btnReturn_Click" CausesValidation="false" />
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
