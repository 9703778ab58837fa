/*
 * Shows one client's details. It reads the Clientid query value on every load and, on the first
 * load, passes it with the current identity's company id to the client detail control.
 */
using System;
using System.Web.UI.WebControls;
using priraLio.Web.RS.CRM;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using priraLio.Business;


namespace priraLio.Web.RS.CRM
{
    public partial class RSClientDetail : RSBasePage
    {

        private int _companyid = 0;

        private int _Clientid = 0;


        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);

        }


        protected void Page_Load(object sender, EventArgs e)
        {
            // get client id
            if (Request.QueryString["Clientid"] != null)
                _Clientid = System.Convert.ToInt32(Request.QueryString["Clientid"].ToString());

            if (!Page.IsPostBack)
            {
                InitializeNordaVioPage("Client Detail");

                RSUserIdentity rsidentity = GetRSUserIdentity();
                // The company comes from the signed-in identity, not the query string, so the
                // detail loads within the user's own company.
                _companyid = rsidentity.RSCompanyId;

                bool isOk = ucClientDetailControl.LoadClientData(_companyid, _Clientid);


            }
        }







    }
}
