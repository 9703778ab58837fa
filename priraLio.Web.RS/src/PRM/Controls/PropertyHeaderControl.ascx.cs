// Property header of the property tab pages (address, type, owner and photo), the property twin of OwnerHeaderControl.
namespace priraLio.Web.RS.PRM.Controls
{
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Web;
    using System.Web.UI.WebControls;

    public partial class PropertyHeaderControl : RSBaseUserControl
    {
        protected Panel pnlPropertyHeader;
        /// <summary>
        /// When photopath is null, imgProperty keeps whatever ImageUrl it already had.
        /// </summary>
        protected Image imgProperty;
        protected Label lblPropertyID;
        protected Label lblPropertyAddress;
        protected Label lblPropertyType;
        protected Label lblOwnerName;

        protected void Page_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns true only when the query finds the property in that company. The id label is set
        /// first, so it shows even when nothing is found.
        /// </summary>
        public bool LoadPropertyHeader(int companyid, int propertyid)
        {
            bool retval = false;
            lblPropertyID.Text = propertyid.ToString();

            // A zero or negative id skips the query and returns false. Every label except the id
            // then keeps its previous text.
            if ((companyid > 0) && (propertyid > 0))
            {
                // The left joins keep a property that has no type or owner. typename, firstname
                // and lastname then come back as DBNull, which converts to empty text.
                string cmdSQL = "select p.street, p.city, p.state, p.zip, p.photopath, t.typename, o.firstname, o.lastname from rs_tblproperty p " +
                    "left join rs_tbltype t on t.typeid=p.propertytypeid left join rs_tblowner o on o.ownerid=p.ownerid " +
                    "where p.propertyid=@propertyid and p.companyid=@companyid";

                SqlConnection sqlconn = new SqlConnection(ConfigurationManager.ConnectionStrings[this.GetRSCompanyConnectionString()].ToString());
                SqlCommand sqlcmd = new SqlCommand(cmdSQL, sqlconn);
                sqlcmd.Parameters.Add("@companyid", SqlDbType.Int).Value = companyid;
                sqlcmd.Parameters.Add("@propertyid", SqlDbType.Int).Value = propertyid;

                sqlconn.Open();
                // With CommandBehavior.CloseConnection, closing the reader would also close the
                // connection. Here the explicit Close below ends it.
                SqlDataReader reader = sqlcmd.ExecuteReader(CommandBehavior.CloseConnection);
                if (reader.Read())
                {
                    // Builds "street, city, state zip", for example "12 Main St, Springfield, IL
                    // 62701". A null city gives "12 Main St, , IL 62701".
                    lblPropertyAddress.Text = HttpUtility.HtmlEncode(reader["street"] + ", " + reader["city"] + ", " + reader["state"] + " " + reader["zip"]);
                    lblPropertyType.Text = HttpUtility.HtmlEncode(reader["typename"].ToString());
                    // An owner with only a last name gives " Smith", and Trim makes it "Smith". No
                    // owner gives an empty label.
                    lblOwnerName.Text = HttpUtility.HtmlEncode((reader["firstname"] + " " + reader["lastname"]).Trim());
                    if (reader["photopath"] != DBNull.Value)
                        imgProperty.ImageUrl = reader["photopath"].ToString();
                    retval = true;
                }
                sqlconn.Close();
            }

            return retval;
        }
    }
}
