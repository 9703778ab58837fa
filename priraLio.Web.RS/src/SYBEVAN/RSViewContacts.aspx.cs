/*
 * On the first request it sets the page up as "Service Contacts", reads the signed-in RS user's
 * company id and, when that id is positive, has the contact list control load that company's
 * contacts. Postbacks reload nothing here.
 */
using System;
using System.Web.UI.WebControls;
using priraLio.Business;
using priraLio.Web;
using priraLio.Web.RS;
using priraLio.Web.RS.SYBEVAN;
using priraLio.Web.RS.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN
{
    public partial class RSViewContacts : RSBasePage
    {
        /// <summary>
        /// Set only during the first request; on a postback a new page instance leaves it at 0.
        /// </summary>
        private int _companyid = 0;
        
        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if(!Page.IsPostBack)
            {
                //Authorization and Initialization
                InitializeNordaVioPage("Service Contacts");
                RSUserIdentity u = GetRSUserIdentity();
                _companyid = u.RSCompanyId;

                //Load Client List
                if (_companyid > 0)
                {
                    ucContactListControl.LoadContactListData(_companyid);
                }
            }

        }

    }
}
