/*
 * Shows one service call and the locations attached to it, for the signed-in user's company. On
 * first load it takes the company id from the user identity and the call id from the query string,
 * loads the call detail control, and loads the location list only if the call loaded. It then
 * writes the call id into a hidden field, because the private fields start at 0 on every request.
 * The add-location button reads the id back from that field, checks write permission and redirects
 * to the location page in add mode. A private method deletes one call-to-location link and reloads
 * the page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.SYBEVAN.Controls;
using System.Data;
using System.Data.SqlClient;

namespace priraLio.Web.RS.SYBEVAN
{
    public class RSCallDetail : RSBasePage
    {
        #region Controls - start

        protected HiddenField hfSelectedCallId;
        protected Panel pnlCallDetail;
        protected priraLio.Web.RS.SYBEVAN.Controls.CallDetailControl ucCallDetailControl;
        protected Button lnkAddLocation;
        protected Panel pnlLocation;
        protected priraLio.Web.RS.SYBEVAN.Controls.LocationCallListControl ucLocationCallListControl;
        protected priraLio.Web.RS.Controls.ModalActionMessageControl ucModalActionMessageControl;

        #endregion Controls - finish

        #region Variables - start

        /// <summary>
        /// Each request gets a new page instance, so these hold 0 on a postback until a handler
        /// sets them again.
        /// </summary>
        private int _callid = 0;
        private int _companyid = 0;

        #endregion Variables - finish

        #region Paging Event - start

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("");
                SetRSPageHeader("Service Call Detail");

                //get the session information of the user
                RSUserIdentity rsUser = GetRSUserIdentity();
                _companyid = rsUser.RSCompanyId;

                // A missing or empty callid leaves _callid at 0, and that 0 is still passed to the
                // load call below. Any other value goes to Convert.ToInt32 as it stands.
                if (!string.IsNullOrEmpty(Request.QueryString["callid"]))
                    _callid = Convert.ToInt32(Request.QueryString["callid"].ToString());

                // With a company id of 0 nothing is loaded and the hidden field stays empty, so
                // the add button later finds no call id.
                if (_companyid > 0)
                {
                    bool _blnLoad = ucCallDetailControl.LoadCallDataByID(_companyid, _callid);
                    // The location list depends on the call: if LoadCallDataByID returns false,
                    // the list is not filled.
                    if (_blnLoad) ucLocationCallListControl.LoadLocationCallListData(_companyid, _callid);
                    // btnAddLocation_Click reads this on a postback, where the query-string value
                    // read above is not read again.
                    hfSelectedCallId.Value = _callid.ToString();
                }
            }
        }
        #endregion Paging Event - finish

        #region PRIVATE METHOD - start

        private void RemoveLocationFromCall(int companyid, int locationid, int callid)
        {
            // All three ids must be positive. Otherwise the method does nothing and does not
            // redirect.
            if (companyid > 0 && locationid > 0 && callid > 0)
            {
                SqlCommand _comm = new SqlCommand();
                SQLHelper.AddParamToSQLCmd(_comm, "@ReturnValue", System.Data.SqlDbType.Int, 0, ParameterDirection.ReturnValue, null);
                SQLHelper.AddParamToSQLCmd(_comm, "@locationid", SqlDbType.Int, 0, ParameterDirection.Input, locationid);
                SQLHelper.AddParamToSQLCmd(_comm, "@callid", SqlDbType.Int, 0, ParameterDirection.Input, callid);
                SQLHelper.AddParamToSQLCmd(_comm, "@companyid", SqlDbType.Int, 0, ParameterDirection.Input, companyid);

                // The values reach the statement only through the parameters added above. The
                // CompanyId condition limits the delete to rows of the caller's company.
                string _strSQL = "DELETE FROM rs_tblCallLocation WHERE CallId=@callid AND  LocationId=@locationid AND CompanyId=@companyid";

                SQLHelper.SetCommandType(_comm, System.Data.CommandType.Text, _strSQL);
                SQLHelper.ExecuteScalarCmd(_comm);

                int _returnValue = Convert.ToInt32(_comm.Parameters["@ReturnValue"].Value);
                // Redirecting to the same raw URL starts a fresh GET, so the first-load branch of
                // Page_Load rebuilds the call and location lists without the deleted row.
                Response.Redirect(Request.RawUrl);
            }
        }

        #endregion PRIVATE METHOD - finish

        /// <summary>
        /// Users without write permission get a modal message. Users with it are redirected only
        /// when both the company id and the hidden call id are positive, e.g. call 57 goes to
        /// RSManageLocation.aspx?action=add&amp;callid=57.
        /// </summary>
        protected void btnAddLocation_Click(object sender, EventArgs e)
        {
            RSUserIdentity rsUser = GetRSUserIdentity();
            if (rsUser.RSCanWrite == true)
            {
                _companyid = rsUser.RSCompanyId;
                // An empty hidden field leaves _callid at 0, so the check below blocks the
                // redirect and the page simply posts back.
                if (!string.IsNullOrEmpty(hfSelectedCallId.Value))
                    _callid = Convert.ToInt32(hfSelectedCallId.Value);

                if (_companyid > 0 && _callid > 0)
                {
                    Response.Redirect("~/RS/SYBEVAN/RSManageLocation.aspx?action=add&callid=" + _callid);
                }
            }
            else ucModalActionMessageControl.ShowModal("You Do Not Have Permission To Perform This Action!", "", false);

        }
    }
}
