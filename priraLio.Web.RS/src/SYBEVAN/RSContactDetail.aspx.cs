/*
 * Shows one contact and, when that contact loads, its list of locations. The contact id comes from
 * the query string. On first load, the company id comes from the session identity, and both ids
 * are passed to the two child controls.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using com.Bliss.UI.Common;

using priraLio.Web;
using priraLio.Business;

using priraLio.Web.RS.AppCode.Lib;


namespace priraLio.Web.RS.SYBEVAN
{
    public class RSContactDetail : RSBasePage
    {
        protected System.Web.UI.WebControls.HiddenField hfSelectedContactId;
        protected System.Web.UI.WebControls.Panel pnlContactDetailControl;
        protected priraLio.Web.RS.SYBEVAN.Controls.ContactDetailControl ucContactDetailControl;
        protected System.Web.UI.WebControls.Panel pnlLocation;
        protected priraLio.Web.RS.SYBEVAN.Controls.ContactLocationListControl ucContactLocationListControl;

        /// <summary>
        /// Set only during first load. On postbacks it stays 0.
        /// </summary>
        private int _companyid = 0;
        private int _contactid = 0;



        #region OnInit

        override protected void OnInit(EventArgs e)
        {
            base.OnInit(e);
        }
        #endregion

        #region Page_Load

        protected void Page_Load(object sender, EventArgs e)
        {

            // Parsed on every request, including postbacks. A missing value leaves 0, and a
            // non-numeric value makes Convert.ToInt32 throw a FormatException.
            if (Request.QueryString["contactid"] != null)
                _contactid = Convert.ToInt32(Request.QueryString["contactid"].ToString());

      
            if (!Page.IsPostBack)
            {

                InitializeNordaVioPage("Contact Detail");
                RSUserIdentity usid = GetRSUserIdentity();
                _companyid = usid.RSCompanyId;
               
                // The location list is loaded only when LoadContactData reports success. When it
                // fails, the location panel is hidden instead.
                bool IsValid = ucContactDetailControl.LoadContactData(_companyid, _contactid);

                if (IsValid)
                    ucContactLocationListControl.LoadLocationContactListData(_companyid, _contactid);

                if (!IsValid)
                {
                    pnlLocation.Visible = false;
                }

            }    

        }
        #endregion

    }
}
