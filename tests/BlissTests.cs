// Tests of the Bliss pages (private messages, group wall, company wall, header links) on the com.Bliss stand-in's store.
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Xunit;

namespace priraLio.Tests;

/// <summary>
/// Tests in one xUnit collection do not run in parallel with each other, so they take turns on the
/// shared site and its two SQLite stores; the constructor takes the PortalFixture that the
/// collection supplies.
/// </summary>
[Collection("Portal")]
public class BlissTests
{
    /// <summary>
    /// The Bliss user that the Users table is seeded with, at ID 1 in company 1; the portal's
    /// "admin" login reaches it through the matching SSO token.
    /// </summary>
    private const int AdminId = 1;
    private readonly PortalFixture portal;
    public BlissTests(PortalFixture portal) => this.portal = portal;

    [Fact]
    public void PrivateMessageIsSentToAFriendWhoRepliesAndDeletesTheReplyAndTheThread()
    {
        // Bob is a portal user and a Bliss user in company 1, the admin's company, so each finds
        // the other on the private message page.
        var (login, bobId) = NewUser("Bob Bliss");

        var admin = portal.SignIn("admin", "admin");
        var page = admin.Get("/RS/Bliss/PrivateMessage.aspx");
        Assert.Contains($"href=\"/RS/Bliss/SendMessage.aspx?ToId={bobId}\"", page.Html);
        page = admin.Get($"/RS/Bliss/SendMessage.aspx?ToId={bobId}");
        Assert.Equal("Bob Bliss", page.Text("lnkToUserName"));
        Assert.Contains("image_missing.jpg", page.Html);
        // The message holds a line break, which goes through the textarea as posted; the send ends
        // with a redirect, so the returned page is the message list.
        page = page.Submit("ButtonSend", ("TextBoxScrap", "Can you check the boiler?\nThanks"));
        Assert.Equal("/RS/Bliss/PrivateMessage.aspx", page.Path);
        Assert.Contains("Can you check the boiler?", page.Html);

        var bob = portal.SignIn(login, "secret");
        page = bob.Get("/RS/Bliss/PrivateMessage.aspx");
        Assert.Contains("<b>Ann Admin</b>", page.Html);
        // This page is Bob's own view of the thread, so the reply is added to the thread that the
        // admin started.
        page = page.Submit("btnReply", ("txtReply", "Done this morning"));
        Assert.Equal("Done this morning", page.Text("reply"));
        Assert.Contains("Done this morning", admin.Get("/RS/Bliss/PrivateMessage.aspx").Html);

        // Another user's thread, named in the posted hidden id, stays.
        long other = (long)Store("INSERT INTO Posts (FromID, ToID, CompanyID, Message, SendDate) VALUES (@a, @a, 1, 'Note to self', '2026-12-01 00:00:00.000'); SELECT last_insert_rowid()", ("@a", AdminId));
        // Finds the full form name of the main post's delete button. The pressed field is "none",
        // which is not on the page, so only the image button's coordinates count as the click.
        string main = Regex.Match(page.Html, "name=\"([^\"]*\\$imgDeleteMainPost)\"").Groups[1].Value;
        // The page returned here is dropped, so the later presses still start from the page that
        // holds the reply.
        page.Submit("none", (main + ".x", "1"), (main + ".y", "1"), ("hdnID", other.ToString()));
        Assert.Equal(1L, Store("SELECT COUNT(*) FROM Posts WHERE ID = @id", ("@id", other)));

        // Deletes only the reply; the thread and its first message stay, as the next two checks
        // show.
        page = Press(page, "imgDeletePost");
        Assert.DoesNotContain("Done this morning", page.Html);
        Assert.Contains("Can you check the boiler?", page.Html);
        page = Press(page, "imgDeleteMainPost");
        Assert.Contains("No messages.", page.Html);
        Assert.DoesNotContain("Can you check the boiler?", admin.Get("/RS/Bliss/PrivateMessage.aspx").Html);
    }

    [Fact]
    public void AnUnknownOrOwnRecipientIsRefused()
    {
        var admin = portal.SignIn("admin", "admin");
        // The admin's own ID and an ID that no user has both get the same refusal, with no send
        // button on the page.
        foreach (var toId in new[] { AdminId, 999999 })
        {
            var page = admin.Get($"/RS/Bliss/SendMessage.aspx?ToId={toId}");
            Assert.Equal("The recipient could not be found.", page.Text("errorDiv"));
            Assert.DoesNotContain("ButtonSend", page.Html);
        }
    }

