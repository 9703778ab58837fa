/*
 * Fills a form of owner text boxes for the owner of a given property. LoadOwnerData first turns
 * the property ID into an owner ID through RSPRMCommonFunctions, and does nothing when that ID is
 * zero or less. It then reads one owner row, filtering on the signed-in user's company rather than
 * on the companyid argument, and copies each name, contact and address column into its text box.
 * When no row matches, the text boxes keep whatever values they had.
 */
using System;
using System.Configuration;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.SessionState;
using com.Bliss.Security.AppCode.API;
using BlissService = com.Bliss.ServiceFacade.AppCode.API;
using com.Bliss;
using System.Data.SqlClient;
using priraLio.Web.RS.PRM.AppCode.Lib;
using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS.PRM.Controls
{
    public partial class OwnerControl : RSBaseUserControl
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
               
            }
        }

        public void LoadOwnerData(int companyid, int propertyid)
        {
            // The companyid argument is used only for this lookup; the query below uses the
            // company from the user identity.
            int ownerID = RSPRMCommonFunctions.GetOwnerIDByPropertyID(companyid, propertyid);
            if (ownerID > 0)
            {
                RSUserIdentity rsui = GetRSUserIdentity();
                // The table is named with its database and schema, so the configured connection
                // must be able to reach the RSPRM database.
                string employeeQuery = "SELECT OwnerID,FirstName,LastName,MiddleName,Title,Mobile,Phone1,Phone2,Fax,Email,Street, City,State,Zip,Country,Note,CompanyID FROM RSPRM.dbo.rs_tblOwner WHERE OwnerID=@OwnerID AND CompanyID=@CompanyID";
                SqlCommand cmd;
                SqlParameter param;
                
                SqlConnection cn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                cmd = new SqlCommand(employeeQuery, cn);

                param = new SqlParameter();
                param.SqlDbType = SqlDbType.Int;
                param.ParameterName = "@CompanyID";
                // @CompanyID comes from the user identity, so a caller that passes a different
                // companyid still gets only owners of the user's own company.
                param.Value = rsui.RSCompanyId;
                cmd.Parameters.Add(param);

                param = new SqlParameter();
                param.SqlDbType = SqlDbType.Int;
                param.ParameterName = "@OwnerID";
                param.Value = ownerID;
                cmd.Parameters.Add(param);

                cn.Open();
                SqlDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                if (dr.HasRows)
                {
                    dr.Read();
                    // A NULL column becomes "" through ToString, so a missing value clears its
                    // box.
                    txtEmail.Text = dr["Email"].ToString();
                    txtFirstName.Text = dr["FirstName"].ToString();
                    txtMiddleName.Text = dr["MiddleName"].ToString();
                    txtMobile.Text = dr["Mobile"].ToString();
                    txtLastName.Text = dr["LastName"].ToString();
                    txtFax.Text = dr["Fax"].ToString();
                    txtTitle.Text = dr["Title"].ToString();
                    txtPhone1.Text = dr["Phone1"].ToString();
                    txtPhone2.Text = dr["Phone2"].ToString();
                    txtStreet.Text = dr["Street"].ToString();
                    txtCity.Text = dr["City"].ToString();
                    txtState.Text = dr["State"].ToString();
                    txtZip.Text = dr["Zip"].ToString();
                    txtCountry.Text = dr["Country"].ToString();
                    txtNote.Text = dr["Note"].ToString();
                }
                cn.Close();
            }
        }
    }
}
