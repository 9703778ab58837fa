<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.PropertyFeatureControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfPropertyID" runat="server" />
Feature type <asp:DropDownList ID="ddlFeatureType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlFeatureType_SelectedIndexChanged" />
<asp:TextBox ID="txtFeature" runat="server" />
<asp:Button ID="btnAddFeature" runat="server" Text="Add Feature" OnClick="btnAddFeature_Click" CausesValidation="false" />
<asp:GridView ID="gvFeatures" runat="server" AutoGenerateColumns="false" EmptyDataText="No features.">
    <Columns>
        <asp:BoundField DataField="FeatureType" HeaderText="Type" />
        <asp:BoundField DataField="Feature" HeaderText="Feature" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:Button ID="btnRemoveFeature" runat="server" Text="Remove" CommandName="Remove" CommandArgument='<%# Eval("FeatureID") %>' OnCommand="gvFeatures_Remove" CausesValidation="false" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
