<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.PropertyDetailControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/PRM/Controls/PropertyFeatureControl.ascx" TagName="PropertyFeatureControl" TagPrefix="uc" %>
<%@ Register Src="~/RS/PRM/Controls/OwnerControl.ascx" TagName="OwnerControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfPropertyID" runat="server" />
<ajaxToolkit:Accordion ID="Accordion1" runat="server" SelectedIndex="0">
    <Panes>
        <ajaxToolkit:AccordionPane ID="AccordionPane0" runat="server">
            <Header><asp:Label ID="Label9" runat="server" Text="Property Address" /></Header>
            <Content>
                <asp:Panel ID="pnlPropertyAddress" runat="server">
                    Subdivision <asp:TextBox ID="txtSubdivisionName" runat="server" />
                    Street <asp:TextBox ID="txtStreet" runat="server" />
                    City <asp:TextBox ID="txtCity" runat="server" />
                    County <asp:TextBox ID="txtCounty" runat="server" />
                    State <asp:TextBox ID="txtState" runat="server" />
                    Zip <asp:TextBox ID="txtZip" runat="server" />
                    Country <asp:TextBox ID="txtCountry" runat="server" />
                    <asp:Button ID="btnSavePropertyAddress" runat="server" Text="Save Address" OnClick="btnSavePropertyAddress_Click" CausesValidation="false" />
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="AccordionPane1" runat="server">
            <Header><asp:Label ID="lblPropertyInfo" runat="server" Text="Property Information" /></Header>
            <Content>
                <asp:Panel ID="pnlPropertyInfo" runat="server">
                    Type <asp:DropDownList ID="ddlPropertyType" runat="server" />
                    Year Built <asp:TextBox ID="txtYearBuilt" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredField_YearBuilt" runat="server" ControlToValidate="txtYearBuilt" ValidationGroup="PropertyInfo" ErrorMessage="Year built is required" />
                    Sq Ft <asp:TextBox ID="txtSqFt" runat="server" />
                    Bedrooms <asp:TextBox ID="txtBedNum" runat="server" />
                    <asp:RequiredFieldValidator ID="RequiredField_BedNum" runat="server" ControlToValidate="txtBedNum" ValidationGroup="PropertyInfo" ErrorMessage="Bedrooms are required" />
                    Appraised Value <asp:TextBox ID="txtAppraisedValue" runat="server" />
                    Bathrooms <asp:TextBox ID="txtBathNum" runat="server" />
                    Assessed Value <asp:TextBox ID="txtAssessedValue" runat="server" />
                    HOA <asp:TextBox ID="txtHOA" runat="server" />
                    Insurance <asp:TextBox ID="txtInsurance" runat="server" />
                    Tax <asp:TextBox ID="txtTax" runat="server" />
                    Elementary School <asp:TextBox ID="txtElementarySchool" runat="server" />
                    Middle School <asp:TextBox ID="txtMiddleSchool" runat="server" />
                    High School <asp:TextBox ID="txtHighSchool" runat="server" />
                    Description <asp:TextBox ID="txtDescription" runat="server" TextMode="MultiLine" />
                    <asp:Button ID="btnSavePropertyInfo" runat="server" Text="Save Property Info" OnClick="btnSavePropertyInfo_Click" ValidationGroup="PropertyInfo" />
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="AccordionPane2" runat="server">
            <Header><asp:Label ID="Label1" runat="server" Text="Features" /></Header>
            <Content>
                <asp:Panel ID="pnlPropertyFeatures" runat="server">
                    <asp:UpdatePanel ID="upnlFeature" runat="server">
                        <ContentTemplate><uc:PropertyFeatureControl ID="ucPropertyFeatureControl" runat="server" /></ContentTemplate>
                    </asp:UpdatePanel>
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
        <ajaxToolkit:AccordionPane ID="AccordionPane5" runat="server">
            <Header><asp:Label ID="Label4" runat="server" Text="Owner" /></Header>
            <Content>
                <asp:Panel ID="Panel2" runat="server">
                    <asp:UpdatePanel ID="upnlOwner" runat="server">
                        <ContentTemplate><uc:OwnerControl ID="ucOwnerControl" runat="server" /></ContentTemplate>
                    </asp:UpdatePanel>
                </asp:Panel>
            </Content>
        </ajaxToolkit:AccordionPane>
    </Panes>
</ajaxToolkit:Accordion>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
