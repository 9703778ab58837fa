// Stand-in for com.Bliss, written for this project: the community service's data types as its callers see them (users, groups, memberships, posts) and the response wrappers.
using System;
using System.Collections.Generic;

namespace com.Bliss
{
    public interface IUser
    {
        int ID { get; }
        int CompanyID { get; }
        string Name { get; }
        string Email { get; }
        string ImageName { get; }
    }

    public interface IGroup
    {
        int Id { get; }
        string GroupName { get; }
        string ImageName { get; }
    }

    /// <summary>A user's membership of a group; Status is one of the Invitaion names.</summary>
    public interface IUserGroup
    {
        string Status { get; }
    }

    /// <summary>A wall post, group message or private message; replies are in Comments and point back through Parent.</summary>
    public interface IPost
    {
        int ID { get; }
        string Message { get; }
        DateTime SendDate { get; }
        int FromId { get; }
        int ToID { get; }
        int? GroupId { get; }
        IUser PostedBy { get; }
        IUser PostedTo { get; }
        IPost Parent { get; }
        List<IPost> Comments { get; set; }
    }

    public enum Invitaion { Pending, Member, Blocked }

    internal class User : IUser
    {
        public int ID { get; set; }
        public int CompanyID { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string ImageName { get; set; }
    }

    internal class Group : IGroup
    {
        public int Id { get; set; }
        public string GroupName { get; set; }
        public string ImageName { get; set; }
    }

    internal class UserGroup : IUserGroup
    {
        public string Status { get; set; }
    }

    internal class Post : IPost
    {
        public int ID { get; set; }
        public string Message { get; set; }
        public DateTime SendDate { get; set; }
        public int FromId { get; set; }
        public int ToID { get; set; }
        public int? GroupId { get; set; }
        public IUser PostedBy { get; set; }
        public IUser PostedTo { get; set; }
        public IPost Parent { get; set; }
        public List<IPost> Comments { get; set; } = new List<IPost>();
    }
}

namespace com.Bliss.Infrastructure
{
    /// <summary>One result; Data is null when nothing was found.</summary>
    public class TypedResponse<T>
    {
        public T Data { get; set; }
    }

    public class TypedCollectionResponse<T>
    {
        public List<T> DataCollection { get; set; } = new List<T>();
    }
}
