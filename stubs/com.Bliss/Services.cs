// Stand-in for com.Bliss, written for this project: the community service's user and post services, working on its own store.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using com.Bliss.Infrastructure;
using com.Bliss.ServiceFacade.Post.Request;
using com.Bliss.ServiceFacade.User.Request;

namespace com.Bliss.Services
{
    public interface IUserService
    {
        TypedResponse<IUser> ValidateUserSsoToken(ValidateUserSsoTokenRequest request);
        TypedResponse<IUser> GetUser(GetUserRequest request);
        TypedResponse<IUser> GetBotUser(GetUsersRequest request);
        TypedCollectionResponse<IUser> GetFriends(GetFriendsRequest request);
        TypedCollectionResponse<IGroup> GetUserGroups(GetUserGroupsRequest request);
    }

    public class UserService : IUserService
    {
        private const string UserColumns = "SELECT ID, CompanyID, Name, Email, ImageName FROM Users ";

        internal static IUser MapUser(IDataRecord r) => new User
        {
            ID = Convert.ToInt32(r["ID"]), CompanyID = Convert.ToInt32(r["CompanyID"]), Name = r["Name"].ToString(),
            Email = r["Email"].ToString(), ImageName = r["ImageName"].ToString()
        };

        private static IGroup MapGroup(IDataRecord r) => new Group
        {
            Id = Convert.ToInt32(r["ID"]), GroupName = r["GroupName"].ToString(), ImageName = r["ImageName"].ToString()
        };

        private static TypedResponse<T> One<T>(List<T> rows) => new TypedResponse<T> { Data = rows.FirstOrDefault() };

        /// <summary>
        /// The user that holds the token; Data is null for an empty or unknown token. A portal user's token is known from
        /// their first visit on (single sign-on, Store.SignOn).
        /// </summary>
        public TypedResponse<IUser> ValidateUserSsoToken(ValidateUserSsoTokenRequest request)
        {
            if (string.IsNullOrEmpty(request.SsoToken)) return new TypedResponse<IUser>();
            var users = Store.Query(UserColumns + "WHERE SsoToken = @token", MapUser, "@token", request.SsoToken);
            if (users.Count == 0 && Store.SignOn(request.SsoToken))
                users = Store.Query(UserColumns + "WHERE SsoToken = @token", MapUser, "@token", request.SsoToken);
            return One(users);
        }

        public TypedResponse<IUser> GetUser(GetUserRequest request) =>
            One(Store.Query(UserColumns + "WHERE ID = @id", MapUser, "@id", request.UserID));

        /// <summary>The company's bot user (the service's own poster), if it has one.</summary>
        public TypedResponse<IUser> GetBotUser(GetUsersRequest request) =>
            One(Store.Query(UserColumns + "WHERE CompanyID = @company AND IsBot = 1 ORDER BY ID", MapUser, "@company", request.CompanyId));

        /// <summary>The user's friends in the company given: the company's other members.</summary>
        public TypedCollectionResponse<IUser> GetFriends(GetFriendsRequest request) => new TypedCollectionResponse<IUser>
        {
            DataCollection = Store.Query(UserColumns + "WHERE CompanyID = @company AND ID <> @user ORDER BY Name",
                MapUser, "@company", request.CompanyId, "@user", request.UserID)
        };

        /// <summary>The groups the user is a member of (not pending, not blocked).</summary>
        public TypedCollectionResponse<IGroup> GetUserGroups(GetUserGroupsRequest request) => new TypedCollectionResponse<IGroup>
        {
            DataCollection = Store.Query("SELECT g.ID, g.GroupName, g.ImageName FROM GroupInfo g JOIN GroupMembers m ON m.GroupID = g.ID " +
                "WHERE m.UserID = @user AND m.Status = @member ORDER BY g.GroupName", MapGroup, "@user", request.UserId, "@member", Invitaion.Member.ToString())
        };

