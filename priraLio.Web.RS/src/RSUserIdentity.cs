/*
 * Wraps the NordaVioUser returned by RSCommonFunctions.GetNordaVioUser in read-only properties.
 * The user is loaded in the constructor, and the user object and its company id are written into
 * the session there. Every property reads from that single loaded object. RSBasePage and
 * RSBaseUserControl create one instance per session and keep it under "USER_IDENTITY".
 */
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

using com.Bliss;
using com.Bliss.UI.Common;
using com.Bliss.Library;
using com.Bliss.ServiceFacade;

using priraLio.Web;
using priraLio.Web.Usercontrols;

using priraLio.Web.RS.AppCode.Lib;

namespace priraLio.Web.RS
{
    public class RSUserIdentity : Page
    {
        private NordaVioUser _rsUser;

        /// <summary>
        /// Runs the user lookup immediately and stores the result under "RSUSER" and "COMPANYID"
        /// through the session reachable from the Page base. Creating an instance therefore changes
        /// session state.
        /// </summary>
        public RSUserIdentity()
        {
            _rsUser = RSCommonFunctions.GetNordaVioUser();
            Session["RSUSER"] = _rsUser;
            Session["COMPANYID"] = _rsUser.RSCompanyId;
        }
      
        #region Public Properties

        /// <summary>
        /// Each property returns the matching field of the object captured at construction. Values
        /// do not change until a new identity is created.
        /// </summary>
        public string RSRoleName { get { return _rsUser.RSRoleName; } }
        public string RSGroupName { get { return _rsUser.RSGroupName; } }

        public bool RSCanWrite { get { return _rsUser.RSCanWrite; } }
        public bool RSCanDelete { get { return _rsUser.RSCanDelete; } }
        public string RSCurrentUser { get { return _rsUser.RSCurrentUser; } }

        public string RSUserEmail { get { return _rsUser.RSUserEmail; } }
        public string RSLastName { get { return _rsUser.RSLastName; } }
        public string RSFirstName { get { return _rsUser.RSFirstName; } }
        public int RSEmployeeId { get { return _rsUser.RSEmployeeId; } }
        public int RSCompanyId { get { return _rsUser.RSCompanyId; } }
        public int RSReportsTo { get { return _rsUser.RSReportsTo; } }

        public string RSCompanyName { get { return _rsUser.RSCompanyName; } }
        public string RSCompanyEmail { get { return _rsUser.RSCompanyEmail; } }
        public string RSCompanyPhone { get { return _rsUser.RSCompanyPhone; } }
        public string RSSpecialPermission { get { return _rsUser.RSSpecialPermission; } }
        public bool RSIsUserAuthenticated { get { return _rsUser.RSIsUserAuthenticated; } }
        public bool RSisLicensed { get { return _rsUser.RSisLicensed; } }

        /// <summary>
        /// RSPIN is read from the user's MobilePin and RSSSOToken from SSOToken, so these names
        /// differ from the underlying fields.
        /// </summary>
        public string RSPIN { get { return _rsUser.MobilePin; } }
        public string RSSSOToken { get { return _rsUser.SSOToken; } }
        public string RSPhotoPath { get { return _rsUser.RSPhotoPath; } }
        public string RSAttachmentPath { get { return _rsUser.RSAttachmentPath; } }

        #endregion

    }

}
