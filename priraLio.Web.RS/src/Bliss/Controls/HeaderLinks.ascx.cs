/*
 * Renders four header anchors from values the hosting page supplies. The three site URLs live in
 * hidden fields and are trimmed when read, and the SSO token lives in view state. The host must
 * set all four before Page_Load on the first request, because the anchors are only assigned then
 * and later postbacks do not reassign them here.
 */
using System;
using System.Configuration;
using com.Bliss.UI.Common;
using com.Bliss.Services;

namespace priraLio.Web.RS.Bliss.Controls
{
    public partial class HeaderLinks : UserControlBase
    {
        /// <summary>
        /// CompanyURL page property
        /// </summary>
        public string CompanyURL
        {
            get
            {
                // Trim removes surrounding whitespace before the value reaches ResolveUrl.
                return hdnCompanyURL.Value.Trim();
            }
            set
            {
                hdnCompanyURL.Value = value;
            }
        }

        /// <summary>
        /// GroupURL page property
        /// </summary>
        public string GroupURL
        {
            get
            {
                return hdnGroupURL.Value.Trim();
            }
            set
            {
                hdnGroupURL.Value = value;
            }
        }
        /// <summary>
        /// PrivateURL page property
        /// </summary>
        public string PrivateURL
        {
            get
            {
                return hdnPrivateURL.Value.Trim();
            }
            set
            {
                hdnPrivateURL.Value = value;
            }
        }

        /// <summary>
        /// OP_SSOToken page property
        /// </summary>
        public string OP_SSOToken
        {
            get
            {
                // Convert.ToString turns a missing view state entry into an empty string, so an
                // unset token reads as empty rather than null.
                return Convert.ToString(ViewState["OP_SSOToken"]);
            }
            set
            {
                ViewState["OP_SSOToken"] = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
             if (!IsPostBack)
             {
                 // ResolveUrl turns an app-relative path such as ~/x into a path under the site
                 // root. The three site links go through it, but the portal link below does not.
                 companyLink.HRef = base.ResolveUrl(CompanyURL);
                 groupLink.HRef = base.ResolveUrl(GroupURL);
                 privateLink.HRef = base.ResolveUrl(PrivateURL);
                 // The portal link is the CommPortal app setting with the token appended. For
                 // example, a setting P and a token T give P?SsoToken=T.
                 string commPortalURL = Convert.ToString(ConfigurationSettings.AppSettings["CommPortal"]) + "?SsoToken=" + OP_SSOToken;
                 commPortal.HRef = commPortalURL;
             }
        }
    }
}