        public TypedResponse<IGroup> GetGroup(GetGroupRequest request) =>
            One(Store.Query("SELECT ID, GroupName, ImageName FROM GroupInfo WHERE ID = @id", MapGroup, "@id", request.GroupId));

        /// <summary>The user's membership of the group; Data is null when the user never joined or was invited.</summary>
        public TypedResponse<IUserGroup> GetGroupStatus(GetGroupStatusRequest request) =>
            One(Store.Query("SELECT Status FROM GroupMembers WHERE GroupID = @group AND UserID = @user",
                r => (IUserGroup)new UserGroup { Status = r["Status"].ToString() },
                "@group", request.GroupId, "@user", request.UserId));
    }

    public interface IPostService
    {
        void Post(PostRequest request);
        void DeletePost(DeletePostRequest request);
        void SendPrivateMessage(SendPrivateMessageRequest request);
        TypedCollectionResponse<IPost> GetPosts(GetPostRequest request);
        TypedCollectionResponse<IPost> GetChildPosts(GetChildPostRequest request);
        TypedCollectionResponse<IPost> GetPrivatePosts(GetPrivatePostRequest request);
        TypedCollectionResponse<IPost> GetGroupMessages(GetGroupMessageRequest request);
    }

    public class PostService : IPostService
    {
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";

        /// <summary>
        /// A wall post or reply by the user. A reply goes to its parent's wall; a group post needs a member of the group.
        /// An empty message is not posted.
        /// </summary>
        public void Post(PostRequest request)
        {
            if (string.IsNullOrWhiteSpace(request.Message)) return;
            IUser from = User(request.FromUserID);
            if (from == null) throw new InvalidOperationException("Unknown user");
            Post parent = request.ToPostID.HasValue ? Load("ID = @id", "@id", request.ToPostID.Value).FirstOrDefault() : null;
            if (request.ToPostID.HasValue && parent == null) throw new InvalidOperationException("The post no longer exists");
            int? groupId = parent != null ? parent.GroupId : request.GroupId;
            if (groupId.HasValue && !Store.Query("SELECT 1 FROM GroupMembers WHERE GroupID = @group AND UserID = @user AND Status = @member",
                    r => 1, "@group", groupId.Value, "@user", from.ID, "@member", Invitaion.Member.ToString()).Any())
                throw new InvalidOperationException("User doesn't belong to this group");
            Insert(from.ID, parent != null && parent.ToID != 0 ? (int?)parent.ToID : null, parent?.ID, groupId,
                parent != null ? Store.Query("SELECT CompanyID FROM Posts WHERE ID = @id", r => Convert.ToInt32(r[0]), "@id", parent.ID)[0] : from.CompanyID,
                request.Message);
        }

        /// <summary>A new message to ToUserID or, with ParentPostID, a reply in that thread to its other party. An empty message is not sent.</summary>
        public void SendPrivateMessage(SendPrivateMessageRequest request)
        {
            if (string.IsNullOrWhiteSpace(request.Message)) return;
            IUser from = User(request.FromUserID);
            if (from == null) throw new InvalidOperationException("Unknown user");
            if (request.ParentPostID.HasValue)
            {
                Post parent = Load("ID = @id AND ToID IS NOT NULL", "@id", request.ParentPostID.Value).FirstOrDefault();
                if (parent == null) throw new InvalidOperationException("The message no longer exists");
                Insert(from.ID, parent.FromId == from.ID ? parent.ToID : parent.FromId, parent.ID, null, from.CompanyID, request.Message);
            }
            else
            {
                IUser to = request.ToUserID.HasValue ? User(request.ToUserID.Value) : null;
                if (to == null) throw new InvalidOperationException("Unknown recipient");
                Insert(from.ID, to.ID, null, null, from.CompanyID, request.Message);
            }
        }

        /// <summary>Deletes the post with its replies.</summary>
        public void DeletePost(DeletePostRequest request) =>
            Store.Execute("DELETE FROM Posts WHERE ID = @id OR ParentID = @id", "@id", request.PostID);