    [Fact]
    public void ANewlyRegisteredEmployeeAndTheAdministratorFindEachOtherAndExchangeMessages()
    {
        // Eight hex digits of a new GUID make a login that no earlier run has used.
        string login = "new-" + Guid.NewGuid().ToString("N")[..8];
        var employee = portal.Register(login, "1002", "2").Browser;
        // Sign-on added the new employee to company 1, the admin's company, so the admin is
        // already listed as a friend.
        Assert.Contains($"href=\"/RS/Bliss/SendMessage.aspx?ToId={AdminId}\"", employee.Get("/RS/Bliss/PrivateMessage.aspx").Html);
        employee.Get($"/RS/Bliss/SendMessage.aspx?ToId={AdminId}").Submit("ButtonSend", ("TextBoxScrap", "Hello from " + login));

        var admin = portal.SignIn("admin", "admin");
        var page = admin.Get("/RS/Bliss/PrivateMessage.aspx");
        Assert.Contains("Hello from " + login, page.Html);
        // The Bliss user was made at sign-on with the registration's e-mail, so its ID is read
        // back by that e-mail.
        int employeeId = (int)(long)Store("SELECT ID FROM Users WHERE Email = @email", ("@email", login + "@example.com"));
        Assert.Contains($"href=\"/RS/Bliss/SendMessage.aspx?ToId={employeeId}\"", page.Html);
        admin.Get($"/RS/Bliss/SendMessage.aspx?ToId={employeeId}").Submit("ButtonSend", ("TextBoxScrap", "Welcome " + login));
        Assert.Contains("Welcome " + login, employee.Get("/RS/Bliss/PrivateMessage.aspx").Html);
    }

    [Fact]
    public void AUserWithoutAnSsoTokenGetsNoBlissData()
    {
        string login = "bliss-" + Guid.NewGuid().ToString("N")[..8];
        // A portal user with no SSO token; the group wall then shows its error in the diverror
        // element.
        Portal("INSERT INTO mp_Users (LoginName, Password, Email, SSOToken) VALUES (@login, 'secret', '', '')", ("@login", login));
        var page = portal.SignIn(login, "secret").Get("/RS/Bliss/GroupWall.aspx");
        Assert.Equal("User Token propertiey not set.", page.Text("diverror"));
    }

    [Fact]
    public void GroupWallPostsRepliesAndDeletesInTheChosenGroupAndListsTheUsersGroups()
    {
        var (login, bobId) = NewUser("Bob Group");
        // Both the admin and Bob are full members, so the group shows in the admin's list.
        int groupId = NewGroup("Boiler Crew " + bobId, (AdminId, "Member"), (bobId, "Member"));

        var admin = portal.SignIn("admin", "admin");
        var page = admin.Get("/RS/Bliss/GroupWall.aspx");
        Assert.Contains($"href='/GroupDetail.aspx?Id={groupId}' class=\"group\">Boiler Crew {bobId}</a>", page.Html);
        // With all groups shown together there is no post box; one group must be chosen first.
        Assert.DoesNotContain("ButtonPostScrap", page.Html);
        // Acts as the dropdown's auto-postback: __EVENTTARGET already has a '$', so Submit sends
        // it as given, while the dropdown's own ID is turned into its full name.
        page = page.Submit("none", ("__EVENTTARGET", "GroupWall2$ddlConsolidatedGroupsView"), ("ddlConsolidatedGroupsView", groupId.ToString()));
        page = page.Submit("ButtonPostScrap", ("TextBoxScrap", "Crew meeting at nine"));
        Assert.Contains("Crew meeting at nine", page.Html);
        page = page.Submit("btnReply", ("txtReply", "I bring the coffee"));
        Assert.Equal("I bring the coffee", page.Text("reply"));

        // All groups together: the post carries its group's name; another member sees it without a delete button.
        page = admin.Get("/RS/Bliss/GroupWall.aspx");
        // On the all-groups view each post is headed by its group's name in bold.
        Assert.Contains($"<b>Boiler Crew {bobId}</b>", page.Html);
        var bobPage = portal.SignIn(login, "secret").Get("/RS/Bliss/GroupWall.aspx");
        Assert.Contains("Crew meeting at nine", bobPage.Html);
        Assert.DoesNotContain("imgDeleteMainPost", bobPage.Html);
        Assert.Contains("I bring the coffee", portal.SignIn(login, "secret").Get($"/GroupDetail.aspx?Id={groupId}").Html);

        // Chooses the group again on the admin's page before deleting, because the delete button
        // is checked in the one-group view.
        page = page.Submit("none", ("__EVENTTARGET", "GroupWall2$ddlConsolidatedGroupsView"), ("ddlConsolidatedGroupsView", groupId.ToString()));
        page = Press(page, "imgDeleteMainPost");
        Assert.DoesNotContain("Crew meeting at nine", page.Html);
        // Deleting the main post leaves no row for the group, so its reply is gone too.
        Assert.Equal(0L, Store("SELECT COUNT(*) FROM Posts WHERE GroupID = @g", ("@g", groupId)));
    }

