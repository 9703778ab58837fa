/*
 * Lists the employees of one company in a GridView and sends each row command to an edit page, a
 * property list or a permission modal. LoadEmployeeList or LoadLicEmployeeList must run first.
 * Each one fills the grid and stores the query's first DataTable in Session["DATATABLE"], and the
 * paging and sorting handlers rebind from that copy without querying again. Actions that need
 * write access check RSCanWrite on the current RS identity. Without it they show the same
 * no-permission message through the modal message control. Each row command carries the employee
 * id as its CommandArgument.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.PRM.Controls
{
    public class EmployeeListManagePermissionControl : RSBaseUserControl
    {
        protected Button btnAddNew;
        protected GridView gvEmployeeList;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;
        protected priraLio.Web.RS.Controls.ModalManagePermissionControl ucModalManagePermissionControl;

        #region Event Handlers
        protected void Page_Load(object sender, EventArgs e)
        {


        }

        /// <summary>
        /// Handles a row command from a grid link. CommandArgument must be an integer employee id,
        /// or Convert.ToInt32 throws. With write rights, the permission modal opens scoped to the
        /// signed-in user's company, not to any company taken from the row.
        /// </summary>
        protected void lnkManagePermission_Click(object sender, CommandEventArgs e)
        {
            int employeeid = Convert.ToInt32(e.CommandArgument.ToString());

            RSUserIdentity rsCurrentUser = GetRSUserIdentity();
            if (rsCurrentUser.RSCanWrite)
                ucModalManagePermissionControl.ShowModalManagePermission(rsCurrentUser.RSCompanyId, employeeid);
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// An id of zero or below does nothing. A positive id such as 17 redirects to
        /// RSViewPropertyList.aspx?manid=17, a path relative to the current page.
        /// </summary>
        protected void lnkViewProperties_Click(object sender, CommandEventArgs e)
        {
            int employeeid = Convert.ToInt32(e.CommandArgument.ToString());
            if (employeeid > 0)
                Response.Redirect("RSViewPropertyList.aspx?manid=" + employeeid);
        }

        /// <summary>
        /// Works like the property link: only a positive id redirects, here to the detail page with
        /// EmployeeID set.
        /// </summary>
        protected void gvEmployee_Edit(object sender, CommandEventArgs e)
        {
            int myLicEmployeeId = Convert.ToInt32(e.CommandArgument.ToString());

            if (myLicEmployeeId > 0)
                Response.Redirect("RSEmployeeDetail.aspx?EmployeeID=" + myLicEmployeeId);
        }

        /// <summary>
        /// The detail page is told to add only through action=add, so no employee id is passed.
        /// </summary>
        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsCurrentUser = GetRSUserIdentity();

            if (rsCurrentUser.RSCanWrite)
                Response.Redirect("~/RS/PRM/RSEmployeeDetail.aspx?action=add");
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);        
        }
        #endregion Event Handlers


        #region Methods

        /// <summary>
        /// Loads only the company's employees flagged IsLicEmployee=1, binds them to the grid and
        /// returns whether the grid ended up with any rows.
        /// </summary>
        public Boolean LoadLicEmployeeList(int companyid)
        {
            Boolean hasrecords = true;

            SqlCommand myCommand;
            SqlParameter myParam;

            string sql = "SELECT [EmployeeID],[ReportsTo],[FirstName],[MiddleName],[LastName],[HomePhone],[CellPhone],[City],[State],[Email],[Photo],[PhotoPath],[EnableLogin],[IsLicEmployee],[CompanyID] FROM [dbo].[rs_tblEmployee] WHERE CompanyID=@CompanyID AND IsLicEmployee=1";

            // The name of the connection-string entry comes from GetRSCompanyConnectionString, so
            // the database used follows that lookup rather than a fixed name.
            SqlConnection myConn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            myCommand = new SqlCommand(sql, myConn);

            myParam = new SqlParameter();
            myParam.SqlDbType = System.Data.SqlDbType.Int;
            myParam.ParameterName = "@companyid";
            myParam.Value = companyid;
            myCommand.Parameters.Add(myParam);

            SqlDataAdapter myadapter = new SqlDataAdapter(myCommand);

            myConn.Open();

            DataSet myDataSetSource = new DataSet();
            myadapter.Fill(myDataSetSource);

            // The table is cached so paging and sorting can rebind without a query. Both loaders
            // write the same key, so whichever loaded last decides what later pages and sorts
            // show.
            Session["DATATABLE"] = myDataSetSource.Tables[0];

            gvEmployeeList.DataSource = myDataSetSource;
            gvEmployeeList.DataBind();

            myConn.Close();

            // Rows.Count reflects only the rows bound on the current page. An empty result gives
            // 0, and the method returns false.
            if (gvEmployeeList.Rows.Count == 0)
            {
                hasrecords = false;
                return hasrecords;
            }
            else
                return hasrecords;
        }

        /// <summary>
        /// Loads every employee of the company and adds an uplineleader column. It holds first
        /// name, a space and last name of the employee whose id matches ReportsTo, and is NULL when
        /// no employee matches.
        /// </summary>
        public Boolean LoadEmployeeList(int companyid)
        {
            Boolean hasrecords = true;

            SqlCommand myCommand;
            SqlParameter myParam;    

            string sql = "SELECT e.*, (SELECT a.firstname + ' ' + a.lastname FROM rs_tblEmployee a WHERE a.EmployeeId=e.ReportsTo) as uplineleader FROM [dbo].[rs_tblEmployee] e WHERE e.CompanyID=@CompanyID";

            SqlConnection myConn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            myCommand = new SqlCommand(sql, myConn);

            myParam = new SqlParameter();
            myParam.SqlDbType = System.Data.SqlDbType.Int;
            myParam.ParameterName = "@companyid";
            myParam.Value = companyid;
            myCommand.Parameters.Add(myParam);

            SqlDataAdapter myadapter = new SqlDataAdapter(myCommand);

            myConn.Open();

            DataSet myDataSetSource = new DataSet();
            myadapter.Fill(myDataSetSource);


            Session["DATATABLE"] = myDataSetSource.Tables[0];


            gvEmployeeList.DataSource = myDataSetSource;
            gvEmployeeList.DataBind();

            myConn.Close();

            if (gvEmployeeList.Rows.Count == 0)
            {
                hasrecords = false;
                return hasrecords;
            }
            else
                return hasrecords;
            
        }
        #endregion Methods

        #region Paging_Sorting

        /// <summary>
        /// Maps the grid's SortDirection to the keyword DataView.Sort expects. Any other value
        /// leaves an empty string, so the sort string is the bare column name and DataView sorts
        /// ascending.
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
        /// Rebinds from the session copy instead of the database. If the entry is missing or is not
        /// a DataTable, the as cast yields null and the grid binds to null.
        /// </summary>
        protected void gvEmployeeList_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvEmployeeList.PageIndex = e.NewPageIndex;
            gvEmployeeList.DataSource = Session["DATATABLE"] as DataTable;
            gvEmployeeList.DataBind();
        }
        /// <summary>
        /// The direction comes from RSCommonFunctions.NextSortDirection, given ViewState and the
        /// clicked column. For example, column LastName with Descending gives the sort string
        /// "LastName DESC". A missing session table leaves the grid unchanged.
        /// </summary>
        protected void gvEmployeeList_Sorting(object sender, GridViewSortEventArgs e)
        {
            DataTable dt = Session["DATATABLE"] as DataTable;
            if (dt != null)
            {
                //Sort the data.
                DataView dv = new DataView(dt);
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                dv.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);
                gvEmployeeList.DataSource = dv;
                gvEmployeeList.DataBind();
            }
        }
        #endregion
    }
}
