/*
 * Lets a user view, add and remove the features of one property inside a user control.
 * LoadPropertyFeatures must run first. It stores the property id in a hidden field, fills the
 * feature-type dropdown, and binds the grid from rs_tblPropertyFeature filtered by property and
 * company. The add button and the grid's remove command read that hidden field back and check the
 * current identity's rights. They then run a parameterized insert or delete through SQLHelper and
 * call LoadPropertyFeatures again so the grid shows the change. Picking a feature type turns the
 * text box and add button on or off.
 */
using System;
using System.Drawing;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.Configuration;
using System.Data.SqlClient;
using System.Configuration;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.BusinessObjects;
using priraLio.Web.RS.Facades;
using priraLio.Web.RS.ValueObjects;
using Artem.Google.UI;
using priraLio.Web.RS.AppCode.Lib.Errors;
using priraLio.Web.RS.AppCode.Lib.PageLog;
using priraLio.Business.RS.CRM;

namespace priraLio.Web.RS.PRM.Controls
{
    public partial class PropertyFeatureControl : RSBaseUserControl
    {
        /// <summary>
        /// Does nothing on first load or on postback; the grid and dropdown stay empty until the
        /// host calls LoadPropertyFeatures.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

            } // END IF POST BACK

        } // END PAGE LOAD


        /// <summary>
        /// "0" is the value LoadPropertyFeatures passes to LoadTypeDDL alongside "&lt; Please
        /// select &gt;". Choosing it greys out and disables the text box and add button, and any
        /// other value enables them.
        /// </summary>
        protected void ddlFeatureType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ddlFeatureType.SelectedValue != "0")
            {
                txtFeature.BackColor = System.Drawing.Color.White;
                txtFeature.Enabled = true;
                btnAddFeature.Enabled = true;
            } // END IF
            else
            {
                txtFeature.BackColor = System.Drawing.Color.Gainsboro;
                txtFeature.Enabled = false;
                btnAddFeature.Enabled = false;
            } // END ELSE
        } // END EVENT HANDLER



        #region "Public Methods"

        // LOAD PROPERTY FEATURES
        public bool LoadPropertyFeatures(int companyid, int propertyid)
        {
            // Kept in the hidden field so it survives postbacks; btnAddFeature_Click and
            // gvFeatures_Remove read it back as the target property.
            hfPropertyID.Value = propertyid.ToString();
            bool propfeature = true;

            // LOAD DROPDOWN TYPE
            RSDataLookupLoader.LoadTypeDDL(companyid, "FEATURE_CAT", ddlFeatureType, "< Please select >", "0");

            // GET PROP. FEATURES
            string strQuery = "SELECT f.FeatureID, (SELECT t.TypeName FROM rs_tblType t WHERE t.TypeID=f.FeatureTypeID) AS FeatureType, f.PropertyID, f.Feature " +
                "FROM rs_tblPropertyFeature f WHERE f.PropertyID=@PropertyID AND f.CompanyID=@CompanyID";

            //GET CONNECTION STR. 
            SqlConnection conn = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());

            // SET SQL COMMAND.
            SqlCommand qrySQL = new SqlCommand(strQuery, conn);

            // ADD 'CompnayID' PARAM.
            SqlParameter companyidParam = new SqlParameter();
            companyidParam.SqlDbType = System.Data.SqlDbType.Int;
            companyidParam.ParameterName = "@companyid";
            companyidParam.Value = companyid;
            qrySQL.Parameters.Add(companyidParam);

            // ADD 'PropertyID' PARAM.
            SqlParameter propertyidParam = new SqlParameter();
            propertyidParam.SqlDbType = System.Data.SqlDbType.Int;
            propertyidParam.ParameterName = "@propertyid";
            propertyidParam.Value = propertyid;
            qrySQL.Parameters.Add(propertyidParam);

            //CREATE ADAPTER
            SqlDataAdapter da = new SqlDataAdapter(qrySQL);

            // OPEN CONNECTION 
            conn.Open();

            // FILL REQUEST IN THE DATA SET
            DataSet ds = new DataSet();
            // The query returns one row per feature, with FeatureType looked up from rs_tblType by
            // FeatureTypeID; a feature whose type id matches no rs_tblType row gets a null
            // FeatureType.
            da.Fill(ds);

            // BIND GRIDVIEW WITH DATA SET RESULTS
            gvFeatures.DataSource = ds;
            // The grid binds to the DataSet's first table, which holds the query's single result
            // set.
            gvFeatures.DataBind();

            // CLOSE DATABASE CONNECTION.
            conn.Close();

            // Returns true when at least one feature row was bound and false when there are none;
            // for example, a property with no features yields false.
            if (gvFeatures.Rows.Count == 0)
            {
                propfeature = false;
                return propfeature;
            } // END IF
            else
                return propfeature;
        } // END FUNCTION LOAD PROPERTY FEATURES 




        // UPLOAD NEW FEATURES TO CATEGORY
        protected void btnAddFeature_Click(object sender, EventArgs e)
        {
            // COLLECT USER INPUT CONTROL VALUES
            int featureypeid = 0;
            string feature = "";
            // Throws if the selected value is not an integer; a value of 0 (the placeholder) is
            // rejected by the insert check below.
            featureypeid = int.Parse(ddlFeatureType.SelectedValue);
            feature = txtFeature.Text;

            // VALIDATION 
            RSUserIdentity rs = GetRSUserIdentity();
            // Adding needs only write permission; without it the modal message is shown and
            // nothing is written.
            if (rs.RSCanWrite == true)
            {
                // GET CURRENT VARIABLES
                int currentcompanyid = rs.RSCompanyId;
                // An empty hidden field, as happens before LoadPropertyFeatures has run, gives
                // propertyid 0, which the check below treats as nothing to insert.
                int propertyid = hfPropertyID.Value == "" ? 0 : int.Parse(hfPropertyID.Value.ToString());

                // Each value must be positive or non-empty, otherwise the click does nothing and
                // shows no message. For example, type 3 with the text "Pool" but an empty hidden
                // field gives propertyid 0, so no row is inserted.
                if (currentcompanyid > 0 && propertyid > 0 && featureypeid > 0 && feature.Length > 0)
                {
                    // INSERT TO THE DATABASE
                    string strQuery = "INSERT INTO dbo.rs_tblPropertyFeature " +
                        "(PropertyID,FeatureTypeID,Feature,Audit_CreateDt,Audit_CreateBy,CompanyID) " +
                        "VALUES (@PropertyID,@FeatureTypeID,@Feature,GETDATE(),@CurrentUser,@CompanyID)";
                    //**********************************************************
                    SqlCommand cmd = new SqlCommand();
                    // Registered as a ReturnValue parameter so its value can be read back into
                    // retVal after execution.
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    //**********************************************************
                    SQLHelper.AddParamToSQLCmd(cmd, "@PropertyID", SqlDbType.Int, 0, ParameterDirection.Input, propertyid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@FeatureTypeID", SqlDbType.Int, 0, ParameterDirection.Input, featureypeid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@Feature", SqlDbType.NVarChar, 250, ParameterDirection.Input, feature);
                    // The audit creator is the identity's RSCurrentUser, sent as NVarChar of size
                    // 30, and the create date comes from GETDATE() on the database server.
                    SQLHelper.AddParamToSQLCmd(cmd, "@CurrentUser", SqlDbType.NVarChar, 30, ParameterDirection.Input, rs.RSCurrentUser);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, currentcompanyid); ;
                    // The command runs as plain text SQL rather than a stored procedure;
                    // SetCommandType attaches the INSERT built above.
                    SQLHelper.SetCommandType(cmd, CommandType.Text, strQuery);
                    //**********************************************************
                    //Execute Query
                    SQLHelper.ExecuteScalarCmd(cmd);
                    int retVal = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                    //**********************************************************

                    // LOAD PROPERTY FEATURES
                    LoadPropertyFeatures(currentcompanyid, propertyid);

                } // END IF
            } // END IF
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);

        } // END BUTTON EVENT

        #endregion




        #region "Grid Events"
        // PROPERTY FEATURE GRID --- ON DELETE
        protected void gvFeatures_Remove(object sender, CommandEventArgs e)
        {
            // VALIDATION 
            RSUserIdentity rs = GetRSUserIdentity();
            // Removing a feature needs both write and delete rights; lacking either one shows the
            // permission modal.
            if (rs.RSCanWrite == true && rs.RSCanDelete == true)
            {
                // GET KEY
                int currentcompanyid = rs.RSCompanyId;
                // The grid row's command argument carries the FeatureID, and it must parse as an
                // integer or Convert.ToInt32 throws.
                int featureid = Convert.ToInt32(e.CommandArgument.ToString());
                // Unlike the add handler, this parses the hidden field directly, so an empty value
                // throws instead of becoming 0.
                int propertyid = int.Parse(hfPropertyID.Value);

                // propertyid is not part of this check, but the DELETE also filters on PropertyID,
                // so a row goes only when feature, property and company all match.
                if (currentcompanyid > 0 && featureid > 0)
                {
                    // UPDATE DB
                    string strQuery = "DELETE FROM rs_tblPropertyFeature WHERE PropertyID=@PropertyID AND FeatureID=@FeatureID AND CompanyId=@companyid";
                    //**********************************************************
                    SqlCommand cmd = new SqlCommand();
                    SQLHelper.AddParamToSQLCmd(cmd, "@ReturnValue", SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                    //**********************************************************
                    SQLHelper.AddParamToSQLCmd(cmd, "@FeatureID", SqlDbType.Int, 0, ParameterDirection.Input, featureid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@PropertyID", SqlDbType.Int, 0, ParameterDirection.Input, propertyid);
                    SQLHelper.AddParamToSQLCmd(cmd, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, currentcompanyid);
                    SQLHelper.SetCommandType(cmd, CommandType.Text, strQuery);
                    //**********************************************************
                    //Execute Query
                    SQLHelper.ExecuteScalarCmd(cmd);
                    int retVal = Convert.ToInt32(cmd.Parameters["@ReturnValue"].Value);
                    //**********************************************************

                    // FINALLY 
                    LoadPropertyFeatures(currentcompanyid, propertyid);

                } // END IF
            } // END IF
            else
                ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);

        } // END EVENT 







        #endregion



        /// <summary>
        /// Rebuilds the current path with its query string, setting or replacing selindex with
        /// activetab. For example, /page.aspx?id=5 with activetab "2" gives
        /// /page.aspx?id=5&amp;selindex=2. It only returns the URL and does not redirect.
        /// </summary>
        private string RedirectToCurrentURL(string activetab)
        {
            System.Collections.Specialized.NameValueCollection qscoll = HttpUtility.ParseQueryString(Request.QueryString.ToString());
            qscoll.Set("selindex", activetab);
            string rawURL = Request.Url.AbsolutePath;
            string queryString = "?" + qscoll.ToString();
            rawURL += queryString;
            return rawURL;
        } // END FUNCTION


        #region "Controls Declaration"

        /// <summary>
        /// In this class it is written only by LoadPropertyFeatures and read by the add and remove
        /// handlers.
        /// </summary>
        protected System.Web.UI.WebControls.HiddenField hfPropertyID;

        protected System.Web.UI.WebControls.DropDownList ddlFeatureType;
        protected System.Web.UI.WebControls.TextBox txtFeature;
        protected System.Web.UI.WebControls.Button btnAddFeature;
        protected System.Web.UI.WebControls.GridView gvFeatures;

        /// <summary>
        /// Shows the permission-denied message raised by the add and remove handlers.
        /// </summary>
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        #endregion

    } // END CLASS
} // END NAME SPACE
