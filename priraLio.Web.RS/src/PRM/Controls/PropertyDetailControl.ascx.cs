/*
 * Shows one property in accordion panes and saves its address and its details separately. A parent
 * calls LoadPropertyData, which fills the property-type list and stores the property id in
 * hfPropertyID. It then reads the row through rs_uspGetPropertyByID, fills the text boxes and
 * loads the feature and owner child controls with the same ids. Each save button reads
 * hfPropertyID and its pane's boxes back and runs a parameterized UPDATE limited to the user's
 * company and that property. It then shows a modal whose redirect URL carries selindex for the
 * pane just saved, which Page_Load uses to reopen that pane.
 */
namespace priraLio.Web.RS.PRM.Controls
{
    using System;
    using System.Web;
    using System.Data.Sql;
    using System.Data.SqlClient;
    using System.Data.SqlTypes; 
    using System.Data;
    using System.Configuration;
    using System.Collections.Specialized;
    using priraLio.Web.RS.AppCode.Lib;
    using System.Web.UI.WebControls;

    // *********************************************************************
    //  Namespace: priraLio.Web.RS.PRM.Controls
    //  Class	 : PropertyDetailControl
    //
    /// <summary>
    /// Represents the Property Detail user control for viewing and editing a property
    /// </summary>
    // ***********************************************************************/
    public partial class PropertyDetailControl : RSBaseUserControl
    {
        #region Event Handlers

