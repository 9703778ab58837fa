/*
 * Lists the service calls of one location and lets users open, add or delete them.
 * LoadCallDataByLocationID binds the grid from rs_vwCall and records the location id in a hidden
 * field. The add handler reads that field back on a later postback, because the _companyid and
 * _locationid fields start at 0 on each request. Select redirects to the call detail page. Delete
 * removes the call and its location link, then shows a message that carries the current URL.
 */
namespace priraLio.Web.RS.SYBEVAN.Controls
{
    using System;
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Web;
    using System.Web.UI;
    using System.Web.UI.WebControls;
    using priraLio.Web.RS.AppCode.Lib;

    public class CallListControl : RSBaseUserControl
    {
        protected UpdatePanel upnlLocationCallList;
        protected HiddenField hfSelectedLocationId;
        protected Button lnkAddCall;
        protected Label lblCallHistory;
        protected GridView gvCallListGrid;
        protected ModalCallDetailControl ucModalCallDetailControl;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        /// <summary>
        /// A new control instance is built for each request, so these start at 0; only
        /// btnAddCallToLocation_Click sets them.
        /// </summary>
        private int _companyid= 0;
        private int _locationid = 0;
                                

        #region Page Load

        protected void Page_Load(object sender, EventArgs e)
        {
        }
        #endregion Page Load

        protected void gvCall_Select(object sender, CommandEventArgs e)
        {
            // The id is converted to int first, so a non-numeric argument throws instead of ending
            // up in the redirect URL.
            int selectedid = System.Convert.ToInt32(e.CommandArgument.ToString());
            Response.Redirect("RSCallDetail.aspx?callid=" + selectedid);
        }

        protected void btnAddCallToLocation_Click(object sender, EventArgs e)
        {
            RSUserIdentity UserIdentity = GetRSUserIdentity();
            if (UserIdentity.RSCanWrite)
            {
                _companyid = UserIdentity.RSCompanyId;
                // An empty hidden field means no location has been loaded yet, so _locationid
                // stays 0 and the modal is not opened.
                if (!string.IsNullOrEmpty(hfSelectedLocationId.Value))
                    _locationid = System.Convert.ToInt32(hfSelectedLocationId.Value);
                
                // Both ids must be positive before the call-detail modal is shown.
                if (_companyid > 0 && _locationid>0)
                {
                    ucModalCallDetailControl.ShowModal(_companyid, _locationid,0);                    
                }
            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false); 
        }

        public void LoadCallDataByLocationID(int companyid, int locationid)
        {
            // Ids of zero or less skip everything: the grid keeps its earlier binding and the
            // hidden field is not updated.
            if (companyid > 0 && locationid>0)
            {
                // Stored so the add handler can find the location on a later postback.
                hfSelectedLocationId.Value = locationid.ToString();     // store selected locationid

                SqlCommand cmd;
                SqlParameter p;
                SqlConnection con;
                string strSQLSRSScript;

                // The rows come from the view rs_vwCall, filtered by location and company, with
                // the newest calls first.
                strSQLSRSScript = "select CallId, CallDt, Subject, Description, Response, CompanyId, CallTypeId, CallType, City, State, Location, LocationId, Zip, StatusId, Status from rs_vwCall where locationid=@locationid and companyid=@companyid order by calldt desc";
                con = new SqlConnection(ConfigurationManager.ConnectionStrings[GetRSCompanyConnectionString()].ToString());
                cmd = new SqlCommand(strSQLSRSScript, con);

                //Add params
                p = new SqlParameter(); p.SqlDbType = SqlDbType.Int; p.ParameterName = "@companyid"; p.Value = companyid; cmd.Parameters.Add(p);
                p = new SqlParameter(); p.SqlDbType = SqlDbType.Int; p.ParameterName = "@locationid"; p.Value = locationid; cmd.Parameters.Add(p);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // The connection is opened before Fill, so it stays open until the Close call
                // after binding.
                con.Open();
                DataSet ds = new DataSet();

                da.Fill(ds);
                gvCallListGrid.DataSource = ds;
                gvCallListGrid.DataBind();

                con.Close();
            }
        }


        #region Delete Call

        protected void gvCallListGrid_Delete(object sender, CommandEventArgs e)
        {
            RSUserIdentity UserIdentity = GetRSUserIdentity();
            // Both write and delete rights are required; without them the permission message is
            // shown instead.
            if (UserIdentity.RSCanWrite && UserIdentity.RSCanDelete)
            {
                int companyid = UserIdentity.RSCompanyId;
                int callid = System.Convert.ToInt32(e.CommandArgument.ToString());
                // The success message is shown only when DeleteServiceCall returns true and is
                // given Request.RawUrl; if it returns false, nothing is shown.
                if (DeleteServiceCall(companyid, callid))
                {
                    ucModalActionMessageControl.ShowModal("Service Call deleted succesfully!", Request.RawUrl, true);
                }
            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false); 

        }

        private bool DeleteServiceCall(int companyid, int callid)
        {
            bool retVal = false;

            // Ids of zero or less return false without touching the database.
            if (companyid > 0 && callid > 0)
            {
                SqlCommand DatasetCommand = new SqlCommand();

                // add params
                priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(DatasetCommand, "@ReturnValue", System.Data.SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(DatasetCommand, "@callid", System.Data.SqlDbType.Int, 0, ParameterDirection.Input, callid);
                priraLio.Web.RS.AppCode.Lib.SQLHelper.AddParamToSQLCmd(DatasetCommand, "@companyid", System.Data.SqlDbType.Int, 0, ParameterDirection.Input, companyid);

                // Remove the association between the call and the location, then the call itself.
                priraLio.Web.RS.AppCode.Lib.SQLHelper.SetCommandType(DatasetCommand, CommandType.Text, "DELETE FROM rs_tblCallLocation WHERE callid=@callid AND companyid=@companyid; DELETE FROM rs_tblCall WHERE callid=@callid AND  CompanyId=@companyid");
                // Both DELETE statements run as one batch in a single command, and they share the
                // @callid and @companyid parameters.
                priraLio.Web.RS.AppCode.Lib.SQLHelper.ExecuteScalarCmd(DatasetCommand);

                int ret = Convert.ToInt32(DatasetCommand.Parameters["@ReturnValue"].Value);

                // Returns true once the command has run, whatever number of rows it removed; an
                // exception from ExecuteScalarCmd propagates instead.
                retVal = true;
            }             
            return retVal;
        }

        #endregion Delete Call
    }
}
