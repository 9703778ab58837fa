/*
 * Lists a company's properties in a grid and handles the actions on that grid. LoadPropertyList
 * picks a stored procedure by the user's group, binds the grid and reports whether any rows were
 * bound. The paging handler calls it again to rebind. Row commands carry the property id in
 * CommandArgument, and adding a property needs write permission.
 */
using System;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;

using Resources;
using priraLio.Web.RS;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.Controls;


namespace priraLio.Web.RS.PRM.Controls
{
    public partial class PropertyListControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                
            }
        }

        /// <summary>
        /// Convert.ToInt32 throws if the command argument is not an integer, and an id of zero or
        /// less makes no redirect.
        /// </summary>
        protected void gvProperty_Edit(object sender, CommandEventArgs e)
        {
            int proeprtyid = Convert.ToInt32(e.CommandArgument.ToString());
            if (proeprtyid > 0)
                Response.Redirect("RSPropertyDetail.aspx?propid=" + proeprtyid);
        }

        protected void lnkMapIt_Click(object sender, CommandEventArgs e)
        {
            RSUserIdentity rs = GetRSUserIdentity();
            int companyId = rs.RSCompanyId;         
            int propertyId = Convert.ToInt32(e.CommandArgument.ToString());

            // Both ids must be positive, so the map modal is not opened for a user without a
            // company or for a row without an id.
            if (companyId > 0 && propertyId > 0)
            {
                ucModalViewMapControl.ShowMapDataByPropertyID(companyId, propertyId);
            }
        }

        protected void btnAddNew_Click(object sender, EventArgs e)
        {
            RSUserIdentity rs = GetRSUserIdentity();
            if (rs.RSCanWrite)
                Response.Redirect("~/RS/PRM/RSAddProperty.aspx");
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
        }

        public bool LoadPropertyList(int companyid)
        {
            bool showControl = true;

            RSUserIdentity rs = GetRSUserIdentity();

            // The manager id is the signed-in employee by default. The manid query value replaces
            // it only when that value is numeric, so ?manid=42 lists manager 42's properties.
            int employeeid = rs.RSEmployeeId;

            string sqlQuery = "exec rs_uspGetPropertiesByManagerID @CompanyID, @ManagerID";
                    
            if (Request.QueryString["manid"] != null)
            {
                if (RSCommonFunctions.IsNumeric(Request.QueryString["manid"].ToString()))
                    employeeid = int.Parse(Request.QueryString["manid"].ToString());
            }

            // Users in the DIRECTOR group get every property of the company rather than one
            // manager's.
            if (rs.RSGroupName == "DIRECTOR")
                sqlQuery = "exec rs_uspGetPropertiesByCompanyID @CompanyId";

            SqlConnection connection = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand com = new SqlCommand(sqlQuery, connection);
            SqlParameter param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@companyid";
            param.Value = companyid;
            com.Parameters.Add(param);

            param = new SqlParameter();
            param.SqlDbType = SqlDbType.Int;
            param.ParameterName = "@ManagerID";
            param.Value = employeeid;
            com.Parameters.Add(param);

            SqlDataAdapter adaptor = new SqlDataAdapter(com);
            connection.Open();
            DataSet ds = new DataSet();
            adaptor.Fill(ds);

            gvPropertyList.DataSource = ds;
            gvPropertyList.DataBind();                                               
            connection.Close();

            // A result of false means no rows were bound to the grid, so the caller learns there
            // is nothing to show.
            if(gvPropertyList.Rows.Count == 0)
            {
                showControl = false;
                return showControl;
            }
            else
                return showControl;
        }

        protected void gvPropertyList_PageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            // The grid must be rebound after PageIndex changes. The company id here comes from the
            // identity, not from the value first passed to LoadPropertyList.
            gvPropertyList.PageIndex = e.NewPageIndex;
            LoadPropertyList(GetRSUserIdentity().RSCompanyId);
        }
    }
}