        /// <summary>
        /// Reopens the accordion pane named by selindex. After an address save the URL carries
        /// selindex=0, so pane 0 opens.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // Checked only on the first request, so a postback never overrides the pane the
                // user has open.
                if (Request.QueryString["selindex"] != null)
                {
                    // A non-numeric selindex makes Convert.ToInt32 throw a FormatException.
                    int selectedIndex = Convert.ToInt32(Request.QueryString["selindex"].ToString());
                    this.Accordion1.SelectedIndex = selectedIndex;
                }
            }
        }

        protected void btnSavePropertyAddress_Click(object sender, EventArgs e)
        {
            // Only the address columns and the audit pair change. The CompanyID condition means a
            // property id from another company matches no row.
            string strUpdateCmd = "UPDATE dbo.rs_tblProperty " +
                            "SET " +
                                "SubdivisionName = @SubdivisionName, " +
                                "Street = @Street, " +
                                "City = @City, " +
                                "State = @State, " + 
                                "Zip = @Zip, " +
                                "County = @County, " +
                                "Country = @Country, " +
                                "Audit_UpdateBy = @CurrentUser, " +
                                "Audit_UpdateDt = GETDATE() " +
                            "WHERE CompanyID=@CompanyId " +
                            "AND PropertyID=@PropertyID";

            int propertyID = 0;

            RSUserIdentity currentRSUser = GetRSUserIdentity();
            // The write check comes before any input is read. A refused user gets a modal with an
            // empty redirect and nothing is saved.
            if (!currentRSUser.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }

            // An empty hidden field, as when LoadPropertyData never stored an id, gives 0 as the
            // property id.
            propertyID = this.hfPropertyID.Value == "" ? 0 : Convert.ToInt32(this.hfPropertyID.Value);
            string subdivisionName = txtSubdivisionName.Text;
            string street = txtStreet.Text;
            string city = txtCity.Text;
            string state = txtState.Text;
            string county = txtCounty.Text;
            string country = txtCountry.Text;
            string zip = txtZip.Text;

            // The parameter names match the placeholders in the update text. SqlClient binds
            // text-command parameters by name, so the order they are added in does not matter.
            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@SubdivisionName", SqlDbType.NVarChar, 150, ParameterDirection.Input, subdivisionName);
            SQLHelper.AddParamToSQLCmd(cmd, "@Street", SqlDbType.NVarChar, 250, ParameterDirection.Input, street);
            SQLHelper.AddParamToSQLCmd(cmd, "@City", SqlDbType.NVarChar, 50, ParameterDirection.Input, city);
            SQLHelper.AddParamToSQLCmd(cmd, "@State", SqlDbType.NVarChar, 50, ParameterDirection.Input, state);
            SQLHelper.AddParamToSQLCmd(cmd, "@Zip", SqlDbType.NVarChar, 10, ParameterDirection.Input, zip);
            SQLHelper.AddParamToSQLCmd(cmd, "@County", SqlDbType.NVarChar, 50, ParameterDirection.Input, county);
            SQLHelper.AddParamToSQLCmd(cmd, "@Country", SqlDbType.NVarChar, 50, ParameterDirection.Input, country);
            SQLHelper.AddParamToSQLCmd(cmd, "@PropertyID", SqlDbType.Int, 0, ParameterDirection.Input, propertyID);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, currentRSUser.RSCurrentUser);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, currentRSUser.RSCompanyId);
            SQLHelper.SetCommandType(cmd, CommandType.Text, strUpdateCmd);
            SQLHelper.ExecuteScalarCmd(cmd);

            int retID = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            // The "0" passed in sets selindex so that the address pane reopens after the redirect.
            ucModalActionMessageControl.ShowModal("Property Address Successfully Saved!", RedirectToCurrentURL("0"), true);
        }

        protected void btnSavePropertyInfo_Click(object sender, EventArgs e)
        {
            // Covers the type, numeric, value, school and description columns, with the same
            // company and property filter as the address save.
            string strUpdateCmd = "UPDATE dbo.rs_tblProperty " +
                            "SET " +
                                "PropertyTypeID = @PropertyTypeID, " +
                                "YearBuilt = @YearBuilt, " +
                                "SqFt = @SqFt, " +
                                "BedNum = @BedNum, " +
                                "BathNum = @BathNum, " +
                                "AppraisedValue = @AppraisedValue, " +
                                "AssessedValue = @AssessedValue, " +
                                "ElementarySchool = @ElementarySchool, " +
                                "MiddleSchool = @MiddleSchool, " +
                                "HighSchool = @HighSchool, " +
                                "Description = @Description, " +
                                "Audit_UpdateBy = @CurrentUser, " +
                                "Audit_UpdateDt = GETDATE() " +
                            "WHERE CompanyID=@CompanyId " +
                            "AND PropertyID=@PropertyID";

            int propertyID = 0;

            RSUserIdentity currentRSUser = GetRSUserIdentity();
            if (!currentRSUser.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }

            // Uses the same rule as the address save: an empty hidden field means property id 0.
            propertyID = this.hfPropertyID.Value == "" ? 0 : Convert.ToInt32(this.hfPropertyID.Value);
            string description = txtDescription.Text;
            // int.Parse throws if the selected value of the list is not an integer.
            int propertyTypeID = int.Parse(ddlPropertyType.SelectedValue);
            // An empty box saves 0 and non-numeric text throws a FormatException. A column shown
            // blank because it was null in the database therefore comes back as 0 when saved.
            int yearBuilt = txtYearBuilt.Text == "" ? 0 : int.Parse(txtYearBuilt.Text);
            int sqFt = txtSqFt.Text == "" ? 0 : int.Parse(txtSqFt.Text);
            // float.Parse follows the server's current culture. For example, "2.5" gives 2.5 where
            // the decimal separator is a dot.
            float bedNum = txtBedNum.Text == "" ? 0 : float.Parse(txtBedNum.Text);
            float bathNum = txtBathNum.Text == "" ? 0 : float.Parse(txtBathNum.Text);
            // The appraised and assessed values are sent as text without any numeric check.
            string appraisedValue = txtAppraisedValue.Text;
            string assessedValue = txtAssessedValue.Text;
            string elementarySchool = txtElementarySchool.Text;
            string middleSchool = txtMiddleSchool.Text;
            string highSchool = txtHighSchool.Text;

            SqlCommand cmd = new SqlCommand();
            SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
            SQLHelper.AddParamToSQLCmd(cmd, "@YearBuilt", SqlDbType.Int, 0, ParameterDirection.Input, yearBuilt);
            SQLHelper.AddParamToSQLCmd(cmd, "@SqFt", SqlDbType.Int, 0, ParameterDirection.Input, sqFt);
            SQLHelper.AddParamToSQLCmd(cmd, "@BedNum", SqlDbType.Float, 0, ParameterDirection.Input, bedNum);
            SQLHelper.AddParamToSQLCmd(cmd, "@BathNum", SqlDbType.Float, 0, ParameterDirection.Input, bathNum);
            SQLHelper.AddParamToSQLCmd(cmd, "@AppraisedValue", SqlDbType.NVarChar, 250, ParameterDirection.Input, appraisedValue);
            SQLHelper.AddParamToSQLCmd(cmd, "@AssessedValue", SqlDbType.NVarChar, 250, ParameterDirection.Input, assessedValue);
            SQLHelper.AddParamToSQLCmd(cmd, "@ElementarySchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, elementarySchool);
            SQLHelper.AddParamToSQLCmd(cmd, "@MiddleSchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, middleSchool);
            SQLHelper.AddParamToSQLCmd(cmd, "@HighSchool", SqlDbType.NVarChar, 250, ParameterDirection.Input, highSchool);
            // The update text stores this value through its @Description placeholder.
            SQLHelper.AddParamToSQLCmd(cmd, "@Description", SqlDbType.NVarChar, 250, ParameterDirection.Input, description);
            SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 25, ParameterDirection.Input, currentRSUser.RSCurrentUser);
            SQLHelper.AddParamToSQLCmd(cmd, "@PropertyTypeID", SqlDbType.Int, 0, ParameterDirection.Input, propertyTypeID);
            SQLHelper.AddParamToSQLCmd(cmd, "@PropertyID", SqlDbType.Int, 0, ParameterDirection.Input, propertyID);
            SQLHelper.AddParamToSQLCmd(cmd, "@CompanyId", SqlDbType.Int, 0, ParameterDirection.Input, currentRSUser.RSCompanyId);
            SQLHelper.SetCommandType(cmd, CommandType.Text, strUpdateCmd);
            SQLHelper.ExecuteScalarCmd(cmd);

            int retID = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
            // The "1" reopens the information pane after the redirect.
            ucModalActionMessageControl.ShowModal("Property Information Successfully Saved!", RedirectToCurrentURL("1"), true);

        }
        #endregion

        #region Private and Public Methods
        /// <summary>
        /// Load the property data for the specified propertyid
        /// </summary>
        /// <param name="companyid">The id of the company that owns the property</param>
        /// <param name="propertyid">The id of the property whose data is being displayed</param>
        public bool LoadPropertyData(int companyid, int propertyid)
        {
            // Becomes true only when a row is found and the fields are filled. Non-positive ids or
            // an empty result leave it false.
            bool success = false;

            // Runs before the id check, so the list is filled even for invalid ids. It must also
            // come before the SelectedValue assignment below, which can only pick a value already
            // in the list.
            RSDataLookupLoader.LoadTypeDDL(companyid, "PROPERTY_CAT", ddlPropertyType, "< Please select >", "0");
            
            if (companyid > 0 && propertyid > 0)
            {
                // Stored before the query, so the save handlers get this id even when no row comes
                // back.
                this.hfPropertyID.Value = propertyid.ToString();
                string queryStr = "EXEC rs_uspGetPropertyByID @CompanyID, @PropertyID";

                // GetRSCompanyConnectionString supplies the name looked up in the configured
                // connection strings. ToString on the entry yields the connection string itself,
                // and an unknown name leaves the indexer null, so this line throws.
                SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                SqlCommand cmd = new SqlCommand(queryStr, conn);

                SqlParameter param = new SqlParameter();
                // Add companyid param
                param.SqlDbType = SqlDbType.Int;
                param.ParameterName = "@CompanyID";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                // Add PropertyID param
                param = new SqlParameter();
                param.SqlDbType = SqlDbType.Int;
                param.ParameterName = "@PropertyID";
                param.Value = propertyid;
                cmd.Parameters.Add(param);

                conn.Open();
                // CommandBehavior.CloseConnection ties the connection to the reader, so closing
                // the reader would also close the connection.
                SqlDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                if (reader.HasRows)
                {
                    // Only the first row is read; any further rows are ignored.
                    reader.Read();
                    // ToString on a database null gives an empty string, so null columns show as
                    // blank boxes.
                    txtSubdivisionName.Text = reader["SubdivisionName"].ToString();
                    txtStreet.Text = reader["Street"].ToString();
                    txtCity.Text = reader["City"].ToString();
                    txtCounty.Text = reader["County"].ToString();
                    txtState.Text = reader["State"].ToString();
                    txtZip.Text = reader["Zip"].ToString();
                    txtCountry.Text = reader["Country"].ToString();
                    
                    txtBedNum.Text = reader["BedNum"].ToString();
                    txtBathNum.Text = reader["BathNum"].ToString();
                    txtYearBuilt.Text = reader["YearBuilt"].ToString();
                    txtSqFt.Text = reader["SqFt"].ToString();
                    txtAppraisedValue.Text = reader["AppraisedValue"].ToString();
                    txtAssessedValue.Text = reader["AssessedValue"].ToString();

                    txtElementarySchool.Text = reader["ElementarySchool"].ToString();
                    txtMiddleSchool.Text = reader["MiddleSchool"].ToString();
                    txtHighSchool.Text = reader["HighSchool"].ToString();

                    txtDescription.Text = reader["Description"].ToString(); 

                    // A null type leaves the list on whatever item it selects by default after
                    // LoadTypeDDL.
                    if(reader["PropertyTypeID"] != System.DBNull.Value)
                    {
                        ddlPropertyType.SelectedValue = reader["PropertyTypeID"].ToString();
                    }

                    // The child controls are loaded only when the property row exists.
                    ucPropertyFeatureControl.LoadPropertyFeatures(companyid, propertyid);
                    ucOwnerControl.LoadOwnerData(companyid, propertyid);

                    success = true;
                }

                conn.Close();
            }

            return success;
        }

        /// <summary>
        /// Builds the redirect for the save modals. For example, the query
        /// "PropertyID=5&amp;selindex=1" with "0" gives "?PropertyID=5&amp;selindex=0".
        /// </summary>
        private string RedirectToCurrentURL(string activetab)
        {
            // Copying into a new collection is needed because Request.QueryString is read-only.
            // Set replaces any existing selindex or adds one.
            NameValueCollection coll = System.Web.HttpUtility.ParseQueryString(Request.QueryString.ToString());
            coll.Set("selindex", activetab);

            // AbsolutePath holds only the path, with no scheme, host or query, so the result is a
            // root-relative URL.
            String redirectURL = Request.Url.AbsolutePath; //host name for relative path of the url
            String redirectcoll = "?" + coll.ToString();
            redirectURL += redirectcoll;

            return redirectURL;
        }
        #endregion
    }
}