    [Fact]
    public void ANonMemberCannotPostToAGroupAndAPendingMemberSeesItReadOnly()
    {
        var (login, bobId) = NewUser("Bob Outside");
        int otherGroupId = NewGroup("Night Shift " + bobId, (AdminId, "Member"));
        int pendingGroupId = NewGroup("Day Shift " + bobId, (AdminId, "Member"), (bobId, "Pending"));
        var bob = portal.SignIn(login, "secret");

        // A pending member's group is left out of the dropdown's options.
        Assert.DoesNotContain($"<option value=\"{pendingGroupId}\">", bob.Get("/RS/Bliss/GroupWall.aspx").Html);
        var page = bob.Get($"/GroupDetail.aspx?Id={pendingGroupId}");
        // The group page still opens for a pending member, but with the post box disabled.
        Assert.Matches("<textarea[^>]*TextBoxScrap[^>]*disabled", page.Html);

        page = bob.Get($"/GroupDetail.aspx?Id={otherGroupId}");
        Assert.Equal("User doesn't belong to this group", page.Text("diverror"));
        Assert.DoesNotContain("ButtonPostScrap", page.Html);

        // Blocked after the page was shown: the service refuses the post.
        int groupId = NewGroup("Weekend Shift " + bobId, (bobId, "Member"));
        page = bob.Get($"/GroupDetail.aspx?Id={groupId}");
        // The membership changes after the page with the post box was rendered, so the refusal
        // comes at posting.
        Store("UPDATE GroupMembers SET Status = 'Blocked' WHERE GroupID = @g", ("@g", groupId));
        page = page.Submit("ButtonPostScrap", ("TextBoxScrap", "Let me in"));
        Assert.Equal("User doesn't belong to this group", page.Text("diverror"));
        Assert.Equal(0L, Store("SELECT COUNT(*) FROM Posts WHERE GroupID = @g", ("@g", groupId)));
    }

    [Fact]
    public void CompanyWallPostsRepliesDeletesAndPages()
    {
        // A user of a company of its own, so that the wall holds only this test's posts.
        int company = 500 + new Random().Next(100000);
        var (login, userId) = NewUser("Wall Writer", company);
        var browser = portal.SignIn(login, "secret");
        var page = browser.Get("/RS/Bliss/CompanyWall.aspx");
        Assert.Contains("No posts.", page.Html);
        // Six posts: the first page shows the newest and not the first, so the oldest is on page
        // 2.
        for (int i = 1; i <= 6; i++) page = page.Submit("ButtonPostScrap", ("TextBoxScrap", $"Scrap number {i}"));
        Assert.Contains("Scrap number 6", page.Html);
        Assert.DoesNotContain("Scrap number 1", page.Html);
        // The GridView's paging postback: __EVENTARGUMENT "Page$2" asks for its second page.
        page = page.Submit("none", ("__EVENTTARGET", "GetWallPosts1$GridViewWallPosts"), ("__EVENTARGUMENT", "Page$2"));
        Assert.Contains("Scrap number 1", page.Html);
        Assert.DoesNotContain("Scrap number 6", page.Html);

        // A fresh first page, whose first reply box belongs to the newest post, "Scrap number 6".
        page = browser.Get("/RS/Bliss/CompanyWall.aspx").Submit("btnReply", ("txtReply", "A reply to six"));
        Assert.Equal("A reply to six", page.Text("reply"));
        page = Press(page, "imgDeletePost");
        // Text gives null when no element with that ID is left on the page.
        Assert.Null(page.Text("reply"));
        // Another user's post, named in the posted hidden id, stays.
        var (_, readerId) = NewUser("Wall Reader", company);
        long other = (long)Store("INSERT INTO Posts (FromID, CompanyID, Message, SendDate) VALUES (@r, @c, 'Reader note', '2026-12-01 00:00:00.000'); SELECT last_insert_rowid()", ("@r", readerId), ("@c", company));
        string main = Regex.Match(page.Html, "name=\"([^\"]*\\$imgDeleteMainPost)\"").Groups[1].Value;
        page.Submit("none", (main + ".x", "1"), (main + ".y", "1"), ("hdnID", other.ToString()));
        Assert.Equal(1L, Store("SELECT COUNT(*) FROM Posts WHERE ID = @id", ("@id", other)));
        // Six posts and one reply were written; the reply and post six are deleted, so five rows
        // from the user remain.
        page = Press(page, "imgDeleteMainPost");
        Assert.DoesNotContain("Scrap number 6", page.Html);
        Assert.Equal(5L, Store("SELECT COUNT(*) FROM Posts WHERE FromID = @u", ("@u", userId)));
    }

