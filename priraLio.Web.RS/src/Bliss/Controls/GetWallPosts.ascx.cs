/*
 * A user control that shows a company wall of posts and their replies. On first load it validates
 * an SSO token, stores the user's company, ID, email and image name in view state and hidden
 * fields, and binds the company's posts, newest first, to an outer grid. Each row of that grid
 * holds a nested grid of replies. Posting a message or a reply calls the post service and then
 * rebinds. Deleting re-reads the posts from the service and deletes only when the logged-in user
 * passes the same author test that decided whether the delete image was shown. Every postback
 * handler depends on the IDs stored during the first Page_Load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using com.Bliss.UI.Common;
using com.Bliss;
using com.Bliss.Models;
using com.Bliss.ServiceFacade.Post.Request;
using com.Bliss.ServiceFacade.Post.Response;
using com.Bliss.ServiceFacade.User.Request;
using com.Bliss.ServiceFacade.User.Response;

namespace priraLio.Web.RS.Bliss.Controls
{
	public class GetWallPosts : UserControlBase
	{
		/// <summary>
		/// Each of these hidden fields carries one value into the rendered page; the int-backed
		/// properties below also keep their value in view state.
		/// </summary>
		protected HiddenField hdnOP_SSoToken;
		protected HiddenField hdnOP_LoggedInUserId;
		protected HiddenField hdnOP_ProfileUserId;
		protected HiddenField hdnOP_CompanyID;
		protected HiddenField hdnOP_UserName;
		protected HiddenField hdnOP_ImageName;
		protected HtmlGenericControl divsuccess;
		protected HtmlGenericControl diverror;
		protected Panel pnlPostSection;
		protected TextBox TextBoxScrap;
		protected RequiredFieldValidator RequiredFieldValidator1;
		protected Button ButtonPostScrap;
		protected GridView GridViewWallPosts;

		public string OP_SSOToken
		{
			// Read straight from the hidden field, so the host must set it before the first
			// Page_Load runs.
			get { return this.hdnOP_SSoToken.Value; }
			set { this.hdnOP_SSoToken.Value = value; }
		}

		public int OP_LoggedInUserId
		{
			get
			{
				// Yields 0 until a token has been validated, for example after an empty or invalid
				// token.
				object userId = ViewState["OP_LoggedInUserId"];
				return userId == null ? 0 : (int)userId;
			}

			set
			{
				// The setter writes both stores, but the getter reads only view state.
				ViewState["OP_LoggedInUserId"] = value;
				this.hdnOP_LoggedInUserId.Value = value.ToString();
			}
		}

		public int OP_ProfileUserId
		{
			get
			{
				object profileUserId = ViewState["OP_ProfileUserId"];
				return profileUserId == null ? 0 : (int)profileUserId;
			}

			set
			{
				ViewState["OP_ProfileUserId"] = value;
				this.hdnOP_ProfileUserId.Value = value.ToString();
			}
		}

		private int OP_CompanyID
		{
			get
			{
				object companyId = ViewState["OP_CompanyID"];
				return companyId == null ? 0 : (int)companyId;
			}

			set
			{
				ViewState["OP_CompanyID"] = value;
				this.hdnOP_CompanyID.Value = value.ToString();
			}
		}

		private string OP_UserName
		{
			get { return this.hdnOP_UserName.Value; }
			set { this.hdnOP_UserName.Value = value; }
		}

		private string OP_ImageName
		{
			get { return this.hdnOP_ImageName.Value; }
			set { this.hdnOP_ImageName.Value = value; }
		}

		protected void Page_Load(object sender, EventArgs e)
		{
			if (!IsPostBack)
			{
				ClearMessage();
				// Checked only on the first request; postbacks reuse the values stored below. With
				// an empty or invalid token only a message is set and the grid is never bound.
				if (this.OP_SSOToken == string.Empty)
				{
					ExceptionMessage = "User Token propertiey not set.";
				}
				else
				{
					com.Bliss.Services.IUserService serviceOP_SSO = new com.Bliss.Services.UserService();
					com.Bliss.Infrastructure.TypedResponse<IUser> response = serviceOP_SSO.ValidateUserSsoToken(new ValidateUserSsoTokenRequest { SsoToken = OP_SSOToken });
					if (response.Data == null)
					{
						ExceptionMessage = "Invalid User Token provided";
					}
					else
					{
						// Both the logged-in and the profile ID come from the same validated user
						// record.
						this.OP_CompanyID = response.Data.CompanyID;
						this.OP_LoggedInUserId = response.Data.ID;
						this.OP_UserName = response.Data.Email;
						this.OP_ImageName = response.Data.ImageName;
						this.OP_ProfileUserId = response.Data.ID;

						// Check the user is viewing own profile
						if (this.OP_LoggedInUserId == this.OP_ProfileUserId)
							this.pnlPostSection.Visible = true;
						else
							this.pnlPostSection.Visible = false;

						BindGrid();
					}
				}
			}
		}

		protected void ButtonPostScrap_Click(object sender, EventArgs e)
		{
			// ToPostID and GroupId are null here, whereas a reply passes the parent post's ID as
			// ToPostID.
			string messageText = GetLineBreaks(this.TextBoxScrap.Text);

			com.Bliss.Services.IPostService pobj = new com.Bliss.Services.PostService();
			pobj.Post(new PostRequest() { FromUserID = OP_LoggedInUserId, ToPostID = null, Message = messageText, GroupId = null });
			
			// Clears the box and rebinds so the new post appears in place of the old list.
			this.TextBoxScrap.Text = "";
			BindGrid();
		}

		private void BindGrid()
		{
			// Clears any earlier message first; a failure in the service or while sorting becomes
			// ErrorMessage and the grid keeps its old content.
			ClearMessage();

			try
			{
				com.Bliss.Services.IPostService pobj = new com.Bliss.Services.PostService();
				com.Bliss.Infrastructure.TypedCollectionResponse<IPost> dataCollection = pobj.GetPosts(new GetPostRequest() { CompanyId = OP_CompanyID });

				List<IPost> pl = dataCollection.DataCollection.ToList();

				// Order results by latest
				pl.ForEach(p => p.Comments = p.Comments.OrderBy(q => q.SendDate).ToList());
				pl = pl.OrderByDescending(p => p.SendDate).ToList();

				// Reassigning PageIndex keeps the current page;
				// GridViewWallPosts_PageIndexChanging sets the new index before calling this.
				GridViewWallPosts.PageIndex = GridViewWallPosts.PageIndex;
				GridViewWallPosts.DataSource = pl;
				GridViewWallPosts.DataBind();
			}
			catch (Exception ex)
			{
				ErrorMessage = ex.Message;
			}
		}

		private void BindGridToChild(GridView childGridView, int ParentID)
		{
			com.Bliss.Services.IPostService pobj = new com.Bliss.Services.PostService();
			// Replies are fetched fresh by parent ID and sorted oldest first; unlike BindGrid, no
			// exception is caught here.
			com.Bliss.Infrastructure.TypedCollectionResponse<IPost> dataCollectionPosts = pobj.GetChildPosts(new GetChildPostRequest() { ParentId = ParentID });

			List<IPost> plpost = dataCollectionPosts.DataCollection.ToList();
			plpost = plpost.OrderBy(p => p.SendDate).ToList();

			childGridView.PageIndex = childGridView.PageIndex;
			childGridView.DataSource = plpost;
			childGridView.DataBind();
		}

		protected void rptUserDetails_ItemCommand(object source, GridViewCommandEventArgs e)
		{
			if (e.CommandName.Equals("DeletePost"))
			{
				// CommandArgument holds the ID of the reply to delete.
				int iPostID = Convert.ToInt32(e.CommandArgument);
				com.Bliss.Services.IPostService pobj = new com.Bliss.Services.PostService();

				// Fixed counts of Parent steps lead from the image button to the nested grid (six)
				// and to the outer row (eight); changing the nesting in the row template makes
				// these `as` casts return null.
				GridView childGridView = ((ImageButton)e.CommandSource).Parent.Parent.Parent.Parent.Parent.Parent as GridView;
				GridViewRow gridViewRow = ((ImageButton)e.CommandSource).Parent.Parent.Parent.Parent.Parent.Parent.Parent.Parent as GridViewRow;
				HiddenField hiddenField = gridViewRow.FindControl("hdnID") as HiddenField;
				// As the delete image is shown: only the reply's author or the author of the post it answers deletes it.
				if (pobj.GetChildPosts(new GetChildPostRequest() { ParentId = Int32.Parse(hiddenField.Value) }).DataCollection.Any(p => p.ID == iPostID && (p.PostedBy.ID == this.OP_LoggedInUserId || p.Parent.PostedBy.ID == this.OP_LoggedInUserId)))
					pobj.DeletePost(new DeletePostRequest() { PostID = iPostID });
				// Rebinds the replies whether or not the delete took place.
				BindGridToChild(childGridView, Int32.Parse(hiddenField.Value));
			}
		}

		public void rptUserDetails_ItemDataBound(object sender, GridViewRowEventArgs e)
		{
			GridViewRow row = e.Row;
			ImageButton imgDeletePost = row.FindControl("imgDeletePost") as ImageButton;
			if (imgDeletePost != null)
			{
				// When the user cancels the confirm dialog it returns false, which stops the
				// postback.
				imgDeletePost.Attributes.Add("onclick", "javascript:return confirm('Are you sure that you want to delete this Reply ?')");

				var userPost = (IPost)row.DataItem;
				// The reply's author or the author of the post it answers sees the delete image;
				// rptUserDetails_ItemCommand checks the same rule again on the server.
				if (userPost.PostedBy.ID == this.OP_LoggedInUserId || userPost.Parent.PostedBy.ID == this.OP_LoggedInUserId)
					imgDeletePost.Visible = true;
				else
					imgDeletePost.Visible = false;
			}

			if (e.Row.RowType == DataControlRowType.DataRow)
			{
				// Hover highlighting applies only to data rows, and the row template must contain
				// an itemRow.
				System.Web.UI.HtmlControls.HtmlTableRow itemRow = row.FindControl("itemRow") as System.Web.UI.HtmlControls.HtmlTableRow;
				itemRow.Attributes["onmouseover"] = "this.style.backgroundColor='#F0F3F4'";
				itemRow.Attributes["onmouseout"] = "this.style.backgroundColor='Transparent'";
			}
		}

		protected void rptUserDetails_PageIndexChanging(object sender, GridViewPageEventArgs e)
		{
			GridView childGridView = (GridView)sender;
			// Two steps up from the nested grid reach the outer GridViewRow that holds the parent
			// ID.
			GridViewRow gridViewRow = ((GridView)sender).Parent.Parent as GridViewRow;
			HiddenField hiddenField = gridViewRow.FindControl("hdnID") as HiddenField;
			// Sets the new index before rebinding so that BindGridToChild keeps it.
			childGridView.PageIndex = e.NewPageIndex;
			BindGridToChild(childGridView, Int32.Parse(hiddenField.Value));
		}

		protected void GridViewWallPosts_RowCommand(object sender, GridViewCommandEventArgs e)
		{
			// Reply Click
			GridViewRow row = null;
			HiddenField hdnID = null;
			int iHdnID = 0;
			if (e.CommandName == "Reply")
			{
				// The button's naming container is the outer row, which holds both hdnID and
				// txtReply.
				row = (GridViewRow)((Button)e.CommandSource).NamingContainer;
				hdnID = row.FindControl("hdnID") as HiddenField;
				if (hdnID != null)
				{
					iHdnID = Convert.ToInt32(hdnID.Value);

					TextBox txtWallReply = row.FindControl("txtReply") as TextBox;
					if (txtWallReply != null)
					{
						string replyMessage = txtWallReply.Text;

						com.Bliss.Services.IPostService pobj = new com.Bliss.Services.PostService();
						pobj.Post(new PostRequest() { FromUserID = OP_LoggedInUserId, ToPostID = iHdnID, Message = GetLineBreaks(replyMessage) });

						// Bind the Grid which handles Reply messages
						GridView gridview = row.FindControl("rptUserDetails") as GridView;
						if (gridview != null)
						{
							// Replies are sorted oldest first, so setting PageIndex to PageCount
							// before binding aims at the last page, where the new reply sits.
							gridview.PageIndex = gridview.PageCount;
							BindGridToChild(gridview, iHdnID);
						}

						// Empty the textbox content
						txtWallReply.Text = "";
					}
				}
			}

				// Delete Clicked
			else if (e.CommandName == "DeleteMainPost")
			{
				row = (GridViewRow)((ImageButton)e.CommandSource).NamingContainer;
				hdnID = row.FindControl("hdnID") as HiddenField;
				if (hdnID != null)
				{
					iHdnID = Convert.ToInt32(hdnID.Value);
					com.Bliss.Services.IPostService pobj = new com.Bliss.Services.PostService();
					// As the delete image is shown: only the user's own post on the company wall is deleted.
					if (pobj.GetPosts(new GetPostRequest() { CompanyId = OP_CompanyID }).DataCollection.Any(p => p.ID == iHdnID && p.PostedBy.ID == this.OP_LoggedInUserId))
						pobj.DeletePost(new DeletePostRequest() { PostID = iHdnID });
					// Rebinds the whole wall whether or not the delete took place.
					BindGrid();
				}
			}

		}

		protected void GridViewWallPosts_RowDataBound(object sender, GridViewRowEventArgs e)
		{
			GridViewRow row = e.Row;
			ImageButton imgDeleteMainPost = row.FindControl("imgDeleteMainPost") as ImageButton;
			if (imgDeleteMainPost != null)
			{
				imgDeleteMainPost.Attributes.Add("onclick", "javascript:return confirm('Are you sure that you want to delete this Post ?')");

				var userPost = (IPost)row.DataItem;
				// Only the post's author sees the delete image, matching the server check in
				// GridViewWallPosts_RowCommand.
				if (userPost.PostedBy.ID == this.OP_LoggedInUserId)
					imgDeleteMainPost.Visible = true;
				else
					imgDeleteMainPost.Visible = false;
			}

			GridView rptUserDetails = row.FindControl("rptUserDetails") as GridView;
			if (rptUserDetails != null)
			{
				var userPost = e.Row.DataItem as IPost;
				// The first bind uses the Comments already loaded by BindGrid; later paging and
				// replies fetch again through GetChildPosts.
				rptUserDetails.DataSource = userPost.Comments;
				rptUserDetails.DataBind();
			}

			RequiredFieldValidator reqReply = row.FindControl("reqReply") as RequiredFieldValidator;
			Button btnReply = row.FindControl("btnReply") as Button;
			if (btnReply != null)
			{
				TextBox txtReply = row.FindControl("txtReply") as TextBox;
				// Each row gets a new GUID as its validation group, so an empty reply box blocks
				// only its own row's Reply button. reqReply is assumed to exist whenever btnReply
				// does.
				string replyKey = Guid.NewGuid().ToString();
				btnReply.ValidationGroup = replyKey;
				reqReply.ValidationGroup = replyKey;
			}
		}

		protected void GridViewWallPosts_PageIndexChanging(object sender, GridViewPageEventArgs e)
		{
			// The data source isn't kept across postbacks, so the new index is set and the grid is
			// bound again.
			this.GridViewWallPosts.PageIndex = e.NewPageIndex;
			BindGrid();
		}
	}
}
