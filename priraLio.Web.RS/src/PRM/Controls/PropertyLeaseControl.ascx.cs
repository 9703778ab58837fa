/*
 * Lists a property's leases in a grid and drives the lease detail panes. LoadPropertyLeases runs a
 * stored procedure for the company and property, binds the result, and keeps the property ID in a
 * hidden field that every handler parses later. Selecting a grid row shows the detail accordion
 * and loads tenants, activity history and charges for the chosen lease detail. The edit link and
 * the create button both open the rental agreement modal. The handlers take the company from the
 * signed-in user, not from the companyid given to the loader.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.PRM.Controls
{
    public partial class PropertyLeaseControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// The command argument is parsed as the lease ID; int.Parse on hfPropertyID throws if
        /// LoadPropertyLeases has not filled it.
        /// </summary>
        protected void lnkEditLease_Select(object sender, CommandEventArgs e)
        {
            RSUserIdentity rsui = GetRSUserIdentity();
            int propertyid = int.Parse(hfPropertyID.Value);
            int leaseid = Convert.ToInt32(e.CommandArgument.ToString());
            ucModalRentalAgreementControl.ShowModal(rsui.RSCompanyId, propertyid, leaseid);
            
        }

        /// <summary>
        /// Returns true only when the bound grid has at least one row; an empty result returns
        /// false.
        /// </summary>
        public bool LoadPropertyLeases(int companyid, int propertyid)
        {
            bool success = false;
            hfPropertyID.Value = propertyid.ToString();
            // The procedure receives the two values by position, company first and property
            // second.
            string leasesQuery = "EXEC rs_uspGetPropertyLeases @CompanyID, @PropertyID";
            SqlCommand leasesCmd;
            SqlParameter param;

            SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            leasesCmd = new SqlCommand(leasesQuery, cn);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            leasesCmd.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@propertyid";
            param.Value = propertyid;
            leasesCmd.Parameters.Add(param);

            SqlDataAdapter da = new SqlDataAdapter(leasesCmd);

            // Fill leaves an already open connection open, so the explicit Close below is what
            // releases it.
            cn.Open();
            DataSet ds = new DataSet();
            da.Fill(ds);
            gvPropertyLeases.DataSource = ds;
            gvPropertyLeases.DataBind();
            if (gvPropertyLeases.Rows.Count > 0)
            {
                success = true;
            }
            cn.Close();
            return success;
        }

        protected void btnCreateRentalAgreement_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsui = GetRSUserIdentity();
            int propertyid = int.Parse(hfPropertyID.Value);
            // Passes 0 as the lease ID, where the edit handler passes the lease taken from the
            // command argument.
            ucModalRentalAgreementControl.ShowModal(rsui.RSCompanyId, propertyid, 0);
        }

        protected void gvPropertyLeases_SelectedIndexChanged(object sender, EventArgs e)
        {
            RSUserIdentity rsui = GetRSUserIdentity();
            int propertyid = int.Parse(hfPropertyID.Value);
            // SelectedValue is the data key of the chosen row, parsed here as the lease detail ID
            // that all three child loaders receive.
            int leaseDetailId = int.Parse(gvPropertyLeases.SelectedValue.ToString());
            Accordion1.Visible = true;

            ucTenantControl.Visible = true;
            ucActivityHistoryControl.Visible = true;
            ucChargeControl.Visible = true;
            ucTenantControl.LoadPropertyTenants(rsui.RSCompanyId, propertyid, leaseDetailId);
            ucActivityHistoryControl.LoadPropertyActivityHistory(rsui.RSCompanyId, propertyid, leaseDetailId);
            ucChargeControl.LoadPropertyChargeHistory(rsui.RSCompanyId, propertyid, leaseDetailId);
        }
    }
}
