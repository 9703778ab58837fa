/*
 * Runs a popup dialog for viewing, adding, editing and deleting one service location of the user's
 * company. A page calls ShowModal, which loads the row through LoadLocationDataByID, sets the
 * buttons for viewing or adding, and opens the ModalPopupExtender. The Save and Delete handlers
 * write to the database, show the outcome in lblMessage, hide all three action buttons and disable
 * the inputs. Both handlers store the current URL in hfRedirectURL, which makes Return reload the
 * page instead of only hiding the popup.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;
using System.Configuration;
using AjaxControlToolkit;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public class ModalManageLocationControl : RSBaseUserControl
    {
        protected Panel pnlModalManageLocation;
        protected UpdatePanel UpdatePanelManageLocation;
        protected Button btnEditLocation;
        protected Button btnSaveLocation;
        protected Button btnDeleteLocation;
        protected Button btnReturn;
        protected Label lblMessage;
        /// <summary>
        /// Empty means Return only closes the popup. After a save or delete it holds the page URL,
        /// and as a hidden field that value survives postbacks.
        /// </summary>
        protected HiddenField hfRedirectURL;
        protected TextBox txtLocationId;
        protected TextBox txtLocationName;
        protected TextBox txtStreet;
        protected RequiredFieldValidator RequiredField_Street;
        protected TextBox txtCity;
        protected RequiredFieldValidator RequiredField_City;
        protected TextBox txtState;
        protected RequiredFieldValidator RequiredField_State;
        protected TextBox txtCounty;
        protected TextBox txtZip;
        protected RequiredFieldValidator RequiredField_Zip;
        protected TextBox txtLocationNote;
        protected ConfirmButtonExtender cbeDeleteLocation;
        protected Button btnModalHidden;
        protected LinkButton lnkButtonFake;
        protected ModalPopupExtender mpeModalManageLocation;

        /// <summary>
        /// Both fields are filled only inside the delete handler. A new control instance is built
        /// for each request, so they start at 0 every time.
        /// </summary>
        private int _companyid = 0;
        private int _locationid = 0;

        #region PAGE LOAD EVENT

        protected void Page_Load(object sender, EventArgs e)
        {
            
        }
        #endregion

        #region BUTTON EVENTS

        /// <summary>
        /// A non-empty redirect URL reloads the page. Otherwise the page stays as it is and only
        /// the popup closes.
        /// </summary>
        protected void btnReturn_Click(object sender, EventArgs e)
        {
            if (hfRedirectURL.Value.Length > 0)
            {
                Response.Redirect(hfRedirectURL.Value);
            }
            else
                mpeModalManageLocation.Hide();
        }

        /// <summary>
        /// Only the controls inside the update panel's content are switched. Called without an
        /// argument, it disables them.
        /// </summary>
        public void SetControlEnabledState(bool bstate = false)
        {   
            //SetControlsEnabledState
            RSCommonFunctions.SetControlsEnabledState(UpdatePanelManageLocation.ContentTemplateContainer, bstate);
        }

        /// <summary>
        /// With write permission the form switches to editing, and Delete becomes visible along
        /// with Save. Without it, all three action buttons are hidden and the inputs are disabled.
        /// </summary>
        protected void btnEditLocation_Click(object sender, EventArgs e)
        {
            RSUserIdentity rs = base.GetRSUserIdentity();

            if (rs.RSCanWrite)
            {
                btnEditLocation.Visible = false;
                btnSaveLocation.Visible = true;
                btnDeleteLocation.Visible = true;
                SetControlEnabledState(true);
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = Color.DarkRed;
                btnEditLocation.Visible = false;
                btnSaveLocation.Visible = false;
                btnDeleteLocation.Visible = false;
                SetControlEnabledState(false);
            }            
        }
        protected void btnSaveLocation_Click(object sender, EventArgs e)
        {
            RSUserIdentity rs = base.GetRSUserIdentity();

            if (rs.RSCanWrite)
            {
                int companyId = rs.RSCompanyId;
                // An empty id box marks a new location, which is sent to the procedure as id 0.
                int locationId = txtLocationId.Text == "" ? 0 : Convert.ToInt32(txtLocationId.Text);
                string locationname = txtLocationName.Text.Trim();
                string street = txtStreet.Text.Trim();
                string city = txtCity.Text.Trim();
                string county = txtCounty.Text.Trim();
                string state = txtState.Text.Trim();
                string zip = txtZip.Text.Trim();
                string note = txtLocationNote.Text.Trim();

                SqlCommand cmd = new SqlCommand();

                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@LocationName", SqlDbType.NVarChar, 25, ParameterDirection.Input, locationname);
                SQLHelper.AddParamToSQLCmd(cmd, "@Street", SqlDbType.NVarChar, 25, ParameterDirection.Input, street);
                SQLHelper.AddParamToSQLCmd(cmd, "@City", SqlDbType.NVarChar, 25, ParameterDirection.Input, city);
                SQLHelper.AddParamToSQLCmd(cmd, "@County", SqlDbType.NVarChar, 15, ParameterDirection.Input, county);
                SQLHelper.AddParamToSQLCmd(cmd, "@State", SqlDbType.NVarChar, 15, ParameterDirection.Input, state);
                SQLHelper.AddParamToSQLCmd(cmd, "@Zip", SqlDbType.NVarChar, 15, ParameterDirection.Input, zip);
                SQLHelper.AddParamToSQLCmd(cmd, "@Note", SqlDbType.NVarChar, -1, ParameterDirection.Input, note);
                // @Active is always sent as null, and the popup has no control for it.
                SQLHelper.AddParamToSQLCmd(cmd, "@Active", SqlDbType.Bit, 0, ParameterDirection.Input, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, locationId);
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, companyId);
                SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, rs.RSCurrentUser);
                SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveLocation");

                SQLHelper.ExecuteScalarCmd(cmd);
                int retVal = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                // The id returned by the procedure replaces the one in the form, so a newly added
                // location now shows its id.
                txtLocationId.Text = retVal.ToString();

                lblMessage.Text = "Location Successfully Saved!";
                lblMessage.ForeColor = Color.DarkBlue;

                // Storing the current URL makes Return reload this page after the save.
                hfRedirectURL.Value = Request.RawUrl; ;
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = Color.DarkRed;
            }

            // Whatever the outcome, the dialog ends read-only with no action buttons, so a further
            // change requires reopening it through ShowModal.
            btnEditLocation.Visible = false;
            btnSaveLocation.Visible = false;
            btnDeleteLocation.Visible = false;
            SetControlEnabledState(false);            
        }
        /// <summary>
        /// Requires both write and delete permission. The location id comes from the page's
        /// locationid query-string parameter, not from txtLocationId.
        /// </summary>
        protected void btnDeleteLocation_Click(object sender, EventArgs e)
        {            
            RSUserIdentity rs = base.GetRSUserIdentity();

            if (rs.RSCanWrite && rs.RSCanDelete)
            {
                _companyid = rs.RSCompanyId;
                if (!string.IsNullOrEmpty(Request.QueryString["locationid"])) _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

                // If either id is 0, for example when the query string has no locationid, nothing
                // is deleted and lblMessage keeps its earlier text. The buttons are still hidden
                // below.
                if (_companyid > 0 && _locationid > 0)
                {
                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@locationid", SqlDbType.Int, 0, ParameterDirection.Input, _locationid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, _companyid);
                    SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblLocation WHERE LocationId=@locationid AND CompanyId=@companyid");

                    SQLHelper.ExecuteScalarCmd(cmd);
                    int retVal = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                    hfRedirectURL.Value = Request.RawUrl;

                    lblMessage.Text = "Location deleted successfully!";
                    lblMessage.ForeColor = System.Drawing.Color.DarkBlue;
                }
            }
            else
            {
                lblMessage.Text = "You Do Not Have Permission To Perform This Action!";
                lblMessage.ForeColor = Color.DarkRed;
            }

            btnEditLocation.Visible = false;
            btnSaveLocation.Visible = false;
            btnDeleteLocation.Visible = false;
            SetControlEnabledState(false);            
        }

        #endregion

        #region CUSTOM METHODS

        /// <summary>
        /// Entry point for the hosting page. Clearing hfRedirectURL makes Return only close the
        /// popup until something is saved or deleted. A found row opens read-only with Edit, and
        /// otherwise the empty form opens ready for a new location with Save.
        /// </summary>
        public void ShowModal(int companyid, int locationid)
        {
            //set rediret url to empty value
            hfRedirectURL.Value = "";

            if (LoadLocationDataByID(companyid, locationid))
            {
                lblMessage.Text = "Location";
                btnEditLocation.Visible = true;
                btnSaveLocation.Visible = false;
                btnDeleteLocation.Visible = false;
                SetControlEnabledState(false);
            }
            else
            {
                lblMessage.Text = "Add New Service Location";
                btnEditLocation.Visible = false;
                btnSaveLocation.Visible = true;
                btnDeleteLocation.Visible = false;
                SetControlEnabledState(true);
            }

            mpeModalManageLocation.Show();
        }
        /// <summary>
        /// Clears the form, then fills it from the row matching both ids, returning true only when
        /// that row exists. If either id is 0 or below, no query runs and false is returned.
        /// </summary>
        private bool LoadLocationDataByID(int companyid, int locationid)
        {
            bool bResults = false;
            // What an earlier opening showed is cleared first, so a new location starts empty.
            txtLocationId.Text = txtLocationName.Text = txtStreet.Text = txtCity.Text = txtState.Text = txtCounty.Text = txtZip.Text = txtLocationNote.Text = "";

            if (companyid > 0 && locationid > 0)
            {
                // The id is written before the query, so it stays in the box even when no row
                // matches and false is returned.
                txtLocationId.Text = locationid.ToString();

                // Country and Active are selected but not copied into the form.
                string sql = "select LocationId,LocationName,Street,City,County,State,Country,Zip,Active,Note,CompanyId " +
                             "from rs_tblLocation where locationid=@locationid and companyid=@companyid";

                SqlCommand sqlcmd;
                SqlParameter sqlparm;
                SqlConnection sqlcn = new SqlConnection(ConfigurationManager.ConnectionStrings[base.GetRSCompanyConnectionString()].ToString());

                sqlcmd = new SqlCommand(sql, sqlcn);

                sqlparm = new SqlParameter();
                sqlparm.SqlDbType = SqlDbType.Int;
                sqlparm.ParameterName = "@locationid";
                sqlparm.Value = locationid;
                sqlcmd.Parameters.Add(sqlparm);

                sqlparm = new SqlParameter();
                sqlparm.SqlDbType = SqlDbType.Int;
                sqlparm.ParameterName = "@companyid";
                sqlparm.Value = companyid;
                sqlcmd.Parameters.Add(sqlparm);

                sqlcn.Open();
                // CloseConnection lets closing the reader or the connection release it. Only the
                // first row is copied.
                SqlDataReader dr = sqlcmd.ExecuteReader(CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    dr.Read();
                    txtLocationId.Text = dr["LocationId"].ToString();
                    txtLocationName.Text = dr["LocationName"].ToString();
                    txtStreet.Text = dr["Street"].ToString();
                    txtCity.Text = dr["City"].ToString();
                    txtState.Text = dr["State"].ToString();
                    txtCounty.Text = dr["County"].ToString();
                    txtZip.Text = dr["Zip"].ToString();
                    txtLocationNote.Text = dr["Note"].ToString();
                   
                    bResults = true;
                }
                sqlcn.Close();
            }
            return bResults;
        }
        #endregion
    }
}
