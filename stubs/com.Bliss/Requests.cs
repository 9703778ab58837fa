// Stand-in for com.Bliss, written for this project: the request classes of the community service's user and post facades.
using System.Collections.Generic;

namespace com.Bliss.ServiceFacade.User.Request
{
    public class ValidateUserSsoTokenRequest { public string SsoToken { get; set; } }
    public class GetUserRequest { public int UserID { get; set; } }
    public class GetUsersRequest { public int CompanyId { get; set; } }
    public class GetFriendsRequest { public int CompanyId { get; set; } public int UserID { get; set; } }
    public class GetUserGroupsRequest { public int UserId { get; set; } }
    public class GetGroupRequest { public int GroupId { get; set; } }
    public class GetGroupStatusRequest { public int GroupId { get; set; } public int UserId { get; set; } }
}

namespace com.Bliss.ServiceFacade.Post.Request
{
    /// <summary>A wall post (GroupId null: the poster's company wall) or, with ToPostID, a reply.</summary>
    public class PostRequest
    {
        public int FromUserID { get; set; }
        public int? ToPostID { get; set; }
        public string Message { get; set; }
        public int? GroupId { get; set; }
    }
    public class DeletePostRequest { public int PostID { get; set; } }
    public class GetPostRequest { public int CompanyId { get; set; } }
    public class GetChildPostRequest { public int ParentId { get; set; } }
    public class GetPrivatePostRequest { public int UserID { get; set; } }
    public class GetGroupMessageRequest { public List<int> GroupIds { get; set; } }
    /// <summary>A new private message to ToUserID, or with ParentPostID a reply in that thread.</summary>
    public class SendPrivateMessageRequest
    {
        public int FromUserID { get; set; }
        public int? ParentPostID { get; set; }
        public int? ToUserID { get; set; }
        public string Message { get; set; }
    }
}
