/*
 * Lists a company's service calls in a grid, with a search form above it. The first request fills
 * the location, status and type dropdowns and shows every call of the company. The search button
 * rebuilds the query from the filled-in fields; a call id, if given, overrides the other filters.
 * Each search stores its result table in Session["DATATABLE"], and paging and sorting rebind from
 * that table without querying again. Selecting a row opens RSCallDetail.aspx for that call.
 */
namespace priraLio.Web.RS.SYBEVAN
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Web.UI.WebControls;
    using System.Configuration;
    using priraLio.Web.RS.AppCode.Lib;

    public partial class RSViewCalls : RSBasePage
    {
        /// <summary>
        /// A new page object is built for each request, so this is 0 on every postback until a
        /// handler sets it. btnSearchCalls_Click sets it before querying.
        /// </summary>
        private int _companyid = 0;

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The grid query reads the dropdown selections. On first load each dropdown has its
            // blank first item selected, so no filter applies.
            if (!this.Page.IsPostBack)
            {
                this.InitializeNordaVioPage(string.Empty);
                this.SetRSPageHeader("Service Calls");

                RSUserIdentity rsUser = this.GetRSUserIdentity();
                _companyid = rsUser.RSCompanyId;

                this.LoadLocationDropdownList();
                this.LoadCallStatusDropdownList();
                this.LoadCallTypeDropdownList();
                this.LoadCallGridView();
            }
        }

        protected void btnAddNewServiceCall_Click(object sender, EventArgs e)
        {
            Response.Redirect("RSAddNew.aspx");
        }

        protected void gvCallList_Select(object sender, CommandEventArgs e)
        {
            // The grid's command argument carries the call id. Convert.ToInt32 throws if it is not
            // numeric.
            int callid = Convert.ToInt32(e.CommandArgument.ToString());
            Response.Redirect("RSCallDetail.aspx?callid=" + callid);
        }

        /// <summary>
        /// Load the call status Dropdown List.
        /// </summary>
        private void LoadCallStatusDropdownList()
        {
            // Selects only statuses of the CALL_CAT category for this company. The StatusId value
            // feeds the statusid filter of the grid.
            string strComm = "select statusid, StatusName from rs_tblStatus where companyid=@companyid and category='CALL_CAT' order by StatusName";
            SqlParameter sqlparam = new SqlParameter();
            SqlConnection DataConn = new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());
            SqlCommand DataComm = new SqlCommand(strComm, DataConn);
            sqlparam.SqlDbType = SqlDbType.Int;
            sqlparam.ParameterName = "@companyid";
            sqlparam.Value = _companyid;
            DataComm.Parameters.Add(sqlparam);
            DataConn.Open();
            SqlDataReader dr = DataComm.ExecuteReader(CommandBehavior.CloseConnection);
            ddlCallStatus.Items.Clear();
            ddlCallStatus.DataSource = dr;
            ddlCallStatus.DataTextField = "StatusName";
            ddlCallStatus.DataValueField = "StatusId";
            ddlCallStatus.DataBind();
            // The blank first item has an empty value, which LoadCallGridView reads as no status
            // filter. It is inserted after DataBind so the bind does not drop it.
            ddlCallStatus.Items.Insert(0, new ListItem(string.Empty, string.Empty));
            DataConn.Close();
        }       

        /// <summary>
        /// Load the location Dropdown List.
        /// </summary>
        private void LoadLocationDropdownList()
        {

            // order by 1 sorts by the view's first column. Text and value are both the Location
            // column, so the grid filter matches on location text, not an id.
            string strComm = "select * from rs_vwLocationWithCall where companyid=@companyid order by 1";
            SqlParameter sqlparam = new SqlParameter();
            SqlConnection DataConn = new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());
            SqlCommand DataComm = new SqlCommand(strComm, DataConn);
            sqlparam.SqlDbType = SqlDbType.Int;
            sqlparam.ParameterName = "@companyid";
            sqlparam.Value = _companyid;
            DataComm.Parameters.Add(sqlparam);
            DataConn.Open();
            SqlDataReader dr = DataComm.ExecuteReader(CommandBehavior.CloseConnection);
            ddlLocation.Items.Clear();
            ddlLocation.DataSource = dr;
            ddlLocation.DataTextField = "Location";
            ddlLocation.DataValueField = "Location";
            ddlLocation.DataBind();
            ddlLocation.Items.Insert(0, new ListItem(string.Empty, string.Empty));
            DataConn.Close();
        }

        /// <summary>
        /// Load the call type Dropdown List.
        /// </summary>
        private void LoadCallTypeDropdownList()
        {
            SqlParameter sqlparam = new SqlParameter();

            // Same shape as the status list, over rs_tblType. The blank first item again means no
            // type filter.
            string strComm = "select typeid, typename from rs_tblType where category='CALL_CAT' and companyid=@companyid order by typename";
            SqlConnection DataConn = new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());
            SqlCommand DataComm = new SqlCommand(strComm, DataConn);
            sqlparam.SqlDbType = SqlDbType.Int;
            sqlparam.ParameterName = "@companyid";
            sqlparam.Value = _companyid;
            DataComm.Parameters.Add(sqlparam);
            DataConn.Open();
            SqlDataReader dr = DataComm.ExecuteReader(CommandBehavior.CloseConnection);
            ddlCallType.Items.Clear();
            ddlCallType.DataSource = dr;
            ddlCallType.DataTextField = "TypeName";
            ddlCallType.DataValueField = "TypeId";
            ddlCallType.DataBind();
            ddlCallType.Items.Insert(0, new ListItem(string.Empty, string.Empty));
            DataConn.Close();
        }

        /// <summary>
        /// Load the call gridview.
        /// </summary>
        private void LoadCallGridView()
        {
            // Builds the SELECT from a fixed column list plus a WHERE clause that always filters
            // by company. A non-empty call id searches for that call alone; otherwise each
            // non-empty field adds one AND term. Each term appends its parameter name to
            // paramList, and the loop below creates the parameters named there. Example: with an
            // empty call id and a location and a status chosen, the clause is where
            // companyid=@companyid and location=@location and statusid=@statusid, with three
            // parameters.
            SqlCommand DataComm;
            // Address joins the location id, cast to varchar(6), and the location name with " - ".
            // For example, id 12 and name North give "12 - North".
            String strSql = @"select CallId, CallDt, Subject, Description, Response, CompanyId, CallTypeId, CallType, City, State, cast(LocationId as varchar(6)) + ' - ' + Location as Address , LocationId, Zip, StatusId, Status" +
            " from rs_vwCall";
            string whereClause = " where companyid=@companyid";
            List<string> paramList = new List<string>();
            paramList.Add("@companyid");

            if (this.txtCallID.Text != string.Empty) // check by CALLID first. If not check by others
            {
                whereClause += " and callid=@callid";
                paramList.Add("@callid");
            }
            else
            {
                if (this.txtDate.Text != string.Empty)
                {
                    // The date text is passed through convert style 101 (mm/dd/yyyy) and matches
                    // calldt, the call's date in rs_vwCall.
                    whereClause += " and calldt = convert (varchar(11), @calldt, 101)";
                    paramList.Add("@calldt");
                }

                if (this.ddlLocation.SelectedValue != string.Empty)
                {
                    whereClause += " and location=@location";
                    paramList.Add("@location");
                }

                if (this.ddlCallType.SelectedValue != string.Empty)
                {
                    whereClause += " and calltypeid=@calltypeid";
                    paramList.Add("@calltypeid");
                }

                if (this.ddlCallStatus.SelectedValue != string.Empty)
                {
                    whereClause += " and statusid=@statusid";
                    paramList.Add("@statusid");
                }
            }

            SqlParameter DataParam;
            SqlConnection DataConn = new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());
            DataComm = new SqlCommand(strSql + " " + whereClause + " order by callid desc", DataConn);

            // Each name in paramList matches one branch below, so the parameters follow the order
            // of the WHERE terms.
            for (int i = 0; i < paramList.Count(); i++)
            {
                if (paramList[i] == "@companyid")
                {
                    DataParam = new SqlParameter();
                    DataParam.SqlDbType = SqlDbType.Int;
                    DataParam.ParameterName = "@companyid";
                    DataParam.Value = _companyid;
                    DataComm.Parameters.Add(DataParam); // Add Company ID Parameter

                }

                if (paramList[i] == "@callid")
                {
                    DataParam = new SqlParameter();
                    DataParam.SqlDbType = SqlDbType.Int;
                    DataParam.ParameterName = "@callid";
                    // Int32.Parse throws FormatException on non-numeric call id text.
                    DataParam.Value = Int32.Parse(txtCallID.Text);
                    DataComm.Parameters.Add(DataParam); // Add Call ID Parameter
                }

                if (paramList[i] == "@calldt")
                {
                    DataParam = new SqlParameter();
                    DataParam.SqlDbType = SqlDbType.NVarChar;
                    DataParam.ParameterName = "@calldt";
                    DataParam.Value = txtDate.Text.Trim();
                    DataComm.Parameters.Add(DataParam); // Add Call Date Parameter
                }

                if (paramList[i] == "@location")
                {
                    DataParam = new SqlParameter();
                    DataParam.SqlDbType = SqlDbType.NVarChar;
                    DataParam.ParameterName = "@location";
                    DataParam.Value = ddlLocation.SelectedValue;
                    DataComm.Parameters.Add(DataParam); // Add Location Parameter
                }

                if (paramList[i] == "@calltypeid")
                {
                    DataParam = new SqlParameter();
                    DataParam.SqlDbType = SqlDbType.Int;
                    DataParam.ParameterName = "@calltypeid";
                    // The dropdown values are strings sent with SqlDbType.Int. ADO.NET converts
                    // them when the command runs.
                    DataParam.Value = ddlCallType.SelectedValue;
                    DataComm.Parameters.Add(DataParam); // Add Call Type Parameter
                }

                if (paramList[i] == "@statusid")
                {
                    DataParam = new SqlParameter();
                    DataParam.SqlDbType = SqlDbType.Int;
                    DataParam.ParameterName = "@statusid";
                    DataParam.Value = ddlCallStatus.SelectedValue;
                    DataComm.Parameters.Add(DataParam); // Add Status Parameter
                }
            }

            // Fill opens and closes a closed connection by itself. Here the connection is opened
            // first, so it stays open until the Close below.
            SqlDataAdapter da = new SqlDataAdapter(DataComm);
            DataConn.Open();
            DataSet ds = new DataSet();
            da.Fill(ds);
            // Paging and sorting read this copy rather than querying again, so they show the
            // results of the last search.
            Session["DATATABLE"] = ds.Tables[0]; // To be used on GV sorting event

            gvCallList.DataSource = ds;
            gvCallList.DataBind();
            // The label shows the total row count, not the size of the current page.
            lblCallCount.Text = ds.Tables[0].Rows.Count.ToString();

            DataConn.Close();
        }

        protected void btnSearchCalls_Click(object sender, EventArgs e)
        {
            // _companyid is read again because the field starts at 0 on postbacks.
            // LoadCallGridView then reads the search fields as posted.
            _companyid = this.GetRSUserIdentity().RSCompanyId;
            this.LoadCallGridView();
        }

        protected void btnResetSearch_Click(object sender, EventArgs e)
        {
            // Redirecting to the same URL starts a fresh GET, so Page_Load rebuilds the dropdowns
            // and lists the company's calls with blank filters.
            Response.Redirect(Request.RawUrl);
        }

        /// <summary>
        /// Ascending gives ASC and Descending gives DESC for the DataView sort string.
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

        protected void gvCallList_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // Rebinds the stored table without re-running the query. If the session copy is gone,
            // the cast gives null and the grid binds to no data.
            gvCallList.PageIndex = e.NewPageIndex;
            gvCallList.DataSource = Session["DATATABLE"] as DataTable;
            gvCallList.DataBind();
        }

        /// <summary>
        /// With no stored table, nothing happens. RSCommonFunctions.NextSortDirection chooses the
        /// direction from the view state and the column; for example, CallDt with Descending gives
        /// the sort "CallDt DESC".
        /// </summary>
        protected void gvCallList_Sorting(object sender, GridViewSortEventArgs e)
        {
            DataTable sortTable = Session["DATATABLE"] as DataTable;
            if (sortTable != null)
            {
                DataView sortView = new DataView(sortTable);
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                sortView.Sort = e.SortExpression + " " + this.ConvertSortDirectionToSql(direction);

                gvCallList.DataSource = sortView;
                gvCallList.DataBind();
            }
        }
    }
}
