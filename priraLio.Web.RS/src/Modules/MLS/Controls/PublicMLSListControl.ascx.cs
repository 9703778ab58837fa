/*
 * Lists MLS entries in a grid filtered by a category chosen from a dropdown, and sends grid
 * commands either to an edit page or to a modal map. The host page calls LoadMLSList first. The
 * dropdown change and paging handlers call it again with the user's company and the selected
 * category, so each reload also refills the dropdown and reselects the category. Listings come
 * from a stored procedure on the main connection.
 */
using System;
using System.Data;
using System.Configuration;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.SqlClient;

namespace priraLio.Web.RS.Modules.MLS.Controls
{
    /// <summary>
    /// User control for Pubic NordaVio MLS
    /// </summary>
    public partial class PublicMLSListControl : RSBaseUserControl
    {
        #region Page_Load Event

        protected void Page_Load(object sender, EventArgs e)
        {

            if (!Page.IsPostBack)
            {
            }


        }

        #endregion
        #region Button Events
        /// <summary>
        /// The command argument is parsed as the MLS id. A zero or negative id does nothing, and a
        /// non-numeric one makes Convert.ToInt32 throw a FormatException.
        /// </summary>
        protected void gvMLS_Edit(object sender, CommandEventArgs e)
        {
            int mlsid = System.Convert.ToInt32(e.CommandArgument.ToString());

            if (mlsid > 0)
                Response.Redirect("RSPublicMLS.aspx?action=edit&item=" + mlsid);
        }
        /// <summary>
        /// Uses the same id parsing as edit, but a positive id opens the modal map control instead
        /// of leaving the page.
        /// </summary>
        protected void lnkMapIt_Click(object sender, CommandEventArgs e)
        {

            int mlsid = System.Convert.ToInt32(e.CommandArgument.ToString());

            if (mlsid > 0)
                ucModalViewMapControl.ShowMapDataByMLSID(mlsid);
        }

        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            Response.Redirect("RSPublicMLS.aspx?action=add");
        }

        /// <summary>
        /// The placeholder item has the value "0", so choosing it reloads the list with type 0.
        /// </summary>
        protected void ddlMLSType_OnSelectedIndexChange(object sender, EventArgs e)
        {
            RSUserIdentity rui = GetRSUserIdentity();

            int MLSType = int.Parse(ddlMLSType.SelectedValue);

            LoadMLSList(rui.RSCompanyId, MLSType);

        }
        #endregion
        #region Database Accessing

        /// <summary>
        /// A positive company id loads that company's MLS_CAT categories into the dropdown, and
        /// zero or less loads the public ones. Both lists start with a "&lt; Please select &gt;"
        /// item whose value is 0. Returns false when the grid shows no rows after binding, and true
        /// otherwise; Rows counts only the rows of the current page.
        /// </summary>
        public bool LoadMLSList(int companyid = 0, int msltype = 0)
        {
            if (companyid > 0)
            { priraLio.Web.RS.AppCode.Lib.RSDataLookupLoader.LoadTypeDDL(companyid, "MLS_CAT", ddlMLSType, "< Please select >", "0"); }
            else
            { priraLio.Web.RS.AppCode.Lib.RSDataLookupLoader.LoadPublicTypeDDL("MLS_CAT", ddlMLSType, "< Please select >", "0"); }
            // The refilled dropdown keeps the category that the list is filtered by.
            if (ddlMLSType.Items.FindByValue(msltype.ToString()) != null) ddlMLSType.SelectedValue = msltype.ToString();
            bool retval = true;
            SqlCommand er;
            SqlParameter parameter;
            SqlConnection myConnection;

            RSUserIdentity rui = GetRSUserIdentity();

            // The listing query always uses the NordaVioConnectionStringMain connection and
            // does not filter by company; only the type is passed.
            string sSQL = "exec rs_uspGetPublicMLS @MLSType";

            // Fill runs the procedure with the type parameter, and the first result set is bound
            // to the grid before the connection is closed.
            myConnection = new SqlConnection(System.Configuration.ConfigurationManager.ConnectionStrings["NordaVioConnectionStringMain"].ToString());
            er = new SqlCommand(sSQL, myConnection);
            SqlDataAdapter da = new SqlDataAdapter(er);

            parameter = new SqlParameter();
            parameter.SqlDbType = System.Data.SqlDbType.Int; parameter.ParameterName = "@MLSType"; parameter.Value = msltype;
            er.Parameters.Add(parameter);
            myConnection.Open();
            DataSet ds = new DataSet();
            da.Fill(ds);
            gvMLSList.DataSource = ds;
            gvMLSList.DataBind();
            myConnection.Close();

            if (gvMLSList.Rows.Count == 0)
            {
                retval = false;
                return retval;
            }
            else
                return retval;

        }


        #endregion
        /// <summary>
        /// The new page index is set before reloading, because the grid is rebound from a fresh
        /// query and not from stored data.
        /// </summary>
        protected void gvMLSList_PageIndexChanging(object sender, GridViewPageEventArgs e)
        {
            gvMLSList.PageIndex = e.NewPageIndex;
            LoadMLSList(GetRSUserIdentity().RSCompanyId, int.Parse(ddlMLSType.SelectedValue));
        }

    }



}
