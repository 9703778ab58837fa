/*
 * Lists the signed-in user's company employees in a paged, sortable grid and routes row actions.
 * LoadEmployeeDataList queries every employee of the given company, binds the grid and stores the
 * table in Session. The paging and sorting handlers rebind from that stored table. Edit redirects
 * to the employee page with the row's id. Add and manage-permission first check the user's write
 * permission and otherwise show a denial modal.
 */
using System.Data;
using System.Data.SqlClient;
using System;
using System.Configuration;
using System.Web.UI.WebControls;
using priraLio.Web.RS.Controls;
using priraLio.Web.RS.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class EmployeeListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void lnkManagePermission_Click(object sender, CommandEventArgs e)
        {
            // The command argument must be a numeric employee id, because Convert.ToInt32 throws
            // on other text.
            int EmployeeId = Convert.ToInt32(e.CommandArgument.ToString());
            RSUserIdentity RSUserInfo = GetRSUserIdentity();
            // Permission is checked before anything opens. The permission modal gets the company
            // from the identity and the employee id from the row.
            if (RSUserInfo.RSCanWrite)
                this.ucModalManagePermissionControl.ShowModalManagePermission(RSUserInfo.RSCompanyId, EmployeeId);
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void gvEmployee_Edit(object sender, CommandEventArgs e)
        {
            int EmployeeId = Convert.ToInt32(e.CommandArgument.ToString());

            // Ids of zero or less do nothing, leaving the user on the list.
            if (EmployeeId > 0)
                Response.Redirect("RSManageEmployee.aspx?employeeid=" + EmployeeId);
        }

        protected void btnAddNewEmployee_Click(object sender, EventArgs e)
        {
            RSUserIdentity RSUserInfo = GetRSUserIdentity();
            if (RSUserInfo.RSCanWrite)
                Response.Redirect("~/RS/SYBEVAN/RSManageEmployee.aspx?action=add");
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// Returns false when the grid shows no rows after binding, so a caller can react to an
        /// empty employee list; otherwise it returns true.
        /// </summary>
        public bool LoadEmployeeDataList(int companyid)
        {
            bool returnValue = true;
            // Only these seven columns are fetched, so any sort expression or bound field must
            // name one of them; DataView.Sort throws on an unknown column.
            string cmdText = "SELECT EmployeeId, LastName, FirstName, Email, HomePhone, CellPhone, ReportsTo FROM [rs_tblEmployee] WHERE CompanyId=@CompanyId ORDER BY LastName, FirstName";
            SqlConnection myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(cmdText, myConnection);
            SqlParameter myParam = new SqlParameter();
            myParam.SqlDbType = System.Data.SqlDbType.Int;
            myParam.ParameterName = "@companyid";
            myParam.Value = companyid;
            myCommand.Parameters.Add(myParam);
            SqlDataAdapter myDataAdapter = new SqlDataAdapter(myCommand);
            myConnection.Open();
            DataSet myDatSet = new DataSet();
            myDataAdapter.Fill(myDatSet);
            gvEmployeeList.DataSource = myDatSet;
            gvEmployeeList.DataBind();
            // Stored after binding so paging and sorting can rebind without another query. The
            // same key is written by the other list controls, so the last loaded table is the one
            // held.
            Session["DATATABLE"] = myDatSet.Tables[0];
            myConnection.Close();

            if (gvEmployeeList.Rows.Count == 0)
            {
                returnValue = false;
                return returnValue;
            }

            return returnValue;
        }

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

        protected void gvEmployeeList_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvEmployeeList.PageIndex = e.NewPageIndex;
            // The DataSource has to be set again on each postback because the GridView does not
            // keep it between requests. The stored table is used in its loaded order, so an
            // earlier sort is not reapplied.
            gvEmployeeList.DataSource = Session["DATATABLE"] as DataTable;
            gvEmployeeList.DataBind();
        }

        protected void gvEmployeeList_Sorting(object sender, GridViewSortEventArgs e)
        {
            DataTable dt = Session["DATATABLE"] as DataTable;

            if (dt != null)
            {
                //Sort the data.
                DataView dv = new DataView(dt);
                // The direction comes from NextSortDirection for the clicked column, with
                // ViewState passed in. The sorted view is bound but not stored.
                SortDirection direction = RSCommonFunctions.NextSortDirection(ViewState, e.SortExpression);
                dv.Sort = e.SortExpression + " " + ConvertSortDirectionToSql(direction);
                gvEmployeeList.DataSource = dv;
                gvEmployeeList.DataBind();
            }
        }
    }
}
