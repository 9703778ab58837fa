/*
 * Lets a signed-in user write a private message to the user named by the ToId query string. On the
 * first request, Page_Load validates the SSO token set by the host and copies the validated user's
 * details into view state. It then looks up the recipient and shows either the message table or
 * the error block. The recipient id goes into a hidden field, which ButtonSend_Click reads on
 * postback to send the message and redirect. The host must set OP_SSOToken before the first
 * Page_Load, since nothing else fills the view state values the click handler needs.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using com.Bliss.UI.Common;
using com.Bliss.Infrastructure;
using com.Bliss.Services;
using com.Bliss;
using com.Bliss.ServiceFacade.Post.Request;
using com.Bliss.ServiceFacade.User.Request;

namespace priraLio.Web.RS.Bliss.Controls
{
    public partial class SendMessage : UserControlBase
    {
        /// <summary>
        /// ToUserID property
        /// </summary>
        public int ToUserID
        {
            get
            {
                // Returns 0 when ToId is missing or not an integer, because TryParse writes 0 on
                // failure. Page_Load treats 0 as no recipient.
                int _ToUserId = 0;
                if (System.Web.HttpContext.Current.Request.QueryString["ToId"] != null)
                {
                    int.TryParse(System.Web.HttpContext.Current.Request.QueryString["ToId"].ToString(),out _ToUserId);
                }
                return _ToUserId;
            }
        }

        /// <summary>
        /// OP_SSOToken page property
        /// </summary>
        public string OP_SSOToken
        {
            get
            {
                return Convert.ToString(ViewState["OP_SSOToken"]);
            }
            set
            {
                ViewState["OP_SSOToken"] = value;
            }
        }
        /// <summary>
        /// OP_LoggedInUserId page property
        /// </summary>
        public int OP_LoggedInUserId
        {
            get
            {
                int _OP_LoggedInUserId = 0;
                // Values are stored as strings and parsed back, so a missing or unparsable entry
                // reads as 0.
                int.TryParse(Convert.ToString(ViewState["OP_LoggedInUserId"]),out _OP_LoggedInUserId);
                return _OP_LoggedInUserId;
            }
            set
            {
                ViewState["OP_LoggedInUserId"] = value.ToString(); ;
            }
        }
        /// <summary>
        /// OP_ProfileUserId page property
        /// </summary>
        public int OP_ProfileUserId
        {
            get
            {
                int _OP_ProfileUserId = 0;
                int.TryParse(Convert.ToString(ViewState["OP_ProfileUserId"]), out _OP_ProfileUserId);
                return _OP_ProfileUserId;
            }
            set
            {
                ViewState["OP_ProfileUserId"] = value.ToString();
            }
        }
        /// <summary>
        /// OP_CompanyID page property
        /// </summary>
        private int OP_CompanyID
        {
            get
            {
                int _OP_CompanyID = 0;
                int.TryParse(Convert.ToString(ViewState["OP_CompanyID"]), out _OP_CompanyID);
                return _OP_CompanyID;
            }
            set
            {
                ViewState["OP_CompanyID"] = value.ToString(); ;
            }
        }
        /// <summary>
        /// OP_UserName page property
        /// </summary>
        private string OP_UserName
        {
            get
            {
                return Convert.ToString(ViewState["OP_UserName"]);
            }
            set
            {
                ViewState["OP_UserName"] = value;
            }
        }
        /// <summary>
        /// OP_ImageName page property
        /// </summary>
        private string OP_ImageName
        {
            get
            {
                return Convert.ToString(ViewState["OP_ImageName"]);
            }
            set
            {
                ViewState["OP_ImageName"] = value;
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {

                // An unset token reads as an empty string through Convert.ToString. This check
                // catches that before any service call is made.
                if (OP_SSOToken == string.Empty)
                {
                    ExceptionMessage = "User Token propertiey not set.";
                    return;
                }
                     

                IUserService userService = new UserService();

                // A null Data in the response means the token matched no user.
                TypedResponse<com.Bliss.IUser> validateSSOUserResp = userService.ValidateUserSsoToken(new ValidateUserSsoTokenRequest
                {
                    SsoToken = OP_SSOToken
                });
                
                if (validateSSOUserResp.Data == null)
                {
                    ExceptionMessage = "Invalid User Token provided";
                    return;
                }

                //Set properties

                OP_CompanyID = validateSSOUserResp.Data.CompanyID;
                // The logged-in id and the profile id both take the validated user's id. These
                // view state values are what the click handler uses on postback.
                OP_LoggedInUserId = validateSSOUserResp.Data.ID;
                OP_UserName = validateSSOUserResp.Data.Email;
                OP_ImageName = validateSSOUserResp.Data.ImageName;
                OP_ProfileUserId = validateSSOUserResp.Data.ID;


                // Start from the success layout. Each guard below switches back to the error block
                // and returns.
                errorDiv.Visible = false;
                maintable.Visible = true;

                hdnToUserId.Value = ToUserID.ToString();

                // A missing or unparsable ToId leaves no one to send to.
                if (ToUserID == 0)
                {
                    errorDiv.Visible = true;
                    maintable.Visible = false;
                    return;
                }

                // Sending a message to oneself is refused the same way.
                if (ToUserID == OP_LoggedInUserId)
                {
                    errorDiv.Visible = true;
                    maintable.Visible = false;
                    return;
                }

                // A fresh service instance fetches the recipient, and a null Data means no such
                // user.
                userService = new UserService();
                var user = userService.GetUser(new GetUserRequest { UserID = ToUserID });
                var tempuser = user.Data;

                if (tempuser == null)
                {
                    errorDiv.Visible = true;
                    maintable.Visible = false;
                    return;
                }

                string ImageName = tempuser.ImageName;
                // NoImage is matched as a marker and replaced by the placeholder image under the
                // ImageUrl setting. Any other name is appended to the same base, so base B and
                // name n.jpg give B/n.jpg.
                if (ImageName == "NoImage")
                {
                    imgToUser.ImageUrl = this.Page.ResolveUrl(System.Configuration.ConfigurationManager.AppSettings["ImageUrl"].ToString() + "/image_missing.jpg");
                }
                else
                {
                    imgToUser.ImageUrl = this.Page.ResolveUrl(System.Configuration.ConfigurationManager.AppSettings["ImageUrl"].ToString() + "/" + ImageName);
                }
                lnkToUserName.Text = tempuser.Name;

            }
        }

        protected void ButtonSend_Click(object sender, EventArgs e)
        {
            string message = base.GetLineBreaks(TextBoxScrap.Text);
            IPostService postService = new PostService();
            int toUserId = 0;
            // The recipient comes from the hidden field written on first load, not from the query
            // string. A value of 0 or a non-number shows the error block instead of sending.
            int.TryParse(hdnToUserId.Value, out toUserId);
            if (toUserId != 0)
            {


                postService.SendPrivateMessage(new SendPrivateMessageRequest
                {
                    FromUserID = OP_LoggedInUserId,
                    ParentPostID = null,
                    ToUserID = toUserId,
                    Message = message
                });
                // Redirect ends this response, so nothing after the send runs.
                Response.Redirect("~/RS/Bliss/PrivateMessage.aspx");
            }
            else
            {
                errorDiv.Visible = true;
                maintable.Visible = false;
            }
        }
    }
}
