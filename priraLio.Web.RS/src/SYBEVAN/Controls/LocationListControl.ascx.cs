/*
 * Searches a company's locations by ID, street, city, state and county and shows them in a paged,
 * sortable grid with add, edit, delete and map actions. On the first request Page_Load fills the
 * three dropdowns with the company's distinct values, each topped by a blank item that means no
 * filter. A search click builds a parameterized WHERE clause from the filled inputs, binds the
 * grid and saves the table in Session for the paging and sorting handlers. Add and delete check
 * permissions first. Edit and map open modals for the selected row, and delete removes the
 * location with its link rows and reloads the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Controls;


namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class LocationListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Dropdowns are filled only on the first request. On postbacks they keep their own
            // items, and refilling them before the search handler would clear the selection it
            // reads.
            if (!Page.IsPostBack)
            {
                RSUserIdentity RSUserInfo = GetRSUserIdentity();
                int CompanyId = RSUserInfo.RSCompanyId;
                LoadCityDropdownList(CompanyId);
                LoadStateDropdownList(CompanyId);
                LoadCountyDropdownList(CompanyId);
            }
        }

        /// <summary>
        /// Builds the query and a list of parameter names together. Each clause added to
        /// cmdParamstr adds its name to cmdparamlist, and the loop creates one parameter per name,
        /// so clauses and names must stay in step.
        /// </summary>
        public void LoadLocationListData(int companyid)
        {
            SqlCommand cmd;

            string cmdText = "select LocationId,LocationName,street,City,County,State,Country,Zip,Active,Note,CompanyId from rs_tblLocation ";
            string cmdParamstr = " where companyid=@companyid";

            List<string> cmdparamlist = new List<string>();
            cmdparamlist.Add("@companyid");

            // Any text in the ID box, even spaces, wins over every other filter; street, city,
            // state and county are then ignored.
            if (txtLocationID.Text != "")
            {
                cmdParamstr = cmdParamstr + " and locationid=@locationid";
                cmdparamlist.Add("@locationid");
            }
            else
            {
                if (txtStreet.Text != "")
                {
                    // A contains match: CHARINDEX returns 0 only when the text is absent, so
                    // "Main" is found at position 4 of "12 Main St" and that row is kept.
                    cmdParamstr = cmdParamstr + " and (CHARINDEX(@street, street) > 0)";
                    cmdparamlist.Add("@street");
                }

                // An empty SelectedValue is the blank first item added by the dropdown loaders, so
                // leaving it selected adds no filter. City, state and county use exact matches.
                if (ddlCity.SelectedValue != "")
                {
                    cmdParamstr = cmdParamstr + " and city=@city";
                    cmdparamlist.Add("@city");
                }

                if (ddlState.SelectedValue != "")
                {
                    cmdParamstr = cmdParamstr + " and state=@state";
                    cmdparamlist.Add("@state");
                }

                if (ddlCounty.SelectedValue != "")
                {
                    cmdParamstr = cmdParamstr + " and county=@county";
                    cmdparamlist.Add("@county");
                }
            }

            SqlParameter cmdParam;

            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            // Filters combine with AND, and rows are ordered by city, then state, then county.
            cmd = new SqlCommand(cmdText + " " + cmdParamstr+ " order by city, state, county", myConnection);

            // Parameters are bound by name, so only the set of names matters, not their order.
            for (int i = 0; i < cmdparamlist.Count(); i++)
            {
                if (cmdparamlist[i] == "@companyid")
                {
                    cmdParam = new SqlParameter();
                    cmdParam.SqlDbType = System.Data.SqlDbType.Int;
                    cmdParam.ParameterName = "@companyid";
                    cmdParam.Value = companyid;
                    cmd.Parameters.Add(cmdParam);
                }

                if (cmdparamlist[i] == "@locationid")
                {
                    cmdParam = new SqlParameter();
                    cmdParam.SqlDbType = System.Data.SqlDbType.Int;
                    cmdParam.ParameterName = "@locationid";
                    // Non-numeric or out-of-range text in the ID box is sent as NULL, which matches no row.
                    int locationIdValue;
                    cmdParam.Value = int.TryParse(txtLocationID.Text, out locationIdValue) ? (object)locationIdValue : DBNull.Value;
                    cmd.Parameters.Add(cmdParam);
                }

                if (cmdparamlist[i] == "@street")
                {
                    cmdParam = new SqlParameter();
                    cmdParam.SqlDbType = System.Data.SqlDbType.NVarChar;
                    cmdParam.ParameterName = "@street";
                    cmdParam.Value = txtStreet.Text.Trim();
                    cmd.Parameters.Add(cmdParam);
                }

                if (cmdparamlist[i] == "@city")
                {
                    cmdParam = new SqlParameter();
                    cmdParam.SqlDbType = System.Data.SqlDbType.NVarChar;
                    cmdParam.ParameterName = "@city";
                    // The value is the city text itself, because the loader sets both
                    // DataTextField and DataValueField to city.
                    cmdParam.Value = ddlCity.SelectedValue;
                    cmd.Parameters.Add(cmdParam);
                }

                if (cmdparamlist[i] == "@state")
                {
                    cmdParam = new SqlParameter();
                    cmdParam.SqlDbType = System.Data.SqlDbType.NVarChar;
                    cmdParam.ParameterName = "@state";
                    cmdParam.Value = ddlState.SelectedValue;
                    cmd.Parameters.Add(cmdParam);
                }

                if (cmdparamlist[i] == "@county")
                {
                    cmdParam = new SqlParameter();
                    cmdParam.SqlDbType = System.Data.SqlDbType.NVarChar;
                    cmdParam.ParameterName = "@county";
                    cmdParam.Value = ddlCounty.SelectedValue;
                    cmd.Parameters.Add(cmdParam);
                }
            }

            SqlDataAdapter cmdListItem = new SqlDataAdapter(cmd);
            myConnection.Open();
            DataSet dsListItem = new DataSet();
            cmdListItem.Fill(dsListItem);

            // Saved for the paging and sorting handlers. The key "DATATABLE" is shared with the
            // contact, employee and estimate task lists, so whichever list loaded last in the
            // session is read back.
            Session["DATATABLE"] = dsListItem.Tables[0];

            gvLocationList.DataSource = dsListItem;
            gvLocationList.DataBind();

            // Counts every matching row, not only the current page.
            lblLocationCount.Text = dsListItem.Tables[0].Rows.Count.ToString();
            myConnection.Close();
        }

        protected void btnSearchLocations_Click(object sender, EventArgs e)
        {
            // The company id comes from the signed-in identity, not from any form field.
            LoadLocationListData(GetRSUserIdentity().RSCompanyId);
        }

        protected void btnResetSearch_Click(object sender, EventArgs e)
        {
            // A same-URL redirect gives a fresh GET, so Page_Load refills the dropdowns and every
            // input returns to its initial state.
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Fills ddlCity with the company's distinct city values in alphabetical order. The state
        /// and county loaders differ only in column and dropdown.
        /// </summary>
        private void LoadCityDropdownList(int companyid)
        {
            SqlParameter MyParam = new SqlParameter();

            string strSQL = "select distinct city from rs_tbllocation where companyid=@companyid order by city";
            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(strSQL, myConnection);

            MyParam.SqlDbType = System.Data.SqlDbType.Int;
            MyParam.ParameterName = "@companyid";
            MyParam.Value = companyid;
            myCommand.Parameters.Add(MyParam);

            myConnection.Open();
            // With CloseConnection, closing the reader also closes the connection. DataBind reads
            // the reader's rows into list items.
            SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

            ddlCity.Items.Clear();
            ddlCity.DataSource = dr;
            ddlCity.DataTextField = "city";
            ddlCity.DataValueField = "city";
            ddlCity.DataBind();
            // Inserted after binding so the blank item with value "" sits at the top.
            // LoadLocationListData reads that value as no city filter.
            ddlCity.Items.Insert(0, new ListItem("", ""));

            myConnection.Close();
        }

        /// <summary>
        /// Same steps as the city loader, using the state column and ddlState, with the same blank
        /// top item.
        /// </summary>
        private void LoadStateDropdownList(int companyid)
        {
            SqlParameter MyParam = new SqlParameter();

            string strSQL = "select distinct state from rs_tbllocation where companyid=@companyid order by state";
            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(strSQL, myConnection);

            MyParam.SqlDbType = System.Data.SqlDbType.Int;
            MyParam.ParameterName = "@companyid";
            MyParam.Value = companyid;
            myCommand.Parameters.Add(MyParam);

            myConnection.Open();
            SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

            ddlState.Items.Clear();
            ddlState.DataSource = dr;
            ddlState.DataTextField = "state";
            ddlState.DataValueField = "state";
            ddlState.DataBind();
            ddlState.Items.Insert(0, new ListItem("", ""));

            myConnection.Close();
        }

        /// <summary>
        /// Same steps as the city loader, using the county column and ddlCounty, with the same
        /// blank top item.
        /// </summary>
        private void LoadCountyDropdownList(int companyid)
        {
            SqlParameter MyParam = new SqlParameter();

            string strSQL = "select distinct county from rs_tbllocation where companyid=@companyid order by county";
            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(strSQL, myConnection);

            MyParam.SqlDbType = System.Data.SqlDbType.Int;
            MyParam.ParameterName = "@companyid";
            MyParam.Value = companyid;
            myCommand.Parameters.Add(MyParam);

            myConnection.Open();
            SqlDataReader dr = myCommand.ExecuteReader(CommandBehavior.CloseConnection);

            ddlCounty.Items.Clear();
            ddlCounty.DataSource = dr;
            ddlCounty.DataTextField = "county";
            ddlCounty.DataValueField = "county";
            ddlCounty.DataBind();
            ddlCounty.Items.Insert(0, new ListItem("", ""));

            myConnection.Close();
        }

        protected void gvLocationList_DataBinding(object sender, EventArgs e)
        {
            RSUserIdentity RSUserInfo = GetRSUserIdentity();
            int PagePermissionCompanyId = RSUserInfo.RSCompanyId;
            // Passes this control, the user's company id and the key "LocationListControl.ascx" to
            // ApplyGridViewColumnRule. The DataBinding event fires before the grid's rows are
            // bound.
            RSCommonFunctions.ApplyGridViewColumnRule(this, PagePermissionCompanyId, "LocationListControl.ascx");
        }

        protected void btnAddLocation_Click(object sender, EventArgs e)
        {
            RSUserIdentity RSUserInfo = GetRSUserIdentity();
            int PagePermissionCompanyId = RSUserInfo.RSCompanyId;

            // Location id 0 is passed for a new location, while edit passes the selected row's id.
            // Without write permission the denial modal shows instead.
            if (RSUserInfo.RSCanWrite)
            {
                this.ucModalManageLocationControl.ShowModal(PagePermissionCompanyId, 0);
            }
            else this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void gvLocation_Edit(object sender, CommandEventArgs e)
        {
            RSUserIdentity RSUserInfo = GetRSUserIdentity();
            int PagePermissionCompanyId = RSUserInfo.RSCompanyId;

            int SelLocationId = Convert.ToInt32(e.CommandArgument.ToString());
            // Both ids must be positive; otherwise nothing opens and no message shows.
            if (PagePermissionCompanyId > 0 && SelLocationId > 0) this.ucModalManageLocationControl.ShowModal(PagePermissionCompanyId, SelLocationId);
        }

        protected void lnkViewMap_Click(object sender, CommandEventArgs e)
        {
            RSUserIdentity RSUserInfo = GetRSUserIdentity();
            int PagePermissionCompanyId = RSUserInfo.RSCompanyId;

            int SelLocationId = Convert.ToInt32(e.CommandArgument.ToString());
            // Opens the map for one location, using the company from the identity and the location
            // id from the command argument.
            if (PagePermissionCompanyId > 0 && SelLocationId > 0) this.ucModalViewMapControl.ShowMapDataByLocationID(PagePermissionCompanyId, SelLocationId);
        }

        protected void lnkViewAllOnMap_Click(object sender, EventArgs e)
        {
            RSUserIdentity RSUserInfo = GetRSUserIdentity();
            int PagePermissionCompanyId = RSUserInfo.RSCompanyId;

            // A company id of zero or less shows nothing.
            if (PagePermissionCompanyId > 0)
            {
                this.ucModalViewMapControl.ShowMapAllLocations(PagePermissionCompanyId);
            }
        }

        protected void gvLocationList_RowDeleting(object sender, GridViewDeleteEventArgs e)
        {
            RSUserIdentity RSUserInfo = GetRSUserIdentity();

            // Deleting needs both write and delete rights.
            if (RSUserInfo.RSCanWrite && RSUserInfo.RSCanDelete)
            {
                int CompanyId = RSUserInfo.RSCompanyId;
                // e.RowIndex is the row's index on the current page. DataKeys holds the key values
                // the GridView recorded for those rows from its DataKeyNames.
                int LocationId = Convert.ToInt32(this.gvLocationList.DataKeys[e.RowIndex].Value);
                DeleteLocation(CompanyId, LocationId);
            }
            else this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);

        }

        private void DeleteLocation(int companyid, int locationid)
        {
            // Non-positive ids skip both the delete and the redirect, so the page just posts back
            // unchanged.
            if (companyid > 0 && locationid > 0)
            {
                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@locationid", SqlDbType.Int, 0, ParameterDirection.Input, locationid);
                SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                // One batch of three statements. The call and contact link rows for the location
                // go first, then the location row itself. Each statement is limited to the
                // company, so a location id from another company removes nothing.
                SQLHelper.SetCommandType(cmd, System.Data.CommandType.Text, "DELETE FROM rs_tblCallLocation WHERE LocationId=@locationid AND CompanyId=@companyid; DELETE FROM rs_tblContactLocation WHERE LocationId=@locationid AND CompanyId=@companyid; DELETE FROM rs_tblLocation WHERE LocationId=@locationid AND CompanyId=@companyid;");
                SQLHelper.ExecuteScalarCmd(cmd);
                int RetVal = System.Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);

                // Reloading the same URL as a GET rebuilds the dropdowns. A deleted location's
                // city, state or county drops out of them when no other location of the company
                // uses it.
                Response.Redirect(Request.RawUrl);
            }
        }


        /// <summary>
        /// Any value other than the two cases returns an empty string, which leaves only the column
        /// name in the sort text; DataView then sorts ascending.
        /// </summary>
        private string ConvertSortDirectionToSql(SortDirection sortDirection)
        {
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
        /// Despite its name, this pages gvLocationList. It rebinds the stored Session table in its
        /// loaded order, so an earlier sort is not kept.
        /// </summary>
        protected void gvWorkOrderTasks_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvLocationList.PageIndex = e.NewPageIndex;
            gvLocationList.DataSource = Session["DATATABLE"] as DataTable;
            gvLocationList.DataBind();
        }

        protected void gvWorkOrderTasks_Sorting(object sender, System.Web.UI.WebControls.GridViewSortEventArgs e)
        {
            DataTable dt = Session["DATATABLE"] as DataTable;

            if (dt != null)
            {
                //Sort the data.
                DataView dv = new DataView(dt);
                // The direction comes from NextSortDirection for the clicked column, with
                // ViewState passed in. The sorted view is bound but not saved to Session.
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                dv.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);
                gvLocationList.DataSource = dv;
                gvLocationList.DataBind();
            }
        }
    }
}
