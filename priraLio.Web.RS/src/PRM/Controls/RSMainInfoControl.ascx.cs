/*
 * Shows the activity history for a property or lease, grouped by activity code, and lets the user
 * add or delete history entries. LoadPropertyActivityHistory is the entry point: it stores the
 * property and lease ids in hidden fields, fills the activity-code drop-down and binds the outer
 * grid of codes. As each code row binds, it runs its own history query into a nested grid, using
 * those hidden-field ids. Saving and deleting both check the session user's rights, write to the
 * database, and then reload everything through LoadPropertyActivityHistory.
 */
using System;
using System.Configuration;
using System.Data.SqlClient;
using priraLio.Web.RS.AppCode.Lib;
using System.Web.UI.WebControls;
using System.Data;
using priraLio.Web.RS;
using priraLio.Web.RS.Controls;
using AjaxControlToolkit;

namespace priraLio.Web.RS.PRM.Controls
{
    public partial class ActivityHistoryControl : RSBaseUserControl
    {
        //===============================================================================
        //
        //Page Methods
        //
        //===============================================================================

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Nothing is loaded on the first request; the grids stay empty until
            // LoadPropertyActivityHistory is called.
            if (!Page.IsPostBack)
            {

            }
        }

        /// <summary>
        /// Reloads the whole control. It is used for the first load and again after each add or
        /// delete, so the grids match the database.
        /// </summary>
        public void LoadPropertyActivityHistory(int companyid, int propertyid, int leaseid)
        {
            // The add-activity panel is only switched on here, and only when the lease id is 0.
            if (leaseid == 0)
            {
                pnlAddActivity.Visible = true;
            }

            // These hidden fields must be set before LoadActivityCode binds the grid. The
            // row-bound handler and the add and remove handlers read the ids back from them on
            // this request and on later postbacks.
            hfLeaseID.Value = leaseid.ToString();
            hfPropertyID.Value = propertyid.ToString();

            LoadActivityCode(companyid, propertyid, leaseid);
        }

        protected void ddlHaveCost_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Any value other than exactly "Yes" hides the cost box, so the box is shown only
            // after an explicit yes.
            string value = ddlHaveCost.SelectedValue;
            txtActivityCost.Visible = false;

