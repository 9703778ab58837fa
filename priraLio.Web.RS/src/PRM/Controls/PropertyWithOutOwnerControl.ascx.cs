// Lists the company's properties that have no owner and attaches one to the owner given by ?ownerid=.
namespace priraLio.Web.RS.PRM.Controls
{
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web.UI.WebControls;
    using priraLio.Web.RS.AppCode.Lib;

    public partial class PropertyWithOutOwnerControl : RSBaseUserControl
    {
        /// <summary>
        /// Holds the owner id read on first load so that the Attach postback gets the same owner.
        /// </summary>
        protected HiddenField hfOwnerID;
        protected OwnerHeaderControl ucOwnerHeaderControl;
        protected GridView gvProperties;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                RSUserIdentity rsuser = GetRSUserIdentity();
                int ownerid = 0;
                // A missing or non-numeric ownerid leaves 0. The header then loads for owner 0,
                // and Attach later changes nothing because it requires an owner id above 0.
                if (Request.QueryString["ownerid"] != null && RSCommonFunctions.IsNumeric(Request.QueryString["ownerid"]))
                    ownerid = int.Parse(Request.QueryString["ownerid"]);
                hfOwnerID.Value = ownerid.ToString();
                ucOwnerHeaderControl.LoadOwnerHeader(rsuser.RSCompanyId, ownerid);
                LoadProperties(rsuser.RSCompanyId);
            }
        }

        private void LoadProperties(int companyid)
        {
            // Lists only the company's properties whose OwnerID is still null, ordered by
            // PropertyID.
            string sql = "SELECT PropertyID, Street, City, State, Zip FROM rs_tblProperty WHERE OwnerID IS NULL AND CompanyID=@CompanyID ORDER BY PropertyID";
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
            SqlCommand cmd = new SqlCommand(sql, conn);
            cmd.Parameters.Add("@CompanyID", SqlDbType.Int).Value = companyid;
            DataSet ds = new DataSet();
            new SqlDataAdapter(cmd).Fill(ds);
            // Binding to the DataSet shows its first table, the one Fill created from this query.
            gvProperties.DataSource = ds;
            gvProperties.DataBind();
        }

        protected void gvProperties_Attach(object sender, CommandEventArgs e)
        {
            RSUserIdentity rsuser = GetRSUserIdentity();
            // The clicked row's CommandArgument is parsed as the property id. A non-numeric
            // argument makes Convert.ToInt32 throw FormatException.
            int propertyid = Convert.ToInt32(e.CommandArgument.ToString());
            int ownerid = int.Parse(hfOwnerID.Value);

            // Without write permission, a modal message is shown and nothing is updated.
            if (!rsuser.RSCanWrite)
            {
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);
                return;
            }
            // Both ids must be positive. With owner 0, the handler does nothing and shows no
            // message.
            if (propertyid > 0 && ownerid > 0)
            {
                SqlCommand cmd = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(cmd, "@OwnerID", SqlDbType.Int, 0, ParameterDirection.Input, ownerid);
                SQLHelper.AddParamToSQLCmd(cmd, "@PropertyID", SqlDbType.Int, 0, ParameterDirection.Input, propertyid);
                SQLHelper.AddParamToSQLCmd(cmd, "@CompanyID", SqlDbType.Int, 0, ParameterDirection.Input, rsuser.RSCompanyId);
                // The WHERE clause limits the update to the user's company and to a property that
                // is still without an owner, so a property that gained an owner meanwhile keeps
                // it. ExecuteScalarCmd sets @ReturnValue to 0 for this text command, and it is not
                // read here.
                SQLHelper.SetCommandType(cmd, CommandType.Text, "UPDATE rs_tblProperty SET OwnerID=@OwnerID WHERE PropertyID=@PropertyID AND CompanyID=@CompanyID AND OwnerID IS NULL");
                SQLHelper.ExecuteScalarCmd(cmd);
                ucModalActionMessageControl.ShowModal("Property Added To Owner!", "RSViewOwnerList.aspx", true);
            }
        }
    }
}