    [Fact]
    public void HeaderLinksLeadToTheWallsAndTheCommunityPortalWithTheUsersToken()
    {
        var page = portal.SignIn("admin", "admin").Get("/RS/Bliss/CompanyWall.aspx");
        Assert.Contains("id=\"HeaderLinks1_companyLink\" href=\"/RS/Bliss/CompanyWall.aspx\"", page.Html);
        Assert.Contains("id=\"HeaderLinks1_groupLink\" href=\"/RS/Bliss/GroupWall.aspx\"", page.Html);
        Assert.Contains("id=\"HeaderLinks1_privateLink\" href=\"/RS/Bliss/PrivateMessage.aspx\"", page.Html);
        // The community portal link carries the signed-in user's SSO token, here the seed admin's.
        Assert.Contains("id=\"HeaderLinks1_commPortal\" href=\"http://127.0.0.1:8080/Default.aspx?SsoToken=sso-admin-0001\"", page.Html);
    }

    /// <summary>A portal user (password "secret") and a Bliss user sharing a new SSO token; returns the login name and the Bliss user id.</summary>
    private (string Login, int BlissId) NewUser(string name, int companyId = 1)
    {
        string login = "bliss-" + Guid.NewGuid().ToString("N")[..8];
        // The login name is also the SSO token, which links this portal user to the Bliss user
        // below.
        Portal("INSERT INTO mp_Users (LoginName, Password, Email, SSOToken) VALUES (@login, 'secret', '', @login)", ("@login", login));
        // The Bliss user exists before any sign-on, so sign-on finds the token taken and adds no
        // second user.
        Store("INSERT INTO Users (CompanyID, Name, Email, SsoToken) VALUES (@company, @name, '', @login)",
            ("@company", companyId), ("@name", name), ("@login", login));
        // SQLite hands INTEGER values back as long, hence the cast through long.
        return (login, (int)(long)Store("SELECT ID FROM Users WHERE SsoToken = @login", ("@login", login)));
    }

    private int NewGroup(string name, params (int UserId, string Status)[] members)
    {
        // Every test group belongs to company 1; last_insert_rowid reads the ID on the same
        // connection as the insert.
        int id = (int)(long)Store("INSERT INTO GroupInfo (CompanyID, GroupName) VALUES (1, @name); SELECT last_insert_rowid();", ("@name", name));
        // Each member gets their own row, with the status as given: Member, Pending or Blocked.
        foreach (var (userId, status) in members)
            Store("INSERT INTO GroupMembers (GroupID, UserID, Status) VALUES (@g, @u, @s)", ("@g", id), ("@u", userId), ("@s", status));
        return id;
    }

    /// <summary>Presses the first image button whose ID ends with the given one (an image button posts its click position).</summary>
    private static Page Press(Page page, string id)
    {
        // Takes the first name on the page that ends in "$" and the ID, which is the topmost such
        // button.
        string name = Regex.Match(page.Html, $"name=\"([^\"]*\\${id})\"").Groups[1].Value;
        // An image button sends its click position as name.x and name.y; ASP.NET raises the click
        // from those fields.
        return page.Submit("none", (name + ".x", "1"), (name + ".y", "1"));
    }

    /// <summary>Runs SQL on the com.Bliss stand-in's store and returns the first value.</summary>
    private object Store(string sql, params (string Name, object Value)[] args) => Run(Path.Combine(portal.Work, "bliss", "bliss.db"), sql, args);

    /// <summary>Runs SQL on the portal's user store and returns the first value.</summary>
    private object Portal(string sql, params (string Name, object Value)[] args) =>
        Run(Path.Combine(portal.Work, "site", "App_Data", "portal.db"), sql, args);

    /// <summary>Both stores are created by the first sign-in and the first Bliss page shown.</summary>
    private object Run(string file, string sql, (string Name, object Value)[] args)
    {
        // A store file that is missing is created by signing in and showing a Bliss page, which
        // runs the schema.
        if (!File.Exists(file)) portal.SignIn("admin", "admin").Get("/RS/Bliss/GroupWall.aspx");
        using var connection = new SqliteConnection("Data Source=" + file);
        connection.Open();
        using var command = connection.CreateCommand();
        command.CommandText = sql;
        foreach (var (name, value) in args) command.Parameters.AddWithValue(name, value);
        // For an insert followed by SELECT last_insert_rowid(), the value returned is the new
        // row's ID.
        return command.ExecuteScalar();
    }
}
