/*
 * Shows a lease's charge history on a property and lets users add or remove charges.
 * LoadPropertyChargeHistory stores the property and lease ids in hidden fields, so they survive
 * postbacks, and then LoadPropertyCharges fills the two category dropdowns and binds the history
 * grid. The add and remove handlers check the user's rights, read the ids back from those hidden
 * fields, write through SQLHelper and reload through LoadPropertyChargeHistory. The host must call
 * LoadPropertyChargeHistory before either handler runs, because int.Parse throws on an empty
 * hidden field.
 */
namespace priraLio.Web.RS.PRM.Controls
{
    using System;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using System.Configuration;
    using System.Web.Security;
    using priraLio.Web.RS.AppCode.Lib;
    using System.Data;
    using System.Data.SqlClient;

    public class ChargeControl : RSBaseUserControl
    {
        /// <summary>
        /// Holds the lease id set by LoadPropertyChargeHistory; the add and remove handlers parse
        /// it back on postback.
        /// </summary>
        protected HiddenField hfLeaseID;
        protected HiddenField hfPropertyID;
        protected UpdatePanel upnlCharge;
        protected RequiredFieldValidator RequiredFieldValidator_ddlChargeType;
        protected DropDownList ddlChargeType;
        protected DropDownList ddlChargeCode;
        protected RequiredFieldValidator RequiredFieldValidator_txtChargeAmount;
        protected TextBox txtChargeAmount;
        protected RequiredFieldValidator RequiredField_ChargeDescription;
        protected TextBox txtChargeDescription;
        protected RequiredFieldValidator RequiredFieldValidator_txtChargeDate;
        protected TextBox txtChargeDate;
        protected Button btnAddCharge;
        protected AjaxControlToolkit.CalendarExtender CalendarExtender_txtChargeDate;
        protected AjaxControlToolkit.ConfirmButtonExtender cbe;
        protected GridView gvChargeHistory;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        #region Page Load

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
            }
        }

        public void LoadPropertyChargeHistory(int companyid, int propertyid, int leaseid)
        {
            // The values round-trip through the page, so later postbacks know which property and
            // lease they act on without another call from the host.
            hfLeaseID.Value = leaseid.ToString();
            hfPropertyID.Value = propertyid.ToString();
            LoadPropertyCharges(companyid, propertyid, leaseid); // Charges and Taxes
        }   

        /// <summary>
        /// Returns true only when at least one charge was bound. A company id of zero or less skips
        /// all loading, returns false and leaves the grid and dropdowns as they were.
        /// </summary>
        private bool LoadPropertyCharges(int companyid, int propertyid, int leaseid)
        {
            bool retVal = false;

            if (companyid > 0)
            {
                // Added generic load by type and code
                RSDataLookupLoader.LoadCodeDDL(companyid,"CHARGE_CAT", ddlChargeCode, "< Please select >", "0");
                RSDataLookupLoader.LoadTypeDDL(companyid, "CHARGE_CAT",ddlChargeType, "< Please select >", "0");

                // The two scalar subqueries turn the type and code ids into names, matched within
                // the same company; a charge with no matching row gets NULL in that column.
                string strSQLSRSScript = "SELECT c.ChargeID,c.ChargeCodeID,c.ChargeTypeID,(SELECT t.TypeName FROM rs_tblType t WHERE t.TypeId=c.ChargeTypeID AND t.CompanyId=c.CompanyID) AS ChargeType, (SELECT d.CodeName FROM rs_tblCode d WHERE d.CodeId=c.ChargeCodeID AND d.CompanyId=c.CompanyID) AS ChargeCode, c.ChargeAmount,";
                strSQLSRSScript += "c.ChargeDate,c.ChargeDescription,c.Balance,c.LeaseID, c.PropertyID,c.CompanyID,c.Audit_CreateDt,c.Audit_CreateBy FROM rs_tblCharge c ";
                                // Lists the newest charges first.
                                strSQLSRSScript += "WHERE c.LeaseID=@LeaseID AND c.PropertyID=@PropertyID AND c.CompanyID=@CompanyID ORDER BY c.ChargeDate DESC";

                SqlCommand cmd;
                SqlParameter p;
                SqlConnection con;

                con = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                cmd = new SqlCommand(strSQLSRSScript, con);

                //Add params
                p = new SqlParameter(); p.SqlDbType = SqlDbType.Int; p.ParameterName = "@companyid"; p.Value = companyid; cmd.Parameters.Add(p);
                p = new SqlParameter(); p.SqlDbType = SqlDbType.Int; p.ParameterName = "@propertyid"; p.Value = propertyid; cmd.Parameters.Add(p);
                p = new SqlParameter(); p.SqlDbType = SqlDbType.Int; p.ParameterName = "@leaseid"; p.Value = leaseid; cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // The connection is opened before Fill, so the adapter leaves it open until the
                // Close call after binding.
                con.Open();
                DataSet ds = new DataSet();

                da.Fill(ds);
                gvChargeHistory.DataSource = ds;
                gvChargeHistory.DataBind();

                con.Close();

                // Check we have data
                if (gvChargeHistory.Rows.Count > 0)
                {
                    retVal = true;
                }
            }
            return retVal;
        }

        #endregion Page Load

        #region Add a Charge/Tax

        protected void ddlChargeType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The add button is enabled only when a real type is chosen; the prompt value "0"
            // disables it.
            if (ddlChargeType.SelectedValue != "0")
            {
                btnAddCharge.Enabled = true;
            }
            else
            {
                btnAddCharge.Enabled = false;
            }
        }

        protected void btnAddCharge_Click(object sender, EventArgs e)
        {
            RSUserIdentity UserIdentity = GetRSUserIdentity();
            // Without write permission nothing is parsed or saved, and only the message is shown.
            if (UserIdentity.RSCanWrite)
            {
                int companyid = UserIdentity.RSCompanyId;
                // These hidden fields are filled by LoadPropertyChargeHistory; if it never ran,
                // the empty values make int.Parse throw.
                int propertyid = int.Parse(hfPropertyID.Value);
                int leaseid = int.Parse(hfLeaseID.Value);
                // The code list can still be on its "0" prompt, and that 0 is passed to the
                // procedure as it is.
                int chargecodeid = int.Parse(ddlChargeCode.SelectedValue);
                int chargetypeid = int.Parse(ddlChargeType.SelectedValue);
                string chargedesc = txtChargeDescription.Text;
                string chargeamount = txtChargeAmount.Text;
                string chargedate = txtChargeDate.Text;          

                // Only save when a description was entered
                if (chargedesc.Length > 0)
                {
                    SqlCommand DatasetCommand = new SqlCommand();

                    // add params
                    SQLHelper.AddParamToSQLCmd(DatasetCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(DatasetCommand, "@PropertyID", SqlDbType.Int, 0, ParameterDirection.Input, propertyid);
                    SQLHelper.AddParamToSQLCmd(DatasetCommand, "@LeaseID", SqlDbType.Int, 0, ParameterDirection.Input, leaseid);
                    SQLHelper.AddParamToSQLCmd(DatasetCommand, "@ChargeCodeID", SqlDbType.Int, 0, ParameterDirection.Input, chargecodeid);
                    SQLHelper.AddParamToSQLCmd(DatasetCommand, "@ChargeTypeID", SqlDbType.Int, 0, ParameterDirection.Input, chargetypeid);
                    SQLHelper.AddParamToSQLCmd(DatasetCommand, "@ChargeDescription", SqlDbType.NVarChar, 250, ParameterDirection.Input, chargedesc);
                    // double.Parse and Convert.ToDateTime use the current culture and throw
                    // FormatException on bad text; for example "12.50" becomes 12.5 under en-US.
                    SQLHelper.AddParamToSQLCmd(DatasetCommand, "@ChargeAmount", SqlDbType.Float, 0, ParameterDirection.Input, double.Parse(chargeamount));
                    SQLHelper.AddParamToSQLCmd(DatasetCommand, "@ChargeDate", SqlDbType.DateTime, 0, ParameterDirection.Input,  Convert.ToDateTime(chargedate));
                    SQLHelper.AddParamToSQLCmd(DatasetCommand, "@Companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                    SQLHelper.AddParamToSQLCmd(DatasetCommand, "@CurrentUser", SqlDbType.NVarChar, 15, ParameterDirection.Input, UserIdentity.RSCurrentUser);

                    // Saving goes through a stored procedure, while removal below uses inline SQL
                    // text.
                    SQLHelper.SetCommandType(DatasetCommand, CommandType.StoredProcedure, "rs_uspSaveCharge");
                    SQLHelper.ExecuteScalarCmd(DatasetCommand);
                
                    int ret = Convert.ToInt32(DatasetCommand.Parameters["@ReturnValue"].Value);

                    // Reloads the grid so the new charge appears; the hidden fields are written
                    // again with the same values.
                    LoadPropertyChargeHistory(companyid, propertyid, leaseid);
                }
            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false); 
        }

        protected void gvCharge_Remove(object sender, CommandEventArgs e)
        {
            RSUserIdentity UserIdentity = GetRSUserIdentity();
            // Unlike the add handler, this one needs both write and delete rights; without them it
            // shows the permission message and stops.
            if (!(UserIdentity.RSCanWrite && UserIdentity.RSCanDelete))
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }
            // A non-numeric command argument throws FormatException; ids of zero or less do
            // nothing.
            int chargeid = System.Convert.ToInt32(e.CommandArgument.ToString());            
            if (chargeid > 0)
            {
                int propertyid = int.Parse(hfPropertyID.Value);
                int leaseid = int.Parse(hfLeaseID.Value);

                SqlCommand DatasetCommand = new SqlCommand();

                // add params
                SQLHelper.AddParamToSQLCmd(DatasetCommand, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(DatasetCommand, "@ChargeID", SqlDbType.Int, 0, ParameterDirection.Input, chargeid);
                SQLHelper.AddParamToSQLCmd(DatasetCommand, "@Companyid", SqlDbType.Int, 0, ParameterDirection.Input, UserIdentity.RSCompanyId);
                SQLHelper.AddParamToSQLCmd(DatasetCommand, "@CurrentUser", SqlDbType.NVarChar, 15, ParameterDirection.Input, UserIdentity.RSCurrentUser);   

                // Both ChargeID and CompanyID must match, so a charge id from another company
                // deletes nothing.
                SQLHelper.SetCommandType(DatasetCommand, CommandType.Text, "DELETE FROM rs_tblCharge WHERE ChargeID=@chargeid AND CompanyID=@CompanyID");
                SQLHelper.ExecuteScalarCmd(DatasetCommand);   

                int ret = Convert.ToInt32(DatasetCommand.Parameters["@ReturnValue"].Value);

                LoadPropertyChargeHistory(UserIdentity.RSCompanyId, propertyid, leaseid);
            }
        }

        /// <summary>
        /// Returns the current path with "selindex" set to the given tab, keeping the other query
        /// values. For example, "/p.aspx?id=5&amp;selindex=1" with "3" gives
        /// "/p.aspx?id=5&amp;selindex=3", and an empty query gives "?selindex=3".
        /// </summary>
        private string RedirectToCurrentURL(string activetab)
        {
            System.Collections.Specialized.NameValueCollection qscoll = System.Web.HttpUtility.ParseQueryString(Request.QueryString.ToString());
            qscoll.Set("selindex", activetab);
            string url = Request.Url.AbsolutePath;
            string qstring = "?" + qscoll.ToString();
            url += qstring;
            return url;
        }
        #endregion Add a Charge/Tax
    }
}
