/*
 * Lists work-order issues in a grid and lets the user add, edit or delete them through shared
 * modal controls. It has two modes. LoadWorkOrderIssueListByAll shows every issue of a company
 * with a status filter. LoadWorkOrderIssueListByID shows one work order's issues and stores that
 * work order id in a hidden field, which the add and edit handlers read back on later post-backs.
 * Write and delete rights from the current RS identity decide whether adding and deleting go
 * ahead, and refusals are reported through the action-message modal.
 */
using System;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.AppCode.Lib;
using System.Data.SqlClient;
using System.Data;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    public partial class WorkOrderIssueListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }

        protected void btnAddIssues_Click(object sender, EventArgs e)
        {
            RSUserIdentity myrsuseridentity = GetRSUserIdentity();

            if (myrsuseridentity.RSCanWrite)
            {
                int companyid = myrsuseridentity.RSCompanyId;
                // Only LoadWorkOrderIssueListByID sets the hidden field; when it is empty the id
                // is 0 and no add dialog opens.
                int workorderid = hfWorkOrderId.Value == "" ? 0 : Convert.ToInt32(hfWorkOrderId.Value);

                if (companyid > 0 && workorderid > 0)
                    ucModalWorkOrderIssueControl.ShowModal(companyid, workorderid, 0);  // with issueid=0 to add a new Issue
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!","", false);
        }

        public void LoadWorkOrderIssueListByAll(int companyid, string sql_and = "")
        {
            // In this mode the status filter is shown and adding is hidden, since hfWorkOrderId is
            // not set here and the add handler would have no work order to use.
            lblIssue.Text = "Status";
            ddlIssueStatus.Visible = true;
            btnAddIssues.Visible = false;

            sql_and = sql_and.Trim();

            // The dropdown is filled and reset only on the first request, so on post-backs it
            // keeps the status the user just picked, which ddlIssueStatus_SelectedIndexChanged
            // passes back in as the filter.
            if (!this.Page.IsPostBack)
            {
                RSDataLookupLoader.LoadStatusDDL(companyid, "ISSUE_CAT", ddlIssueStatus, "All", "0"); // set value "0" for "All" option                                
                ddlIssueStatus.SelectedValue = "0";
            }

            // sql_and goes between the company condition and ORDER BY; for status 3 the WHERE
            // clause becomes i.CompanyId=@companyid AND StatusId=3, and an empty filter leaves
            // only the company condition.
            string sql = "SELECT i.IssueId, i.IssueName, i.Description, i.Response, i.IssueDT, i.AssignTo, i.WorkOrderId, i.LocationId, i.StatusId, i.CompanyId, " +
                         " (SELECT s.StatusName FROM rs_tblStatus s " +
                         " WHERE s.StatusId=i.statusid AND s.category='ISSUE_CAT' AND s.CompanyId=@companyid) as Status" +
                         " FROM rs_tblIssue i WHERE i.CompanyId=@companyid " + sql_and + " ORDER BY i.IssueDT DESC";

            SqlCommand myc_sqlcmd;
            SqlParameter myc_param;
            SqlConnection myc_conn;

            myc_conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            
            myc_sqlcmd = new SqlCommand(sql, myc_conn);

            myc_param = new SqlParameter();
            myc_param.SqlDbType = SqlDbType.Int;
            myc_param.ParameterName = "@companyid";
            myc_param.Value = companyid;
            myc_sqlcmd.Parameters.Add(myc_param);

            SqlDataAdapter da = new SqlDataAdapter(myc_sqlcmd);
            myc_conn.Open();
            DataSet dt = new DataSet();
            // The grid binds to the first table of the filled DataSet, with the newest IssueDT
            // first.
            da.Fill(dt);
            gvWorkOrderIssueList.DataSource = dt;
            gvWorkOrderIssueList.DataBind();
            myc_conn.Close();
        }

        public void LoadWorkOrderIssueListByID(int companyid, int WorkOrderid)
        {
            btnAddIssues.Visible = true;
            lblIssue.Text = "WorkOrder Issues List";

            // Storing the work order id here lets the add and edit handlers find it after a
            // post-back.
            hfWorkOrderId.Value = WorkOrderid.ToString();

            string sql = "SELECT i.IssueId,i.IssueName,i.Description,i.Response,i.IssueDT,i.AssignTo,i.StatusId,i.WorkOrderId,i.LocationId,i.CompanyId, " +
                         " (select s.statusname from rs_tblStatus s where s.statusid=i.statusid) as Status" +
                         " FROM rs_tblIssue i WHERE i.workorderid=@WorkOrderId AND i.CompanyId=@CompanyId ORDER BY i.IssueDT DESC";

            SqlCommand myc_sqlcmd;
            SqlParameter myc_param;
            SqlConnection myc_conn;

            myc_conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            
            myc_sqlcmd = new SqlCommand(sql, myc_conn);

            myc_param = new SqlParameter();
            myc_param.SqlDbType = SqlDbType.Int;
            myc_param.ParameterName = "@companyid";
            myc_param.Value = companyid;
            myc_sqlcmd.Parameters.Add(myc_param);
            
            myc_param = new SqlParameter();
            myc_param.SqlDbType = SqlDbType.Int;
            myc_param.ParameterName = "@WorkOrderid";
            myc_param.Value = WorkOrderid;
            myc_sqlcmd.Parameters.Add(myc_param);

            SqlDataAdapter da = new SqlDataAdapter(myc_sqlcmd);
            myc_conn.Open();
            DataSet dt = new DataSet();
            da.Fill(dt);
            gvWorkOrderIssueList.DataSource = dt;
            gvWorkOrderIssueList.DataBind();
            myc_conn.Close();
        }

        protected void gvWorkOrderIssue_Edit(object sender, CommandEventArgs e)
        {
            RSUserIdentity myrsuseridentity = GetRSUserIdentity();

            int companyid = myrsuseridentity.RSCompanyId;
            // The command argument must be the numeric issue id; anything else makes
            // Convert.ToInt32 throw.
            int issueid = Convert.ToInt32(e.CommandArgument.ToString());
            int workorderid = hfWorkOrderId.Value == "" ? 0 : Convert.ToInt32(hfWorkOrderId.Value);

            // In the company-wide mode the hidden field is empty, so the work order is looked up
            // from the issue instead.
            if (workorderid == 0)
                workorderid = RSSBMCommonFunctions.GetWorkOrderIDByIssueID(companyid, issueid);

            if (companyid > 0 && workorderid > 0 && issueid > 0)
                ucModalWorkOrderIssueControl.ShowModal(companyid, workorderid, issueid);  
            
        }

        protected void gvWorkOrderIssue_Delete(object sender, CommandEventArgs e)
        {
            RSUserIdentity myrsuseridentity = GetRSUserIdentity();

            if (myrsuseridentity.RSCanWrite && myrsuseridentity.RSCanDelete)
            {
                int companyid = myrsuseridentity.RSCompanyId;
                int issueid = Convert.ToInt32(e.CommandArgument.ToString());

                if (companyid > 0 && issueid>0)
                {
                    // Matching on companyid as well limits the delete to issues of the current
                    // company.
                    string sql = "DELETE FROM rs_tblIssue WHERE issueid=@issueid AND companyid=@companyid";
                    SqlCommand myc_sqlcmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@issueid", SqlDbType.Int, 0, ParameterDirection.Input, issueid);
                    SQLHelper.AddParamToSQLCmd(myc_sqlcmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                    SQLHelper.SetCommandType(myc_sqlcmd, CommandType.Text, sql);
                    SQLHelper.ExecuteScalarCmd(myc_sqlcmd);

                    int db_res = Convert.ToInt32(myc_sqlcmd.Parameters["@ReturnValue"].Value);

                    // Passing Request.RawUrl makes the OK button reload the current page, so the
                    // grid is rebuilt without the deleted issue.
                    ucModalActionMessageControl.ShowModal("Issue deleted successfully.", Request.RawUrl);

                }
            }
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        protected void ddlIssueStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            RSUserIdentity myrsuseridentity = GetRSUserIdentity();
            int companyid = myrsuseridentity.RSCompanyId;
            string sql_filter = "";
            // The value 0 is the All option added when the dropdown was loaded; only a positive
            // status id adds a filter.
            int issuestatus = Convert.ToInt32(ddlIssueStatus.SelectedValue);

            if (issuestatus > 0)
                sql_filter = "AND StatusId=" + issuestatus;

            LoadWorkOrderIssueListByAll(companyid, sql_filter);
        }

    }
}
