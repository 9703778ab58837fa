/*
 * Shows one location's details for adding, editing or read-only viewing, chosen by the action
 * query value, and saves or deletes it for the signed-in user's company. On a first load the ids
 * come from the query string and PopulateLocationData fills the text boxes. In add mode a lookup
 * grid of the company's locations is rebound on every request, and picking a row loads that
 * location into the form. Save sends the form fields, including the location and call ids held in
 * text boxes, to a stored procedure. Delete takes the location id from the query string and
 * removes its link rows before the row itself.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManageLocation : RSBasePage
    {


        #region Variables
        /// <summary>
        /// Company of the signed-in user; zero until the first-load branch of Page_Load, the add
        /// lookup or a handler reads it from the identity.
        /// </summary>
        private int _companyid = 0;
        /// <summary>
        /// Location id from the query string; zero means no location is loaded into the form.
        /// </summary>
        private int _locationid = 0;
        private int _callid = 0;

        #endregion

        #region -------- Events (override)

        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The ids are read on every request, including postbacks, because the fields are not
            // kept between requests. _companyid, however, is set only on the first load, for the add
            // lookup and in the handlers that need it.
            if (Request.QueryString["callid"] != null)
                _callid = Convert.ToInt32(Request.QueryString["callid"].ToString());

            // Only a null check guards these conversions, so a query value that is present but
            // empty or non-numeric makes Convert.ToInt32 throw rather than leaving the id at zero.
            if (Request.QueryString["locationid"] != null)
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());


            // The mode, header and form contents are set only on the first load; on postbacks the
            // text boxes keep their posted values, and those are what save reads.
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("");
                RSUserIdentity identity = GetRSUserIdentity();
                _companyid = identity.RSCompanyId;

                // A company id of zero skips all form setup, leaving the page with its markup
                // defaults.
                if (_companyid > 0)
                {
                    // Add shows the lookup grid so an existing location can be picked, and edit
                    // hides it; both enable save. Any other action, or none, calls
                    // SetControlEnabledState with its default false. The delete button is enabled
                    // later, only in edit mode and only when PopulateLocationData finds a row.
                    if (Request.QueryString["action"] == "add")
                    {
                        SetRSPageHeader("Add New Location To Service Call");
                        pnlLookupLocation.Visible = true;
                        btnSaveLocation.Enabled = true;
                    }
                    else if (Request.QueryString["action"] == "edit")
                    {
                        SetRSPageHeader("Edit Location");
                        pnlLookupLocation.Visible = false;
                        btnSaveLocation.Enabled = true;
                    }
                    else
                    {
                        //make readonly
                        SetControlEnabledState();
                    }

                    //populate form
                    if (_locationid > 0)
                    {
                        // The id is written before the query runs, so the box holds it even when
                        // no row matches this company.
                        txtLocationId.Text = _locationid.ToString();
                        PopulateLocationData(_locationid, _companyid);                         
                    }


                    if (_callid > 0)
                    {
                        txtCallId.Text = _callid.ToString();                       
                    }
                }
            }


            // The add lookup is rebound on every request, postbacks included, so the grid has data
            // for selection and paging.
            if (Request.QueryString["action"] == "add")
            {
                // On a postback the first-load branch did not set _companyid, so it is read again
                // here; LoadLookupLocation filters by it.
                _companyid = GetRSUserIdentity().RSCompanyId;
                LoadLookupLocation();
            }

        }

        #endregion

        #region -------- Control Events


        protected void btnReturn_Click(object sender, EventArgs e)
        {

            string msTargetUrl = string.Empty;
            // Goes back to the page stored in session under PreviousURL, and falls back to the
            // browser's referrer when that key is empty.
            if (Session["PreviousURL"] != null)
                msTargetUrl = Session["PreviousURL"].ToString();
            else
                msTargetUrl = Request.UrlReferrer.ToString();


            Response.Redirect(msTargetUrl);
        }


        /// <summary>
        /// Sets the state of the controls.
        /// </summary>
        /// <param name="bstate">if set to <c>true</c> [bstate].</param>
        public void SetControlEnabledState(bool bstate = false )
        {
            // Passes the whole page and the state to the shared helper; with the default false
            // this turns the form into a read-only view.
            RSCommonFunctions.SetControlsEnabledState(this, bstate);
        }


        /// <summary>
        /// Handles the SelectedIndexChanged event of the gvLookupLocation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected void gvLookupLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedValue is the key of the chosen grid row, taken as the location id. Putting
            // it in txtLocationId means a later save sends it as @LocationId instead of zero.
            string slocid = gvLookupLocation.SelectedValue.ToString();
            txtLocationId.Text = slocid;
            RSUserIdentity identity = GetRSUserIdentity();
            _companyid = identity.RSCompanyId;
            PopulateLocationData(Convert.ToInt32(slocid), _companyid);

        }

       

        #endregion

        #region ------ Methods

        /// <summary>
        /// Populates the Location data.
        /// </summary>
        /// <param name="Locationid">The Locationid.</param>
        /// <param name="companyid">The companyid.</param>
        private void PopulateLocationData(int Locationid, int companyid)
        {
            
            //get it now
            string getMySQLqry = "select LocationName,Street,City,County,State,Zip,Country,Note,CompanyId,Active from rs_tblLocation where Locationid=@Locationid and companyid=@companyid order by city, state, county";

            // Filtering on both ids means a location belonging to another company returns no row,
            // and the text boxes stay as they were.
            SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            SqlCommand cmd = new SqlCommand(getMySQLqry, conn);
            SqlParameter prmCompanyName = new SqlParameter();
            prmCompanyName.SqlDbType = SqlDbType.Int;
            prmCompanyName.ParameterName = "@Locationid";
            prmCompanyName.Value = Locationid;
            cmd.Parameters.Add(prmCompanyName);
            prmCompanyName = null;

            prmCompanyName = new SqlParameter();
            prmCompanyName.SqlDbType = SqlDbType.Int;
            prmCompanyName.ParameterName = "@companyid";
            prmCompanyName.Value = companyid;
            cmd.Parameters.Add(prmCompanyName);

            conn.Open();
            // CloseConnection closes the connection along with the reader; the explicit Close
            // after the loop also ends it.
            SqlDataReader reader = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            // Each row read overwrites the fields, so if several rows matched, the last one would
            // win. Country, CompanyId and Active are selected but copied to no control.
            while (reader.Read())
            {
                //assign it
                txtLocationId.Text = Locationid.ToString();
                txtLocationName.Text = reader["LocationName"].ToString();
                txtStreet.Text = reader["Street"].ToString();
                txtCity.Text = reader["City"].ToString();
                txtCounty.Text = reader["County"].ToString();
                txtState.Text = reader["State"].ToString();
                txtZip.Text = reader["Zip"].ToString();
                txtLocationNote.Text = reader["Note"].ToString();

                if (Request.QueryString["action"] == "edit" )
                    btnDeleteLocation.Enabled = true;

            }
            conn.Close();
        }


        /// <summary>
        /// Clears the Location detail.
        /// </summary>
        protected void btnClearLocation_Click(object sender, EventArgs e)
        {
            ClearLocationDetail();
        }

        /// <summary>
        /// Clears the Location detail.
        /// </summary>
        private void ClearLocationDetail()
        {
            // Empties the visible fields and the location id, so a save after clearing sends
            // @LocationId 0; txtCallId is left as it was.
            txtLocationId.Text = string.Empty;                       
            txtLocationName.Text = string.Empty;
            txtStreet.Text = string.Empty;
            txtCity.Text = string.Empty;
            txtCounty.Text = string.Empty;
            txtState.Text = string.Empty;
            txtZip.Text = string.Empty;
            txtLocationNote.Text = string.Empty;
        }

         /// <summary>
        /// Handles the Click event of the btnDelete control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected void btnDelete_Click(object sender, EventArgs e)
        {

            RSUserIdentity identity = GetRSUserIdentity();

            // Deleting needs both write and delete rights. The id comes from the query string, not
            // from txtLocationId, so a row picked in the lookup grid does not change which
            // location is deleted.
            if (identity.RSCanWrite && identity.RSCanDelete)
            {
                _companyid = identity.RSCompanyId;

                if (!string.IsNullOrEmpty(Request.QueryString["locationid"]))
                    _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());

                // If either id is zero, nothing is deleted and no message is shown.
                if (_companyid > 0 && _locationid > 0)
                {
                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(cmd, "@locationid", SqlDbType.Int, 0, ParameterDirection.Input, _locationid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, _companyid);
                    // The three statements run as one batch in this order. The location's rows in
                    // rs_tblCallLocation and rs_tblContactLocation go before the rs_tblLocation
                    // row, so no link row is left pointing at a removed location, and each
                    // statement is limited to the same company.
                    SQLHelper.SetCommandType(cmd, CommandType.Text, "DELETE FROM rs_tblCallLocation WHERE LocationId=@Locationid AND  CompanyId=@companyid; DELETE FROM rs_tblContactLocation WHERE LocationId=@Locationid AND  CompanyId=@companyid; DELETE FROM rs_tblLocation WHERE LocationId=@Locationid AND CompanyId=@companyid");

                    SQLHelper.ExecuteScalarCmd(cmd);
                    int retval = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                    // The modal points to RSViewLocations.aspx, since the location shown on this
                    // page no longer exists.
                    ucModalActionMessageControl.ShowModal("Location and Associated Deleted Successfully!", "RSViewLocations.aspx", true);
                }
       
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);


        }


        /// <summary>
        /// Handles the Click event of the btnSave control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        protected void btnSave_Click(object sender, EventArgs e)
        {


            RSUserIdentity identity = GetRSUserIdentity();
            // Write rights are checked before any field is read; without them nothing is sent and
            // the handler returns after the message.
            if (!identity.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }
            int icompanyid = identity.RSCompanyId;


            // Empty id boxes become zero: an add with no grid row picked gives @LocationId 0, and
            // a page opened without callid gives @CallId 0. Non-numeric text makes Convert.ToInt32
            // throw.
            int inlocationId = txtLocationId.Text == "" ? 0 : Convert.ToInt32(txtLocationId.Text);
            int inCallId = txtCallId.Text == "" ? 0 : Convert.ToInt32(txtCallId.Text);
            string snLocationName = txtLocationName.Text;
            string snStreet = txtStreet.Text; ;
            string snCity = txtCity.Text;
            string snCounty = txtCounty.Text;
            string snState = txtState.Text;
            string snZip = txtZip.Text;
            string snNote = txtLocationNote.Text;
                       

            
            SqlCommand cmd = new SqlCommand();
            priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            // Each text parameter is given a size: 25 for name, street and city, 15 for county,
            // state and zip, and -1 for the note, which is the ADO.NET size for a max-length type.
            priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(cmd, "@LocationName", SqlDbType.NVarChar, 25, ParameterDirection.Input, snLocationName);
            priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(cmd, "@Street", SqlDbType.NVarChar, 25, ParameterDirection.Input, snStreet);
            priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(cmd, "@City", SqlDbType.NVarChar, 25, ParameterDirection.Input, snCity);
            priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(cmd, "@County", SqlDbType.NVarChar, 15, ParameterDirection.Input, snCounty);
            priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(cmd, "@State", SqlDbType.NVarChar, 15, ParameterDirection.Input, snState);
            priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(cmd, "@Zip", SqlDbType.NVarChar, 15, ParameterDirection.Input, snZip);
            priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(cmd, "@Note", SqlDbType.NVarChar, -1, ParameterDirection.Input, snNote);
            // @Active is sent as null; the form has no control for it.
            priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(cmd, "@Active", SqlDbType.Bit, 0, ParameterDirection.Input, null);
            // for sp and not for db fields
            priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(cmd, "@LocationId", SqlDbType.Int, 0, ParameterDirection.Input, inlocationId);
            priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(cmd, "@CallId", SqlDbType.Int, 0, ParameterDirection.Input, inCallId);
            // The company and user name come from the identity, not from the form, so the stored
            // procedure receives the signed-in user's values whatever the form holds.
            priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, icompanyid);
            priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, identity.RSCurrentUser);          
            priraLio.Web.RS.AppCode.Lib.SQLHelper.SetCommandType(cmd, CommandType.StoredProcedure, "rs_uspSaveLocation");

            SQLHelper.ExecuteScalarCmd(cmd);
            int retval = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

            //set redirect url
            string msTargetUrl = string.Empty;
            // The target follows the same rule as btnReturn_Click, but it is handed to the modal
            // instead of being used in a redirect here.
            if (Session["PreviousURL"] != null)
                msTargetUrl = Session["PreviousURL"].ToString();
            else
                msTargetUrl = Request.UrlReferrer.ToString();


            ucModalActionMessageControl.ShowModal("Location Successfully Saved!", msTargetUrl, true);
        }

        
        #region LOAD LOOKUP

        #region Lookup Location

        /// <summary>
        /// Loads the lookup Locations.
        /// </summary>
        private void LoadLookupLocation()
        {
            //grab list of items
            string getMySQLqry;
            // Lists every location of the company in _companyid, so that field must be set first;
            // Page_Load sets it just before the call.
            getMySQLqry = "SELECT * " +
                          "FROM [rs_tblLocation] " +
                          "WHERE CompanyId=@CompanyID ORDER BY State, City, LocationName";

            SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            SqlCommand cmd = new SqlCommand(getMySQLqry, conn);
            SqlParameter prmCompanyName = new SqlParameter();
            prmCompanyName.SqlDbType = SqlDbType.Int;
            prmCompanyName.ParameterName = "@companyid";
            prmCompanyName.Value = _companyid;
            cmd.Parameters.Add(prmCompanyName);

            SqlDataAdapter da = new SqlDataAdapter(cmd);

            conn.Open();
            DataSet ds = new DataSet();
            da.Fill(ds);

            //saved in the session for sorting
            this.Session["DATATABLE"] = ds.Tables[0];

            // The first table is kept in session under DATATABLE so the Sorting handler can build
            // a sorted view without a new query; the inventory lists on RSShoppingPart write the
            // same key.
            gvLookupLocation.DataSource = ds;
            gvLookupLocation.DataBind();


            conn.Close();
        }
        #endregion

        #region SORTING CODE

        /// <summary>
        /// Converts the sort direction to sql.
        /// </summary>
        /// <param name="sortDirection">The sort direction.</param>
        /// <returns></returns>
        private string ConvertSortDirectionToSql(SortDirection sortDirection)
        {
            // Maps the grid's direction to the keyword DataView.Sort expects. SortDirection has
            // only these two values, so a defined value never yields the empty string.
            string newSortDirection = String.Empty;

            switch (sortDirection)
            {
                case SortDirection.Ascending:
                    newSortDirection = "ASC";
                    break;

                case SortDirection.Descending:
                    newSortDirection = "DESC";
                    break;

            }

            return newSortDirection;
        }

        /// <summary>
        /// Handles the PageIndexChanging event of the gvLookupLocation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="GridViewPageEventArgs" /> instance containing the event data.</param>
        protected void gvLookupLocation_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // DataBind gets no new source here; it binds the data set that LoadLookupLocation
            // assigned in Page_Load earlier in this same postback.
            gvLookupLocation.PageIndex = e.NewPageIndex;
            gvLookupLocation.DataBind();
        }


        /// <summary>
        /// Handles the Sorting event of the gvLookupLocation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="GridViewSortEventArgs" /> instance containing the event data.</param>
        protected void gvLookupLocation_Sorting(object sender, GridViewSortEventArgs e)
        {
            // Sorting reads the session table, so it does nothing if no lookup list has been
            // loaded in this session.
            var _dataTable = this.Session["DATATABLE"] as DataTable;

            if (_dataTable != null)
            {
                var _dataView = new DataView(_dataTable);
                // The shared helper tracks each column's next direction in ViewState. For example,
                // sort expression City with Descending gives the view sort "City DESC".
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                _dataView.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);

                gvLookupLocation.DataSource = _dataView;
                gvLookupLocation.DataBind();
            }
        }

        #endregion

        #endregion

        #endregion

    }
}
