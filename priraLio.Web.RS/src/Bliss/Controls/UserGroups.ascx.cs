/*
 * Validates an SSO token through the user service on first load, keeps the returned company id,
 * user id, email and image name in ViewState, and binds that user's groups to the GroupList data
 * list. The OP_ properties store their values in ViewState so they survive postbacks; the integer
 * ones are stored as strings and parsed back, which gives 0 when the entry is unset or not
 * numeric. OP_SSOToken must be set before Page_Load runs on the first request, or only an error
 * message is set and nothing is bound. getHREF, getSRC and getName each take a bound item as
 * object, cast it to IGroup and return its detail link, image URL or name.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web;
using System.Linq;
using System.Web.Security;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using com.Bliss.UI.Common;
using com.Bliss.Services;
using com.Bliss.ServiceFacade.User.Request;

namespace priraLio.Web.RS.Bliss.Controls
{
    public partial class UserGroups : UserControlBase
    {
        DataBaseClass dbClass = new DataBaseClass();
        /// <summary>
        /// Holds the groups from the last GetUserGroups call and stays empty until that call runs.
        /// </summary>
        public List<com.Bliss.IGroup> lstGroups = new List<com.Bliss.IGroup>();

        public string OP_SSOToken
        {
            get { return Convert.ToString(ViewState["OP_SSOToken"]); }
            set { ViewState["OP_SSOToken"] = value; }
        }

        public int OP_LoggedInUserId
        {
            get
            {
                int op;
                // Convert.ToString turns a missing entry into an empty string, and TryParse then
                // leaves op at 0.
                int.TryParse(Convert.ToString(ViewState["OP_LoggedInUserId"]), out op);
                return op;
            }
            set { ViewState["OP_LoggedInUserId"] = value.ToString(); }
        }

        public int OP_ProfileUserId
        {
            get
            {
                int op;
                int.TryParse(Convert.ToString(ViewState["OP_ProfileUserId"]), out op);
                return op;
            }
            set { ViewState["OP_ProfileUserId"] = value.ToString(); }
        }

        public System.Data.DataTable dt;

        private int OP_CompanyID
        {
            get
            {
                int op;
                int.TryParse(Convert.ToString(ViewState["OP_CompanyID"]), out op);
                return op;
            }
            set { ViewState["OP_CompanyID"] = value.ToString(); }
        }
        private string OP_UserName
        {
            get { return Convert.ToString(ViewState["OP_UserName"]); }
            set { ViewState["OP_UserName"] = value; }
        }

        private string OP_ImageName
        {
            get { return Convert.ToString(ViewState["OP_ImageName"]); }
            set { ViewState["OP_ImageName"] = value; }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                // An unset token reads back as an empty string, so a caller that never set it
                // lands here.
                if (OP_SSOToken == string.Empty)
                {
                    ExceptionMessage = "User Token propertiey not set.";
                    return;
                }

                var userService = new UserService();

                var response = userService.ValidateUserSsoToken(new ValidateUserSsoTokenRequest
                {
                    SsoToken = OP_SSOToken
                });

                // A null Data means the token was not accepted, so the user fields and the group
                // list are left unset.
                if (response.Data == null)
                {
                    ExceptionMessage = "Invalid User Token provided";
                    return;
                }

                OP_CompanyID = response.Data.CompanyID;
                OP_LoggedInUserId = response.Data.ID;
                OP_UserName = response.Data.Email;
                OP_ImageName = response.Data.ImageName;

                // The profile shown is the logged-in user's own, so the groups loaded are that
                // user's.
                OP_ProfileUserId = response.Data.ID;

                GetUserGroups(OP_ProfileUserId);

            }
        }
        public void GetUserGroups(int userId)
        {
            var userService = new UserService();

            var response = userService.GetUserGroups(new GetUserGroupsRequest
            {
                UserId = userId
            });

            lstGroups = response.DataCollection.ToList<com.Bliss.IGroup>();
            GroupList.DataSource = lstGroups;
            GroupList.DataBind(); 
        }
        
        public string getHREF(object sURL)
        {
            com.Bliss.IGroup group = (com.Bliss.IGroup)sURL;
            string strGroupId = group.Id.ToString();
            // ResolveUrl turns the leading ~ into the application path; a group with Id 42 gives a
            // link ending in GroupDetail.aspx?Id=42.
            return base.ResolveUrl("~/GroupDetail.aspx?Id=" + strGroupId);
        }

        public string getSRC(object imgSRC)
        {
            com.Bliss.IGroup group = (com.Bliss.IGroup)imgSRC;
            string src = group.ImageName;
            // The "NoImage" marker swaps in a fixed placeholder file; any other name is appended
            // to the ImageUrl setting, so "g1.png" gives "{ImageUrl}/g1.png".
            if (src == "NoImage")
            {
                return ConfigurationManager.AppSettings["ImageUrl"].ToString() + "/image_missing.jpg";
            }
            return ConfigurationManager.AppSettings["ImageUrl"].ToString() + "/" + src;
        }

        public string getName(object nameSRC)
        {
            com.Bliss.IGroup name = (com.Bliss.IGroup)nameSRC;
            return name.GroupName;
        }
    }
}
