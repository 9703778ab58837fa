/*
 * Shows the signed-in user's friends in a data list. The host page must set OP_SSOToken before
 * this control loads. On the first request Page_Load checks that token with the user service and
 * keeps the returned company, user id, email and image name in ViewState. It then passes the
 * user's own id and company to GetUserFriends, which binds the list. For each bound friend the
 * get* helpers build the profile link, message link, message-link visibility, image URL and
 * display name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using com.Bliss.UI.Common;
using com.Bliss.Services;
using com.Bliss.Infrastructure;
using com.Bliss.ServiceFacade.User.Request;
using com.Bliss;
using System.Data;
using System.Configuration;
namespace priraLio.Web.RS.Bliss.Controls
{
    public partial class UserFriends : com.Bliss.UI.Common.UserControlBase
    {
        public DataTable dt;
        DataBaseClass dbClass = new DataBaseClass();
        public string OP_SSOToken
        {
            // Convert.ToString turns a missing ViewState entry into an empty string, which is the
            // value Page_Load tests for to detect an unset token.
            get { return Convert.ToString(this.ViewState["OP_SSOToken"]); }
            set { this.ViewState["OP_SSOToken"] = value; }
        }

        public int OP_LoggedInUserId
        {
            get
            {
                // A missing or unparsable ViewState value leaves the result at 0; the other
                // integer properties read their values the same way.
                int returnValue = 0;
                Int32.TryParse(Convert.ToString(this.ViewState["OP_LoggedInUserId"]), out returnValue);
                return returnValue;
            }
            set { this.ViewState["OP_LoggedInUserId"] = value.ToString(); }
        }

        public int OP_ProfileUserId
        {
            get
            {
                int returnValue = 0;
                Int32.TryParse(Convert.ToString(this.ViewState["OP_ProfileUserId"]), out returnValue);
                return returnValue;
            }
            set { this.ViewState["OP_ProfileUserId"] = value.ToString(); }
        }

        private int OP_CompanyID
        {
            get
            {
                int returnValue = 0;
                Int32.TryParse(Convert.ToString(this.ViewState["OP_CompanyID"]), out returnValue);
                return returnValue;
            }
            set { this.ViewState["OP_CompanyID"] = value.ToString(); }
        }
        private string OP_UserName
        {
            get { return Convert.ToString(this.ViewState["OP_UserName"]); }
            set { this.ViewState["OP_UserName"] = value; }
        }

        private string OP_ImageName
        {
            get { return Convert.ToString(this.ViewState["OP_ImageName"]); }
            set { this.ViewState["OP_ImageName"] = value; }
        }
        public List<IUser> lstFriend = new List<IUser>();
        
        protected void Page_Load(object sender, EventArgs e)
        {
            // Loading runs on the first request only; on post-backs the ids already stored in
            // ViewState keep serving the helper methods.
            if (!this.Page.IsPostBack)
            {
                if (OP_SSOToken == string.Empty)
                {
                    this.ExceptionMessage = "User Token propertiey not set.";
                    return;
                }
                IUserService userService = new UserService();
                var validateResult = userService.ValidateUserSsoToken(new com.Bliss.ServiceFacade.User.Request.ValidateUserSsoTokenRequest 
                { 
                    SsoToken = OP_SSOToken
                });
                // A null Data means the token was not accepted, so the control stops with a
                // message and binds nothing.
                if (validateResult.Data == null)
                {
                    this.ExceptionMessage = "Invalid User Token provided";
                    return;
                }

                this.OP_CompanyID = validateResult.Data.CompanyID;
                this.OP_LoggedInUserId = validateResult.Data.ID;
                this.OP_UserName = validateResult.Data.Email;
                this.OP_ImageName = validateResult.Data.ImageName;

                // The profile user is set to the logged-in user here, so the list shows that
                // user's own friends.
                OP_ProfileUserId = validateResult.Data.ID;

                GetUserFriends(OP_ProfileUserId, OP_CompanyID);
            }
        }
        public void GetUserFriends(int userId, int companyId)
        {
            IUserService userService = new UserService();

            var profileResult = userService.GetFriends(new GetFriendsRequest 
            { 
                 CompanyId = companyId, 
                 UserID = userId
             });


            // The service collection becomes the DataList source, so each row's data item is an
            // IUser that the helper methods cast back from object.
            lstFriend = profileResult.DataCollection.ToList();
            FreindList.DataSource = lstFriend;
            FreindList.DataBind();
        }
        /// <summary>
        /// Builds a friend's profile link: the current user's own entry links to UserDetails.aspx
        /// with no Id, and any other user gets an Id in the query string. For example, logged in as
        /// 42, a friend with id 7 gives ~/UserDetails.aspx?Id=7, resolved against the application
        /// root.
        /// </summary>
        public string getHREF(object sURL)
        {
            IUser usr = (com.Bliss.IUser)sURL;
            string UserID = usr.ID.ToString();
            if (OP_LoggedInUserId.ToString() == UserID)
            {
                return ResolveUrl("~/UserDetails.aspx"); 
            }
            else
            {
                return ResolveUrl("~/UserDetails.aspx?Id=" + UserID); 
            }
        }
        public string getHREFSendMessage(object sURL)
        {
            IUser usr = (com.Bliss.IUser)sURL;
            string UserID = usr.ID.ToString();
            // The user's own entry gets a dead # link, which matches getSendMessageVisible hiding
            // the link for the same case.
            if (OP_LoggedInUserId.ToString() == UserID)
            {
                return "#";
            }
            else
            {
                return ResolveUrl("~/RS/Bliss/SendMessage.aspx?ToId=" + UserID); 
            }
        }
        public bool getSendMessageVisible(object sURL)
        {
            IUser usr = (com.Bliss.IUser)sURL;
            string UserID = usr.ID.ToString();
            if (OP_LoggedInUserId.ToString() == UserID)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        public string getSRC(object imgSRC)
        {
            IUser usr = (com.Bliss.IUser)imgSRC;
            string ImageName = usr.ImageName;
            // NoImage marks a user without a picture; in that case the configured ImageUrl base is
            // joined with image_missing.jpg instead of the stored name.
            if (ImageName == "NoImage")
            {
                return ConfigurationManager.AppSettings["ImageUrl"].ToString() + "/image_missing.jpg";
            }
            else
            {
                return ConfigurationManager.AppSettings["ImageUrl"].ToString() + "/" + ImageName;
            }
        }
        public string getName(object nameSRC)
        {
            IUser usr = (com.Bliss.IUser)nameSRC;
            return usr.Name;
        }
    }
}