            if (value == "Yes")
            {
                txtActivityCost.Visible = true;
            }

        }

        /// <summary>
        /// Fills the drop-down and the outer grid for one company. It returns true only when the
        /// procedure gave at least one code row, and returns false without touching either control
        /// when companyid is 0 or negative.
        /// </summary>
        private bool LoadActivityCode(int companyid, int propertyid, int leaseid)
        {
            bool ActivityHistoryExsit = false;

            if (companyid > 0)
            {

                // The drop-down is filled from rs_tblCode on its own connection, separately from
                // the grid's procedure call.
                LoadActivityCodeDDL(companyid);

                string sql;

                sql = "EXEC rs_uspGetActivityCode @companyid, @propertyid, @leaseid";

                //our connection.

                SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

                // our command
                SqlCommand cmd = new SqlCommand(sql, connection);

              
                SqlParameter param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@companyid";
                param.Value = companyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@propertyid";
                param.Value = propertyid;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = System.Data.SqlDbType.Int;
                param.ParameterName = "@leaseid";
                param.Value = leaseid;
                cmd.Parameters.Add(param);

                // create data adapter
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // open connection
                connection.Open();
                DataSet ds = new DataSet();
                // The dataset is bound as a whole, so the grid shows the first table the procedure
                // returns.
                da.Fill(ds);
                //Binding the data
                gvActivityCode.DataSource = ds;
                // DataBind raises gvActivityCode_OnRowDataBound once per row. Each code row
                // therefore triggers its own history query before this call returns.
                gvActivityCode.DataBind();
                //close connection.
                connection.Close();

                // Rows.Count counts only data rows, not header or footer rows, so an empty result
                // leaves the flag false.
                if (gvActivityCode.Rows.Count > 0)
                {
                    ActivityHistoryExsit = true;
                }


 
            }

            return ActivityHistoryExsit;

        }


        /// <summary>
        /// Runs rs_uspGetActivityHistory for a single activity code and returns the filled DataSet.
        /// The caller binds it to that code's nested grid.
        /// </summary>
        private DataSet GetChildListDataSet(int companyid, int propertyid, int leaseid, int activitycodeid)
        {
            RSUserIdentity sessionUser = GetRSUserIdentity();

            string sql;

            sql = "exec rs_uspGetActivityHistory @companyid, @propertyid, @leaseid, @activitycodeid";

            // our connection.
            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            // our command
            SqlCommand cmd = new SqlCommand(sql, connection);

            
            SqlParameter param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@propertyid";
            param.Value = propertyid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@leaseid";
            param.Value = leaseid;
            cmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@activitycodeid";
            param.Value = activitycodeid;
            cmd.Parameters.Add(param);

            // create data adapter
            SqlDataAdapter da = new SqlDataAdapter(cmd);
            // open connection
            connection.Open();
            DataSet ds = new DataSet();
            da.Fill(ds);
            //close connection.
            connection.Close();
            // The connection is closed before returning, and the DataSet is returned already
            // filled.
            return ds;
        }


        /// <summary>
        /// Runs for every row of gvActivityCode, including header and footer. Only data rows get a
        /// nested history grid.
        /// </summary>
        protected void gvActivityCode_OnRowDataBound(object sender, GridViewRowEventArgs e)
        {
            RSUserIdentity sessionUser = GetRSUserIdentity();
            // The company id comes from the session user here, not from the value given to
            // LoadPropertyActivityHistory.
            int companyid = sessionUser.RSCompanyId;

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // Retrieve the activity history grid for the current row.
                GridView gridView1 = (GridView)e.Row.FindControl("gvActivityHistory");

                if (gridView1 != null && gridView1 != null)
                {
                    DataRowView rowView = (DataRowView)e.Row.DataItem;
                    // The code result set must have a CodeID column; it selects which history rows
                    // go under this code.
                    int activitycodeid = Convert.ToInt32(rowView["CodeID"]);

                    // The ids are parsed from the hidden fields set by
                    // LoadPropertyActivityHistory. If these ran before those fields were set,
                    // int.Parse would get an empty or stale value.
                    int propertyid = int.Parse(this.hfPropertyID.Value);
                    int leaseid = int.Parse(this.hfLeaseID.Value);

                    // Bind the activity history to the gridview.
                    gridView1.DataSource = GetChildListDataSet(companyid, propertyid, leaseid, activitycodeid);
                    gridView1.DataBind();
                }
            }
        }

        /// <summary>
        /// Rebuilds the activity-code list for the company, sorted by CodeName, with CodeID as each
        /// item's value.
        /// </summary>
        private void LoadActivityCodeDDL(int companyid)
        {
            string sql;

            sql = "SELECT * FROM rs_tblCode WHERE CompanyId=@companyid AND Category='ACTIVITY_CAT' ORDER BY CodeName ASC";

            // our connection.

            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            // our command
            SqlCommand cmd = new SqlCommand(sql, connection);

            SqlParameter param = new SqlParameter();
            param.SqlDbType = System.Data.SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            cmd.Parameters.Add(param);

            // open connection
            connection.Open();
            // CloseConnection makes the connection close when the reader is closed, in addition to
            // the explicit Close below.
            SqlDataReader dr = cmd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

            // Clearing first stops codes from piling up, because the list is rebuilt on every
            // reload.
            ddlActivityCode.Items.Clear();
            ddlActivityCode.DataSource = dr;
            ddlActivityCode.DataTextField = "CodeName";
            ddlActivityCode.DataValueField = "CodeID";
            ddlActivityCode.DataBind();
            // The placeholder is inserted after DataBind so binding does not remove it. Its value
            // "0" is what the selection handler and the post-save reset treat as "no code chosen".
            ddlActivityCode.Items.Insert(0, new ListItem("< Please select >", "0"));

            connection.Close();
        }

        /// <summary>
        /// Makes the entry fields editable and the add button usable only while a real code is
        /// selected. Choosing the "0" placeholder greys them out again.
        /// </summary>
        protected void ddlActivityCode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(ddlActivityCode.SelectedValue != "0")
            {

                txtActivityData.BackColor = System.Drawing.Color.White;
                txtActivityDate.BackColor = System.Drawing.Color.White;
                txtActivityData.ReadOnly = false;
                btnAddActivityHistory.Enabled = true;
            }
            else
            {
                txtActivityData.BackColor = System.Drawing.Color.Gainsboro;
                txtActivityDate.BackColor = System.Drawing.Color.Gainsboro;
                txtActivityData.ReadOnly = true;
                btnAddActivityHistory.Enabled = false;
            
            }
        }

        /// <summary>
        /// Saves one history entry for the chosen code, but only for users with write rights. An
        /// empty activity-data box does nothing and shows no message.
        /// </summary>
        protected void btnAddActivityHistory_Click(object sender, EventArgs e)
        {

            RSUserIdentity sessionUser = GetRSUserIdentity();

            if (sessionUser.RSCanWrite)
            {
                int companyid = sessionUser.RSCompanyId;
                int propertyid = int.Parse(this.hfPropertyID.Value);
                // The selected value is a CodeID from rs_tblCode. It is "0" only if the
                // placeholder is still chosen.
                int activitycodeid = int.Parse(ddlActivityCode.SelectedValue);
                string activitydata = txtActivityData.Text;
                string activitycost = txtActivityCost.Text;
                string activitydate = txtActivityDate.Text;



                if (activitydata.Length > 0)
                {
                    // A date left blank is the day of the entry; one that is no date is refused.
                    DateTime parsedDate;
                    if (activitydate.Length > 0 && !DateTime.TryParse(activitydate, out parsedDate))
                    {
                        this.ucModalActionMessageControl.ShowModal("Please Enter A Valid Date!", "", false);
                        return;
                    }

                    SqlCommand sqlObj = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(sqlObj, "@ReturnValue", System.Data.SqlDbType.Int, 0,
                        System.Data.ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(sqlObj, "@PropertyID", System.Data.SqlDbType.Int, 0,
                        System.Data.ParameterDirection.Input, propertyid);
                    SQLHelper.AddParamToSQLCmd(sqlObj, "@ActivityCodeID", System.Data.SqlDbType.Int, 0,
                        System.Data.ParameterDirection.Input, activitycodeid);
                    SQLHelper.AddParamToSQLCmd(sqlObj, "@ActivityData", System.Data.SqlDbType.NVarChar, 250,
                        System.Data.ParameterDirection.Input, activitydata);
                    SQLHelper.AddParamToSQLCmd(sqlObj, "@ActivityCost", System.Data.SqlDbType.Float, 0,
                        System.Data.ParameterDirection.Input, string.IsNullOrEmpty(activitycost) ? 0f : float.Parse(activitycost));
                    // When the date box is empty, @ActivityDate is left off the command completely
                    // rather than sent as null.
                    if (activitydate.Length > 0) SQLHelper.AddParamToSQLCmd(sqlObj, "@ActivityDate", System.Data.SqlDbType.DateTime, 0,
                        System.Data.ParameterDirection.Input, Convert.ToDateTime(activitydate));

                    SQLHelper.AddParamToSQLCmd(sqlObj, "@Companyid", System.Data.SqlDbType.Int, 0, 
                        System.Data.ParameterDirection.Input, companyid);
                    // The current user is sent as NVarChar(15) together with the company id.
                    SQLHelper.AddParamToSQLCmd(sqlObj, "@CurrentUser", System.Data.SqlDbType.NVarChar, 15,
                        System.Data.ParameterDirection.Input, sessionUser.RSCurrentUser);
   

                    SQLHelper.SetCommandType(sqlObj, CommandType.StoredProcedure,
                        "rs_uspSaveActivityHistory");
                    SQLHelper.ExecuteScalarCmd(sqlObj);

                    int iReturn = Convert.ToInt32(sqlObj.Parameters["@ReturnValue"].Value);
                    // Reloading rebuilds the drop-down and both grids, so the new entry appears
                    // under its code.
                    LoadPropertyActivityHistory(companyid, propertyid, int.Parse(this.hfLeaseID.Value));

                    ddlHaveCost.SelectedValue = "No";
                    txtActivityCost.Text = "0";
                    txtActivityData.Text = "";
                    txtActivityDate.Text = "";
                    // This returns the drop-down to the placeholder so the next entry starts with
                    // no code chosen. The add button is disabled to match.
                    ddlActivityCode.SelectedValue = "0";
                    btnAddActivityHistory.Enabled = false;
                }
            }
            else
                this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// Deletes one history row named by the grid command's argument. The user must have both
        /// write and delete rights.
        /// </summary>
        protected void gvActivityHistory_Remove(object sender, CommandEventArgs e)
        {
            RSUserIdentity sessionUser = GetRSUserIdentity();
            if (!(sessionUser.RSCanWrite && sessionUser.RSCanDelete))
            {
                this.ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }

            // The command argument is read as a history id. Only positive ids lead to a delete and
            // a reload.
            int activityhistoryid = Convert.ToInt32(e.CommandArgument.ToString());

            if (activityhistoryid > 0)
            {                
                int propertyid = int.Parse(this.hfPropertyID.Value);
                int leaseid = int.Parse(this.hfLeaseID.Value);

                SqlCommand sqlObj = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(sqlObj, "@ReturnValue", System.Data.SqlDbType.Int, 0,
                    System.Data.ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@ActivityHistoryID", System.Data.SqlDbType.Int, 0,
                    System.Data.ParameterDirection.Input, activityhistoryid);

                SQLHelper.AddParamToSQLCmd(sqlObj, "@Companyid", System.Data.SqlDbType.Int, 0, System.Data.ParameterDirection.Input,
                    sessionUser.RSCompanyId);
                SQLHelper.AddParamToSQLCmd(sqlObj, "@CurrentUser", System.Data.SqlDbType.NVarChar, 15,
                     System.Data.ParameterDirection.Input, sessionUser.RSCurrentUser);
       

                // The DELETE is limited by company as well as by id, so a row belonging to another
                // company is not removed.
                SQLHelper.SetCommandType(sqlObj, CommandType.Text,
                    "DELETE FROM rs_tblActivityHistory WHERE ActivityHistoryID=@ActivityHistoryID AND CompanyID=@CompanyID");
                SQLHelper.ExecuteScalarCmd(sqlObj);

                int iReturn = Convert.ToInt32(sqlObj.Parameters["@ReturnValue"].Value);

                // The reload uses the session company id and the ids kept in the hidden fields.
                LoadPropertyActivityHistory(sessionUser.RSCompanyId, propertyid, leaseid);
            }

        }

        /// <summary>
        /// Builds the current page path with the selindex query value set to activetab.
        /// </summary>
        private string RedirectToCurrentURL(string activetab)
        {
            // ParseQueryString gives an editable copy of the request's read-only query string, so
            // Set can add the key or replace an existing one.
            System.Collections.Specialized.NameValueCollection qscoll = System.Web.HttpUtility.ParseQueryString(Request.QueryString.ToString());
            qscoll.Set("selindex", activetab);

            string RURL = Request.Url.AbsolutePath;
            // For example, path "/p.aspx" with query "id=5" and activetab "2" gives
            // "/p.aspx?id=5&selindex=2".
            string qs = "?" + qscoll.ToString();
            RURL += qs;

            return RURL;
        }

    }

}
