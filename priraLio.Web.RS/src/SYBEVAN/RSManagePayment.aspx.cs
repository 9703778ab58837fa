/*
 * Hosts the add/edit payment page. On every request it reads the location, payment and invoice ids
 * from the query string. On first load it sets the header and hands those ids, together with the
 * user's company id, to the payment control. Nothing further happens on postback, so later actions
 * are left to the control.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using priraLio.Data;
using priraLio.Business;
using priraLio.Web.RS.AppCode.Lib;
using priraLio.Web.RS.AppCode.Lib.Errors;
using priraLio.Web.RS.AppCode.Lib.PageLog;
using priraLio.Web.RS.BusinessObjects;
using priraLio.Web.RS.Facades;
using priraLio.Web.RS.ValueObjects;


namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSManagePayment : RSBasePage
    {
        #region "Public Properties"
        #endregion


        #region "Private Properties"
        /// <summary>
        /// Filled from the user identity only on first load; on postbacks it stays 0.
        /// </summary>
        private int _companyid = 0;
        private int _locationid = 0;
        private int _paymentid = 0;
        private int _invoiceid = 0;
        #endregion




        #region "PAGE LOAD"
        // PAGE INITIALIZED
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        // PAGE LOAD
        protected void Page_Load(object sender, EventArgs e)
        {
            // GET CURRENT QUERIES(IF ANY)
            if (Request.QueryString["locationid"] != null)
                _locationid = Convert.ToInt32(Request.QueryString["locationid"].ToString());
            // Each id stays 0 when its query key is absent, while a present but non-numeric value
            // makes Convert.ToInt32 throw, on postbacks too.
            if (Request.QueryString["paymentid"] != null)
                _paymentid = Convert.ToInt32(Request.QueryString["paymentid"].ToString());
            if (Request.QueryString["invoiceid"] != null)
                _invoiceid = Convert.ToInt32(Request.QueryString["invoiceid"].ToString());

            if (!Page.IsPostBack)
            {
                // ADD/EDIT PAGE HEADER 
                InitializeNordaVioPage(""); // RESET THE PARENT PAGE HEADER

                // GET COMANYD ID
                RSUserIdentity rs = GetRSUserIdentity();
                _companyid = rs.RSCompanyId;

                // A company id of 0 leaves the header reset and the control unloaded. Otherwise
                // any action other than "add", including none, gets the Edit header.
                if (_companyid > 0)
                {
                    // ADD/EDIT PAGE HEADER
                    if (Request.QueryString["action"] == "add")
                        SetRSPageHeader("Add Payment");
                    else
                        SetRSPageHeader("Edit Payment");

                    // Ids missing from the query string arrive here as 0; for example, an add link
                    // carrying only locationid and invoiceid passes paymentid 0.
                    ucPaymentControl.LoadPaymentData(_companyid, _locationid, _invoiceid, _paymentid);
                } // END IF
            } // END IF IN POST BACK
        } // END FUNCTION LOAD
        #endregion



        #region "Controls"
        protected System.Web.UI.WebControls.Panel pnlTask;
        protected priraLio.Web.RS.SYBEVAN.Controls.PaymentControl ucPaymentControl;
        #endregion



    } // END CLASS
} // END NAMESPACE
