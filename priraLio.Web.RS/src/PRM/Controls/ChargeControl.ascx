<%@ Control Language="C#" Inherits="priraLio.Web.RS.PRM.Controls.ChargeControl" %>
<%@ Register Src="~/RS/Controls/ModalActionMessageControl.ascx" TagName="ModalActionMessageControl" TagPrefix="uc" %>
<asp:HiddenField ID="hfLeaseID" runat="server" />
<asp:HiddenField ID="hfPropertyID" runat="server" />
<asp:UpdatePanel ID="upnlCharge" runat="server">
    <ContentTemplate>
        Type <asp:DropDownList ID="ddlChargeType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddlChargeType_SelectedIndexChanged" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator_ddlChargeType" runat="server" ControlToValidate="ddlChargeType" InitialValue="0" ValidationGroup="Charge" ErrorMessage="Type is required" />
        Code <asp:DropDownList ID="ddlChargeCode" runat="server" />
        Amount <asp:TextBox ID="txtChargeAmount" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator_txtChargeAmount" runat="server" ControlToValidate="txtChargeAmount" ValidationGroup="Charge" ErrorMessage="Amount is required" />
        Description <asp:TextBox ID="txtChargeDescription" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredField_ChargeDescription" runat="server" ControlToValidate="txtChargeDescription" ValidationGroup="Charge" ErrorMessage="Description is required" />
        Date <asp:TextBox ID="txtChargeDate" runat="server" />
        <asp:RequiredFieldValidator ID="RequiredFieldValidator_txtChargeDate" runat="server" ControlToValidate="txtChargeDate" ValidationGroup="Charge" ErrorMessage="Date is required" />
        <asp:Button ID="btnAddCharge" runat="server" Text="Add Charge" OnClick="btnAddCharge_Click" ValidationGroup="Charge" />
        <ajaxToolkit:CalendarExtender ID="CalendarExtender_txtChargeDate" runat="server" TargetControlID="txtChargeDate" />
        <ajaxToolkit:ConfirmButtonExtender ID="cbe" runat="server" TargetControlID="btnAddCharge" ConfirmText="Add this charge?" />
        <asp:GridView ID="gvChargeHistory" runat="server" AutoGenerateColumns="false" EmptyDataText="No charges.">
            <Columns>
                <asp:BoundField DataField="ChargeDate" HeaderText="Date" DataFormatString="{0:d}" />
                <asp:BoundField DataField="ChargeType" HeaderText="Type" />
                <asp:BoundField DataField="ChargeCode" HeaderText="Code" />
                <asp:BoundField DataField="ChargeDescription" HeaderText="Description" />
                <asp:BoundField DataField="ChargeAmount" HeaderText="Amount" />
                <asp:BoundField DataField="Balance" HeaderText="Balance" />
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:Button ID="btnRemoveCharge" runat="server" Text="Remove" CommandName="RemoveCharge" CommandArgument='<%# Eval("ChargeID") %>' OnCommand="gvCharge_Remove" CausesValidation="false" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
    </ContentTemplate>
</asp:UpdatePanel>
<uc:ModalActionMessageControl ID="ucModalActionMessageControl" runat="server" />