        /// <summary>The company wall: posts that are neither private nor for a group, with their replies.</summary>
        public TypedCollectionResponse<IPost> GetPosts(GetPostRequest request) =>
            WithComments(Load("ParentID IS NULL AND ToID IS NULL AND GroupID IS NULL AND CompanyID = @company", "@company", request.CompanyId));

        public TypedCollectionResponse<IPost> GetChildPosts(GetChildPostRequest request)
        {
            Post parent = Load("ID = @id", "@id", request.ParentId).FirstOrDefault();
            return new TypedCollectionResponse<IPost> { DataCollection = parent == null ? new List<IPost>() : Children(parent) };
        }

        /// <summary>The threads the user sent or received, with their replies.</summary>
        public TypedCollectionResponse<IPost> GetPrivatePosts(GetPrivatePostRequest request) =>
            WithComments(Load("ParentID IS NULL AND ToID IS NOT NULL AND (FromID = @user OR ToID = @user)", "@user", request.UserID));

        public TypedCollectionResponse<IPost> GetGroupMessages(GetGroupMessageRequest request)
        {
            var ids = (request.GroupIds ?? new List<int>()).Distinct().ToList();
            if (ids.Count == 0) return new TypedCollectionResponse<IPost>();
            var args = new List<object>();
            for (int i = 0; i < ids.Count; i++) { args.Add("@g" + i); args.Add(ids[i]); }
            return WithComments(Load("ParentID IS NULL AND GroupID IN (" + string.Join(", ", ids.Select((id, i) => "@g" + i)) + ")", args.ToArray()));
        }

        private static IUser User(int id) => new UserService().GetUser(new GetUserRequest { UserID = id }).Data;

        private static void Insert(int fromId, int? toId, int? parentId, int? groupId, int companyId, string message) =>
            Store.Execute("INSERT INTO Posts (FromID, ToID, ParentID, GroupID, CompanyID, Message, SendDate) VALUES (@from, @to, @parent, @group, @company, @message, @date)",
                "@from", fromId, "@to", toId, "@parent", parentId, "@group", groupId, "@company", companyId, "@message", message,
                "@date", DateTime.Now.ToString(DateFormat, CultureInfo.InvariantCulture));

        private static List<Post> Load(string where, params object[] args)
        {
            var users = new Dictionary<int, IUser>();
            Func<int, IUser> user = id => users.TryGetValue(id, out var u) ? u : (users[id] = User(id));
            var posts = Store.Query("SELECT ID, FromID, ToID, GroupID, Message, SendDate FROM Posts WHERE " + where + " ORDER BY ID",
                r => new Post
                {
                    ID = Convert.ToInt32(r["ID"]), FromId = Convert.ToInt32(r["FromID"]), ToID = Store.NullableInt(r, "ToID") ?? 0,
                    GroupId = Store.NullableInt(r, "GroupID"), Message = r["Message"].ToString(),
                    SendDate = DateTime.ParseExact(r["SendDate"].ToString(), DateFormat, CultureInfo.InvariantCulture)
                }, args);
            foreach (var post in posts)
            {
                post.PostedBy = user(post.FromId) ?? new User { ID = post.FromId, Name = "(removed user)", ImageName = "NoImage" };
                post.PostedTo = post.ToID == 0 ? null : user(post.ToID) ?? new User { ID = post.ToID, Name = "(removed user)", ImageName = "NoImage" };
            }
            return posts;
        }

        private static List<IPost> Children(Post parent)
        {
            var children = Load("ParentID = @id", "@id", parent.ID);
            children.ForEach(c => c.Parent = parent);
            return children.Cast<IPost>().ToList();
        }

        private static TypedCollectionResponse<IPost> WithComments(List<Post> posts)
        {
            posts.ForEach(p => p.Comments = Children(p));
            return new TypedCollectionResponse<IPost> { DataCollection = posts.Cast<IPost>().ToList() };
        }
    }
}
