// The company's request-for-quote modal: the public RFQ modal, opened for a company, editing and saving its requests without a token.
using System;
using System.Data;
using System.Data.SqlClient;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.Modules.RFQ.Controls
{
    /// <summary>
    /// Reuses the public RFQ modal's form fields and its ShowModal(rfqid) loading. It adds the
    /// company context that the save handler below needs, and it saves through rs_uspSaveRFQ on the
    /// signed-in user's company database.
    /// </summary>
    public class ModalRFQControl : ModalPublicRFQControl
    {
        /// <summary>
        /// Opens the form for the company: empty for rfqid 0, else loaded with that request, and editable either way.
        /// </summary>
        public void ShowModal(int companyid, int rfqid)
        {
            // The base call runs first, so the visibility and message settings after it are
            // applied on top of whatever it set.
            ShowModal(rfqid);
            // ViewState carries the company id across the postback to btnSaveRFQ_Click, which
            // casts it back with (int). A save therefore expects this method to have run in an
            // earlier request of the same page.
            ViewState["CompanyID"] = companyid;
            btnSave.Visible = true;
            pnlToken.Visible = false;
            lblMessage.Text = "";
        }

        /// <summary>
        /// The write permission and a parseable close date are checked before any call is built.
        /// Either failure sets lblMessage and returns without touching the database.
        /// </summary>
        protected void btnSaveRFQ_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            if (!rsuser.RSCanWrite)
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                return;
            }
            DateTime closeDate;
            if (!DateTime.TryParse(txtCloseDate.Text, out closeDate))
            {
                lblMessage.Text = "Please enter the bid close date.";
                return;
            }
            int companyid = (int)ViewState["CompanyID"];

            SqlCommand cmd = new SqlCommand();
            // The ReturnValue parameter receives the procedure's RETURN code. Only a value above 0
            // counts as a successful save at the check below.
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@IndustryType", SqlDbType.Int, 0, ParameterDirection.Input, int.Parse(ddlIndustryType.SelectedValue));
            SQLHelper.AddParamToSQLCmd(cmd, "@ContactName", SqlDbType.NVarChar, 50, ParameterDirection.Input, txtContactName.Text);
            SQLHelper.AddParamToSQLCmd(cmd, "@BidCloseDt", SqlDbType.DateTime, 0, ParameterDirection.Input, closeDate);
            SQLHelper.AddParamToSQLCmd(cmd, "@ContactMobile", SqlDbType.NVarChar, 15, ParameterDirection.Input, txtMobile.Text);
            SQLHelper.AddParamToSQLCmd(cmd, "@ContactOffice", SqlDbType.NVarChar, 15, ParameterDirection.Input, txtOffice.Text);
            SQLHelper.AddParamToSQLCmd(cmd, "@ContactEmail", SqlDbType.NVarChar, 50, ParameterDirection.Input, txtEmail.Text);
            SQLHelper.AddParamToSQLCmd(cmd, "@Subject", SqlDbType.NVarChar, 250, ParameterDirection.Input, txtSubject.Text);
            // A size of -1 makes these three parameters NVarChar(MAX), as AddParamToSQLCmd passes
            // -1 through.
            SQLHelper.AddParamToSQLCmd(cmd, "@AdditionalInstruction", SqlDbType.NVarChar, -1, ParameterDirection.Input, txtAdditionalInstruction.Text);
            SQLHelper.AddParamToSQLCmd(cmd, "@Term", SqlDbType.NVarChar, -1, ParameterDirection.Input, txtTerm.Text);
            SQLHelper.AddParamToSQLCmd(cmd, "@Description", SqlDbType.NVarChar, -1, ParameterDirection.Input, txtDescription.Text);
            // An empty hidden field is sent as RFQID 0, the same id ShowModal uses for an empty
            // form.
            SQLHelper.AddParamToSQLCmd(cmd, "@RFQID", SqlDbType.Int, 0, ParameterDirection.Input, hfRFQID.Value == "" ? 0 : int.Parse(hfRFQID.Value));
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyID", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rsuser.RSCurrentUser);
            SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveRFQ");
            // The scalar result is discarded; only @ReturnValue is read afterwards.
            SQLHelper.ExecuteScalarCmd(cmd);

            // With 0 or less nothing else happens: the modal stays open with the entered values,
            // and lblMessage keeps its text.
            if (Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value) > 0)
            {
                // The list behind the modal is reloaded so the saved request shows in its industry group.
                mpeModalRFQControl.Hide();
                // Clearing the id keeps a later save from reusing this request unless ShowModal
                // loads one again. The cast below throws InvalidCastException if this control's
                // naming container is not an RFQListControl.
                hfRFQID.Value = "";
                ((RFQListControl)NamingContainer).LoadRFQ(companyid);
            }
        }
    }
}
