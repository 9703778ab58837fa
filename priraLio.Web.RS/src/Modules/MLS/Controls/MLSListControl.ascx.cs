/*
 * Lists MLS entries by category, with a category dropdown, paging, and map and edit links.
 * LoadMLSList refills the dropdown with the company's or the public categories, reselects the
 * requested category, runs rs_uspGetMLS with the type and company id, and binds the grid; it
 * returns false when the bound grid has no rows. Page_Load binds nothing, so the list stays empty
 * until LoadMLSList is called. The dropdown and paging handlers call it again with the identity's
 * company id and the selected category, so each change queries the database again.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;


using priraLio.Business;
using priraLio.Business.WebHelpers;
using priraLio.Web;
using priraLio.Web.RS.CRM;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Controls;


namespace priraLio.Web.RS.Modules.MLS.Controls
{
    public partial class MLSListControl : RSBaseUserControl
    {


        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
               

            }
        }



        protected void gvMLS_Edit(object sender, CommandEventArgs e)
        {
            int itemId = Convert.ToInt32(e.CommandArgument.ToString());

            // An id of 0 or less causes no redirect, and the list stays as it is.
            if (itemId > 0)
                Response.Redirect("RSMLS.aspx?action=edit&item=" + itemId);

        }

        protected void lnkMapIt_Click(object sender, CommandEventArgs e)
        {
            int _mlsid = Convert.ToInt32(e.CommandArgument.ToString());
            if (_mlsid > 0) ucModalViewMapControl.ShowMapDataByMLSID(_mlsid);
        }


        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            Response.Redirect("RSMLS.aspx?action=add");
        }


        protected void ddlMLSType_OnSelectedIndexChange(object sender, EventArgs e)
        {
            RSUserIdentity rsidentity = GetRSUserIdentity();

            // The "< Please select >" entry has value "0", which parses to type 0; a non-numeric
            // value would make int.Parse throw.
            int _type = int.Parse(ddlMLSType.SelectedValue);

            LoadMLSList(rsidentity.RSCompanyId, _type);

            
        }






        public bool LoadMLSList(int companyid=0, int msltype=0)
        {
            // A company id of 0 or less loads the public category list instead of a
            // company-specific one.
            if (companyid > 0)
            {
                RSDataLookupLoader.LoadTypeDDL(companyid, "MLS_CAT", ddlMLSType, "< Please select >", "0");
            }
            else
            {

                RSDataLookupLoader.LoadPublicTypeDDL("MLS_CAT", ddlMLSType, "< Please select >", "0");
            }
            // The refilled dropdown keeps the category that the list is filtered by.
            if (ddlMLSType.Items.FindByValue(msltype.ToString()) != null) ddlMLSType.SelectedValue = msltype.ToString();

            bool isOk = true;

            SqlCommand cmd;
            SqlParameter p;

            SqlConnection cn;

             RSUserIdentity rsidentity = GetRSUserIdentity();

            // The exec text names its parameters, so the order in which they are added to the
            // command below does not matter.
            string query = "exec rs_uspGetMLS @MLSType, @CompanyID";

            cn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            cmd = new SqlCommand(query, cn);

            SqlDataAdapter da = new SqlDataAdapter(cmd);
            //setup query sql parameters

            p = new SqlParameter();
            p.SqlDbType = SqlDbType.Int;
            p.ParameterName = "@CompanyID";
            p.Value = companyid;
            cmd.Parameters.Add(p);

            //setup query sql parameters

            p = new SqlParameter();
            p.SqlDbType = SqlDbType.Int;
            p.ParameterName = "@MLSType";
            p.Value = msltype;
            cmd.Parameters.Add(p);
            cn.Open();

            DataSet ds = new DataSet();
            da.Fill(ds);
            gvMLSList.DataSource = ds;
            gvMLSList.DataBind();

            cn.Close();

            // Rows counts only the rows bound on the current grid page, so false means the page
            // shown is empty.
            if (gvMLSList.Rows.Count == 0)
            {
                isOk = false;
                return isOk;
            }
            else return isOk;

        }

        protected void gvMLSList_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            // The new page index is set before reloading, so the DataBind inside LoadMLSList shows
            // that page.
            gvMLSList.PageIndex = e.NewPageIndex;
            LoadMLSList(GetRSUserIdentity().RSCompanyId, int.Parse(ddlMLSType.SelectedValue));
        }


  
    }
}
