/*
 * Shows the estimates of one location in a grid and sends the grid and button commands on to other
 * pages. A host calls LoadLocationEstimateListByID, which queries the estimates for a company and
 * location, binds them to the grid and stores the location id in a hidden field.
 * btnAddEstimate_Click later reads that field on a postback to build its redirect. Selecting a row
 * or viewing its report redirects with the estimate id taken from the command argument. Deleting a
 * row checks write and delete rights, removes the estimate and its tasks, and shows a modal
 * message that sends the user back to tab 3.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using System.Data.SqlClient;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.SYBEVAN.Controls
{
    /// <summary>
    /// Lists the estimates of a location.
    /// </summary>
    public partial class LocationEstimateListControl : RSBaseUserControl
    {

        protected void Page_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Redirects only when the user has a positive company id and the command argument parses
        /// to a positive id; Convert.ToInt32 throws on a non-numeric argument.
        /// </summary>
        protected void lnkViewEstimateReport_Click(object sender, CommandEventArgs e)
        {
            //get userInfo
            RSUserIdentity rsIdentity = GetRSUserIdentity();
            int userCompanyId = rsIdentity.RSCompanyId;

            //view report parameter
            int pEstimateId = Convert.ToInt32(e.CommandArgument.ToString());
            if (userCompanyId > 0 && pEstimateId > 0)
            {
                Response.Redirect("RSEstimateReport.aspx?estimateid=" + pEstimateId);
            }
        }

        /// <summary>
        /// Rebuilds the current path with its query string, replacing tabindex or adding it if
        /// absent; for example /x.aspx?locationid=7&amp;tabindex=1 with activetab 3 gives
        /// /x.aspx?locationid=7&amp;tabindex=3.
        /// </summary>
        private string GetRedirectURL(int activetab)
        {
            // Parsing a copy gives a writable collection, since Request.QueryString itself is
            // read-only.
            NameValueCollection queries = System.Web.HttpUtility.ParseQueryString(Request.QueryString.ToString());
            queries.Set("tabindex", activetab.ToString());
            string url = this.Request.Url.AbsolutePath;
            string new_querystring = "?" + queries.ToString();
            return url + new_querystring;
        }

        protected void gvEstimate_Select(object sender, CommandEventArgs e)
        {
            //get userInfo
            RSUserIdentity rsIdentity = GetRSUserIdentity();
            int userCompanyId = rsIdentity.RSCompanyId;

            //check selected value
            int estimateid = Convert.ToInt32(e.CommandArgument.ToString());
                        
            // This target starts with ~, so it resolves from the application root rather than from
            // the hosting page's folder.
            if (userCompanyId > 0 && estimateid > 0) Response.Redirect("~/RS/SYBEVAN/RSEstimateDetail.aspx?Estimateid=" + estimateid.ToString());
        }

        public void LoadLocationEstimateListByID(int companyid, int locationid)
        {
            // The location is kept on the page so that btnAddEstimate_Click can read it on a later
            // postback.
            this.hfLocationId.Value = locationid.ToString();

            // The subselects turn the type and status ids into names, and the rows sort by start
            // date ascending, then by end date descending.
            string sql = "SELECT p.EstimateId,p.WorkOrderName,p.Description,p.Response,p.StartDT,p.EndDT,(select t.typename from rs_tblType t where t.typeid=p.WorkOrderTypeId) as WorkOrderType,"
                + "(select s.statusname from rs_tblStatus s where s.statusid=p.Estimatestatusid) as Status,p.ProjectId,"              
                + "p.LocationId,p.CompanyId, p.IsRolledIntoWorkOrder "
                + "FROM rs_tblEstimate p where p.CompanyId=@CompanyId and p.LocationId=@LocationId order by p.startdt, p.enddt desc";

            SqlConnection conn = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand myCommand = new SqlCommand(sql, conn);

            SqlParameter paran;

            paran = new SqlParameter();
            paran.SqlDbType = SqlDbType.Int;
            paran.ParameterName = "@companyid";
            paran.Value = companyid;
            myCommand.Parameters.Add(paran);

            paran = new SqlParameter();
            paran.SqlDbType = SqlDbType.Int;
            paran.ParameterName = "@locationid";
            paran.Value = locationid;
            myCommand.Parameters.Add(paran);

            SqlDataAdapter daProject = new SqlDataAdapter(myCommand);
            conn.Open();
            DataSet dsLocation = new DataSet();
            // Fill reads every matching row into a single table, which the grid binds to through
            // the DataSet.
            daProject.Fill(dsLocation);

            this.gvLocationEstimateList.DataSource = dsLocation;
            this.gvLocationEstimateList.DataBind();
            conn.Close();      
        }

        protected void gvEstimate_Delete(object sender, CommandEventArgs e)
        {
            //get userInfo
            RSUserIdentity rsIdentity = GetRSUserIdentity();

            // Deleting needs both the write right and the delete right; a user who lacks either
            // one gets the refusal message instead.
            if (rsIdentity.RSCanWrite == true && rsIdentity.RSCanDelete == true)
            {
                int userCompanyId = rsIdentity.RSCompanyId;

                int estimateid = Convert.ToInt32(e.CommandArgument.ToString());

                // When RemoveEstimate returns false, for a non-positive company or estimate id, no
                // message is shown at all.
                if (RemoveEstimate(userCompanyId, estimateid))
                {                                  
                    // The 3 becomes the tabindex in the URL the modal carries after the message.
                    ucModalActionMessageControl.ShowModal("Estimate deleted succesfully!", GetRedirectURL(3), true);
                }
            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        /// <summary>
        /// Returns true once the delete batch has run for positive ids, and false without touching
        /// the database otherwise; the return value read after execution does not change the
        /// result.
        /// </summary>
        private bool RemoveEstimate(int companyid, int Estimateid)
        {
            bool bDeleted = false;
            if (companyid > 0 && Estimateid > 0)
            {

                SqlCommand cmdDelete = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmdDelete, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmdDelete, "@Estimateid", SqlDbType.Int, 0, ParameterDirection.Input, Estimateid);
                SQLHelper.AddParamToSQLCmd(cmdDelete, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);
                // The estimate's task rows are deleted before the estimate row, in the same batch,
                // so no task rows remain for a removed estimate; both statements also match the
                // company id, so an estimate id from another company deletes nothing.
                SQLHelper.SetCommandType(cmdDelete, CommandType.Text,
                    "DELETE FROM rs_tblEstimateTask WHERE Estimateid=@Estimateid AND companyid=@companyid; DELETE FROM rs_tblEstimate WHERE Estimateid=@Estimateid AND  CompanyId=@companyid");
                SQLHelper.ExecuteScalarCmd(cmdDelete);
                int sp_result = Convert.ToInt32(cmdDelete.Parameters["@ReturnValue"].Value);

                bDeleted = true;
            }
            return bDeleted;
        }

        protected void btnAddEstimate_Click(object sender, EventArgs e)
        {
            //get userINfo
            RSUserIdentity rsIdentity = GetRSUserIdentity();

            if (rsIdentity.RSCanWrite == true)
            {
                int userCompanyId = rsIdentity.RSCompanyId;

                int locationId = 0;
                // The field is empty if LoadLocationEstimateListByID has not run for this page;
                // locationId then stays 0 and no redirect happens.
                if (!String.IsNullOrEmpty(hfLocationId.Value)) locationId = Convert.ToInt32(hfLocationId.Value);

                if (userCompanyId > 0 && locationId > 0)
                {                    
                    Response.Redirect("RSManageEstimate.aspx?action=add&locationid=" + locationId);
                }
            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }
    }
}
