/*
 * Lists a company's owners in a grid, each row holding a nested grid of the properties linked to
 * that owner, and routes the add, edit and unlink actions. btnSearchOwner_Click passes the name
 * boxes to LoadOwners, whose query treats an empty name as no filter. Binding the owner grid fires
 * gvOwners_OnRowDataBound once per owner row, and that runs a second query for the owner's
 * properties. Owner add and edit open the owner modal, property add and edit redirect to other
 * pages, and unlinking a property clears its OwnerID before the list reloads without name filters.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.PRM.Controls
{
    public partial class OwnerListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
            }
        }

        protected void btnSearchOwner_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            string lastname = txtOwnerLastName.Text;
            string firstname = txtOwnerFirstName.Text;

            // Blank boxes leave that name unfiltered, so searching with both boxes empty lists
            // every owner of the company.
            this.LoadOwners(rsuser.RSCompanyId, firstname, lastname);
        }

        protected void btnAddOwner_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            // Owner id 0 opens the modal for a new owner.
            this.ucModalOwnerControl.ShowModal(rsuser.RSCompanyId, 0);
        }

        protected void gvOwner_Edit(object sender, CommandEventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            // CommandArgument carries the owner id from the grid row; a non-numeric value throws
            // here.
            int ownerid = Convert.ToInt32(e.CommandArgument.ToString());

            this.ucModalOwnerControl.ShowModal(rsuser.RSCompanyId, ownerid);
        }

        public bool LoadOwners(int companyid, string firstname = "", string lastname = "")
        {
            bool bRet = false;

            // A company id of zero or less runs no query, leaves the grid as it was and returns
            // false.
            if (companyid > 0)
            {
                // Each name matches exactly when given and is ignored when empty. A null middle
                // name adds nothing, so first Ann, last Lee shows as "Ann Lee", and middle name B
                // gives "Ann B Lee".
                string sSQL = "select ownerid, firstname + ' ' + isnull(middlename + ' ', '') + lastname as ownername from rs_tblowner where (firstname=@firstname or @firstname='') and (lastname=@lastname or @lastname='') and companyid=@companyid";

                SqlConnection sqMyConn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

                SqlCommand sqCmd = new SqlCommand(sSQL, sqMyConn);

                SqlParameter sqParam = new SqlParameter();
                sqParam.SqlDbType = SqlDbType.Int;
                sqParam.ParameterName = "@companyid";
                sqParam.Value = companyid;
                sqCmd.Parameters.Add(sqParam);

                sqParam = new SqlParameter();
                sqParam.SqlDbType = SqlDbType.NVarChar;
                sqParam.ParameterName = "@lastname";
                sqParam.Value = lastname;
                sqCmd.Parameters.Add(sqParam);

                sqParam = new SqlParameter();
                sqParam.SqlDbType = SqlDbType.NVarChar;
                sqParam.ParameterName = "@firstname";
                sqParam.Value = firstname;
                sqCmd.Parameters.Add(sqParam);

                SqlDataAdapter sqAdpt = new SqlDataAdapter(sqCmd);

                sqMyConn.Open();
                DataSet dt = new DataSet();

                sqAdpt.Fill(dt);
                
                // Binding here raises gvOwners_OnRowDataBound for each row, so each owner costs
                // one more query for its properties.
                gvOwners.DataSource = dt;
                gvOwners.DataBind();

                sqMyConn.Close();

                // The result tells whether any owner matched, not whether the query ran.
                if (gvOwners.Rows.Count > 0)
                {
                    bRet = true;
                }
            }

            return bRet;
        }

        DataSet GetChildListDataSet(int companyid, int ownerid)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();

            // Only this owner's properties within the same company are returned.
            string sSQL = "select propertyid, street + ' ' + city + ' ' + state + ' ' + zip + ' ' + country as propertylocation, audit_createdt from rs_tblproperty where ownerid=@ownerid and companyid=@companyid";

            SqlConnection sqMyConn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            SqlCommand sqCmd = new SqlCommand(sSQL, sqMyConn);

            SqlParameter sqParam = new SqlParameter();
            sqParam.SqlDbType = SqlDbType.Int;
            sqParam.ParameterName = "@companyid";
            sqParam.Value = companyid;
            sqCmd.Parameters.Add(sqParam);

            sqParam = new SqlParameter();
            sqParam.SqlDbType = SqlDbType.Int;
            sqParam.ParameterName = "@ownerid";
            sqParam.Value = ownerid;
            sqCmd.Parameters.Add(sqParam);

            SqlDataAdapter sqAdpt = new SqlDataAdapter(sqCmd);

            sqMyConn.Open();
            DataSet dt = new DataSet();

            sqAdpt.Fill(dt);

            sqMyConn.Close();
            return dt;
        }

        protected void gvOwners_OnRowDataBound(Object sender, GridViewRowEventArgs e)
        {

            RSUserIdentity rsuser = GetRSUserIdentity();
            int companyId = rsuser.RSCompanyId;

            // Header, footer and pager rows carry no data item and are skipped.
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                // gvProperty is a grid inside each owner row's template; a row without one gets no
                // property list.
                GridView gv = (GridView)e.Row.FindControl("gvProperty");

                if (gv != null && gv != null)
                {
                    DataRowView d = (DataRowView)e.Row.DataItem;
                    // The query names the column ownerid, and lookup by column name ignores case,
                    // so "OwnerID" finds it.
                    int ownerid = Convert.ToInt32(d["OwnerID"]);
                    gv.DataSource = this.GetChildListDataSet(companyId, ownerid);
                    gv.DataBind();
                }
            }
        }

        protected void gvProperty_Add(object sender, CommandEventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            int ownerid = Convert.ToInt32(e.CommandArgument.ToString());

            // Ids of zero or less do nothing; otherwise the owner id travels in the query string.
            if (ownerid > 0)
            {
                Response.Redirect("RSPropertyWithoutOwner.aspx?ownerid=" + ownerid);
            }
        }

        protected void gvProperty_Edit(object sender, CommandEventArgs e)
        {
            int propID = Convert.ToInt32(e.CommandArgument.ToString());
            
            // Ids of zero or less are ignored; others go to the detail page.
            if (propID > 0)   Response.Redirect("RSPropertyDetail.aspx?propid=" + propID);
        }

        protected void gvProperty_Remove(object sender, CommandEventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            int propID = Convert.ToInt32(e.CommandArgument.ToString());

            // Without write permission the modal reports the refusal and nothing changes.
            if (!rsuser.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }
            if (propID > 0)
            {
                SqlCommand sqMyCmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@PropertyID", SqlDbType.Int, 0, ParameterDirection.Input, propID);
                SQLHelper.AddParamToSQLCmd(sqMyCmd, "@Companyid", SqlDbType.Int, 0, ParameterDirection.Input, rsuser.RSCompanyId);

                // The property row is kept and only unlinked from its owner, within the user's
                // company.
                SQLHelper.SetCommandType(sqMyCmd, CommandType.Text, "UPDATE rs_tblProperty SET OwnerID=NULL WHERE PropertyID=@PropertyID AND CompanyID=@CompanyID");

                SQLHelper.ExecuteScalarCmd(sqMyCmd);
                int iRetVal = Convert.ToInt32(sqMyCmd.Parameters["@ReturnValue"].Value);

                // Reloading with no name arguments drops any search filter, so every owner of the
                // company is listed after removal.
                this.LoadOwners(rsuser.RSCompanyId);
            }
        }
    }
}
