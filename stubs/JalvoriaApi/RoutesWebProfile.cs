// Stands in for the website's profile, settings, social and about pages that the app opens in its
// WebViews: edit my details, password, e-mail and privacy settings, the privacy
// centre, my data, deleting my account, the inbox, friends, a member's profile, the communities and
// their discussions, the news and the powered-by page. Plain HTML forms and links; what is posted is
// stored for the page's user (RoutesWeb.WebUser): details in Profile, settings in Settings, messages
// and friends in the user's lists, members and posts in the community of the catalogue.
using System.Text;
using System.Text.Json.Nodes;
using static JalvoriaApi.RoutesWeb;

namespace JalvoriaApi
{
    public static class RoutesWebProfile
    {
        static readonly string[] EmailTopics = { "newsletter", "messages", "friendRequests", "communityPosts" };
        static readonly string[] Visibilities = { "everyone", "friends", "onlyMe" };

        public static void MapWebProfileRoutes(this WebApplication app)
        {
            app.MapGet("/Mobile/Profile/EditProfile.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => EditProfile(user, string.Empty)));
            app.MapPost("/Mobile/Profile/EditProfile.aspx", (HttpContext ctx, ApiStore store) => Posted(ctx, store, SaveProfile));
            app.MapGet("/Mobile/Profile/EditPassword.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => EditPassword(string.Empty)));
            app.MapPost("/Mobile/Profile/EditPassword.aspx", (HttpContext ctx, ApiStore store) => Posted(ctx, store, SavePassword));
            app.MapGet("/Mobile/Profile/EmailSetting.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => EmailSetting(user, string.Empty)));
            app.MapPost("/Mobile/Profile/EmailSetting.aspx", (HttpContext ctx, ApiStore store) => Posted(ctx, store, SaveEmailSetting));
            app.MapGet("/Mobile/Profile/ManagePrivacySettings.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => PrivacySetting(user, string.Empty)));
            app.MapPost("/Mobile/Profile/ManagePrivacySettings.aspx", (HttpContext ctx, ApiStore store) => Posted(ctx, store, SavePrivacySetting));
            app.MapGet("/Mobile/Profile/PrivacyCompliance.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => PrivacyCompliance()));
            app.MapGet("/Mobile/Profile/ManageMyData.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => Page("My data", Link("/Pages/ManageDownloadData.aspx", "Download my data"))));
            app.MapGet("/Pages/ManageDownloadData.aspx", (HttpContext ctx, ApiStore store) => RoutesWeb.WebUser(ctx, store) is ApiUser user ? Results.Json(new { user.Username, user.Email, user.Profile, user.Records }, Api.Json) : RoutesWeb.Denied());
            app.MapGet("/Mobile/Profile/ManageDeleteAccount.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => DeleteAccount(string.Empty)));
            app.MapPost("/Mobile/Profile/ManageDeleteAccount.aspx", (Delegate)DeleteAccountPosted);
            app.MapGet("/Membership/UserAccountDeleteConfirmation.aspx", () => Page("Account deleted", "<p>Your account and its data were deleted.</p>"));
            app.MapGet("/Mobile/Profile/Inbox.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => Inbox(ctx, store, user, string.Empty)));
            app.MapPost("/Mobile/Profile/Inbox.aspx", (HttpContext ctx, ApiStore store) => Posted(ctx, store, SendMessage));
            app.MapGet("/Mobile/Profile/Friends.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => Friends(ctx, store, user)));
            app.MapPost("/Mobile/Profile/Friends.aspx", (HttpContext ctx, ApiStore store) => Posted(ctx, store, RequestFriend));
            app.MapGet("/mobile/profile/{username}", (HttpContext ctx, ApiStore store, string username) => ForUser(ctx, store, user => Member(store, user, store.FindUser(username))));
            app.MapGet("/Mobile/SocialNetworking/CommunitiesMobile.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => Communities(store, user, ctx.Query("Tab") == "2")));
            app.MapGet("/Mobile/SocialNetworking/JoinANewCommunity.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => JoinCommunity(store, user)));
            app.MapGet("/Mobile/SocialNetworking/DiscussionMobile.aspx", (HttpContext ctx, ApiStore store) => ForUser(ctx, store, user => Discussion(store, user, ctx.Query("GroupId"), string.Empty)));
            app.MapPost("/Mobile/SocialNetworking/DiscussionMobile.aspx", (HttpContext ctx, ApiStore store) => Posted(ctx, store, PostInDiscussion));
            app.MapGet("/app/news/", (ApiStore store) => Page("News", string.Concat(store.List("news").Select(n => $"<h2>{Enc(n.Str("title"))}</h2><p>{Enc(n.Str("summary"))}</p>"))));
            app.MapGet("/powered-by-jalvoria/", (ApiStore store) => Page("Powered by", $"<p>{Enc(store.AppSettings.Str("poweredByText"))}</p>"));
        }

        static async Task<IResult> Posted(HttpContext ctx, ApiStore store, Func<HttpContext, ApiStore, ApiUser, IFormCollection, IResult> save)
        {
            if (RoutesWeb.WebUser(ctx, store) is not ApiUser user)
            {
                return RoutesWeb.Denied();
            }
            return save(ctx, store, user, await ctx.Request.ReadFormAsync());
        }

        #region Profile and settings

        static IResult EditProfile(ApiUser user, string message)
        {
            return Page("Edit profile", Note(message) + Form(Field("firstName", "First name", user.Profile.Str("firstName")) + Field("lastName", "Last name", user.Profile.Str("lastName")) +
                                                            Area("aboutMe", "About me", user.Profile.Str("aboutMe")), "Save"));
        }

        static IResult SaveProfile(HttpContext ctx, ApiStore store, ApiUser user, IFormCollection form)
        {
            if (Value(form, "firstName").Length == 0)
            {
                return EditProfile(user, "First name is required.");
            }
            foreach (var key in new[] { "firstName", "lastName", "aboutMe" })
            {
                user.Profile[key] = Value(form, key);
            }
            return EditProfile(user, "Your profile was saved.");
        }

        static IResult EditPassword(string message)
        {
            return Page("Change password", Note(message) + Form(Field("currentPassword", "Current password", string.Empty, "password") + Field("newPassword", "New password", string.Empty, "password") +
                                                                Field("confirmPassword", "Confirm new password", string.Empty, "password"), "Change password"));
        }

        static IResult SavePassword(HttpContext ctx, ApiStore store, ApiUser user, IFormCollection form)
        {
            var password = Value(form, "newPassword");
            if (Value(form, "currentPassword") != user.Password)
            {
                return EditPassword("The current password is wrong.");
            }
            if (password.Length == 0)
            {
                return EditPassword("New password is required.");
            }
            if (password != Value(form, "confirmPassword"))
            {
                return EditPassword("The new passwords do not match.");
            }
            user.Password = password;
            return EditPassword("Your password was changed.");
        }

        static JsonObject Setting(ApiUser user, string key)
        {
            if (!user.Settings.TryGetValue(key, out var setting))
            {
                setting = new JsonObject();
                user.Settings[key] = setting;
            }
            return setting;
        }

        static IResult EmailSetting(ApiUser user, string message)
        {
            var setting = Setting(user, "emailSettings");
            return Page("E-mail settings", Note(message) + Form(string.Concat(EmailTopics.Select(t => Check(t, "E-mail me about " + t, !setting.ContainsKey(t) || setting.Bool(t)))), "Save"));
        }

        static IResult SaveEmailSetting(HttpContext ctx, ApiStore store, ApiUser user, IFormCollection form)
        {
            var setting = Setting(user, "emailSettings");
            foreach (var topic in EmailTopics)
            {
                setting[topic] = Value(form, topic).Length > 0;
            }
            return EmailSetting(user, "Your e-mail settings were saved.");
        }

        static string Visibility(ApiUser user)
        {
            var value = Setting(user, "privacySettings").Str("profileVisibility");
            return value.Length == 0 ? Visibilities[0] : value;
        }

        static IResult PrivacySetting(ApiUser user, string message)
        {
            var options = string.Concat(Visibilities.Select(v => $"<option value=\"{v}\"{(v == Visibility(user) ? " selected" : string.Empty)}>{v}</option>"));
            return Page("Privacy settings", Note(message) + Form($"<label for=\"profileVisibility\">Who can see my profile</label><select id=\"profileVisibility\" name=\"profileVisibility\">{options}</select>", "Save"));
        }

        static IResult SavePrivacySetting(HttpContext ctx, ApiStore store, ApiUser user, IFormCollection form)
        {
            var value = Value(form, "profileVisibility");
            if (!Visibilities.Contains(value))
            {
                return PrivacySetting(user, "Choose who can see your profile.");
            }
            Setting(user, "privacySettings")["profileVisibility"] = value;
            return PrivacySetting(user, "Your privacy settings were saved.");
        }

        static IResult PrivacyCompliance()
        {
            var links = new[]
            {
                ("ManageMyProfile", "My details"), ("ManagePassword", "Password"), ("ManageEmailSettings", "E-mail settings"), ("ManagePrivacySettings", "Privacy settings"),
                ("ManageMyData", "My data"), ("ManageDeleteAccount", "Delete my account"), ("TermsAndConditions", "Terms of use"), ("PrivacyPolicy", "Privacy policy")
            };
            return Page("Privacy and compliance", string.Concat(links.Select(l => Link($"/Pages/{l.Item1}.aspx", l.Item2))));
        }

        static IResult DeleteAccount(string message)
        {
            return Page("Delete my account", Note(message) + Form(Check("confirm", "I understand that my account and all its data will be deleted", false), "Delete my account"));
        }

        /// <summary>Deletes the user, its sub-accounts, their tokens and contributor links, then sends
        /// the browser to the confirmation page.</summary>
        static async Task<IResult> DeleteAccountPosted(HttpContext ctx, ApiStore store)
        {
            if (RoutesWeb.WebUser(ctx, store) is not ApiUser user)
            {
                return RoutesWeb.Denied();
            }
            if (!(await ctx.Request.ReadFormAsync()).ContainsKey("confirm"))
            {
                return DeleteAccount("Tick the box to confirm.");
            }
            var gone = store.Users.Where(u => u == user || u.OwnerUsername.Equals(user.Username, StringComparison.OrdinalIgnoreCase)).Select(u => u.Username).ToHashSet(StringComparer.OrdinalIgnoreCase);
            store.Users.RemoveAll(u => gone.Contains(u.Username));
            store.Contributors.RemoveAll(c => gone.Contains(c.OwnerUsername) || gone.Contains(c.ContributingUsername));
            foreach (var token in store.AccessTokens.Where(t => gone.Contains(t.Value.Username)).Select(t => t.Key).ToList())
            {
                store.AccessTokens.Remove(token);
            }
            foreach (var token in store.RefreshTokens.Concat(store.WebsiteTokens).Where(t => gone.Contains(t.Value)).Select(t => t.Key).ToList())
            {
                store.RefreshTokens.Remove(token);
                store.WebsiteTokens.Remove(token);
            }
            return Results.Redirect("/Membership/UserAccountDeleteConfirmation.aspx");
        }

        #endregion

        #region Messages, friends and members

        /// <summary>The inbox: Tab=1 (or none) received, Tab=2 sent, Tab=3 or new=true&amp;user= a new
        /// message, msg= one message.</summary>
        static IResult Inbox(HttpContext ctx, ApiStore store, ApiUser user, string message)
        {
            var tabs = Link("/Mobile/Profile/Inbox.aspx?Tab=1", "Received") + Link("/Mobile/Profile/Inbox.aspx?Tab=2", "Sent") + Link("/Mobile/Profile/Inbox.aspx?Tab=3", "New message");
            var id = ctx.Query("msg");
            if (id.Length > 0)
            {
                var shown = user.List("messages").FirstOrDefault(m => m.Str("id") == id);
                return shown == null ? Page("Inbox", "<p>The message was not found.</p>" + tabs, 404)
                                     : Page(shown.Str("subject"), $"<p>From {Enc(shown.Str("from"))} to {Enc(shown.Str("to"))}</p><p>{Enc(shown.Str("body"))}</p>{tabs}");
            }
            var tab = ctx.Query("Tab");
            if (tab == "3" || ctx.Query("new") == "true" || message.Length > 0)
            {
                return Page("New message", Note(message) + Form(Field("to", "To", ctx.Query("user")) + Field("subject", "Subject", string.Empty) + Area("body", "Message", string.Empty), "Send") + tabs);
            }
            var sent = tab == "2";
            var list = user.List("messages").Where(m => m.Str(sent ? "from" : "to").Equals(user.Username, StringComparison.OrdinalIgnoreCase)).Reverse();
            return Page(sent ? "Sent" : "Received", tabs + string.Concat(list.Select(m => Link("/Mobile/Profile/Inbox.aspx?msg=" + m.Str("id"), $"{m.Str(sent ? "to" : "from")}: {m.Str("subject")}"))));
        }

        static IResult SendMessage(HttpContext ctx, ApiStore store, ApiUser user, IFormCollection form)
        {
            var to = store.FindUser(Value(form, "to"));
            if (to == null || to == user)
            {
                return Inbox(ctx, store, user, "Choose a member to send the message to.");
            }
            if (Value(form, "body").Length == 0)
            {
                return Inbox(ctx, store, user, "Message is required.");
            }
            var sent = new JsonObject { ["id"] = Api.NewId(), ["from"] = user.Username, ["to"] = to.Username, ["subject"] = Value(form, "subject"), ["body"] = Value(form, "body"), ["date"] = Api.IsoDate(DateTime.UtcNow) };
            user.List("messages").Add(sent);
            to.List("messages").Add((JsonObject)sent.DeepClone());
            return Results.Redirect("/Mobile/Profile/Inbox.aspx?Tab=2");
        }

        static string FriendStatus(ApiUser user, ApiUser other)
        {
            return user.List("friends").FirstOrDefault(f => f.Str("username").Equals(other.Username, StringComparison.OrdinalIgnoreCase))?.Str("status") ?? string.Empty;
        }

        static void SetFriend(ApiUser user, ApiUser other, string status)
        {
            var list = user.List("friends");
            list.RemoveAll(f => f.Str("username").Equals(other.Username, StringComparison.OrdinalIgnoreCase));
            list.Add(new JsonObject { ["username"] = other.Username, ["status"] = status });
        }

        /// <summary>Friends and requests; accept= accepts a received request, UserName= (a member's
        /// page) offers to ask that member.</summary>
        static IResult Friends(HttpContext ctx, ApiStore store, ApiUser user, string message = "")
        {
            var accept = store.FindUser(ctx.Query("accept"));
            if (accept != null && FriendStatus(user, accept) == "received")
            {
                SetFriend(user, accept, "friend");
                SetFriend(accept, user, "friend");
                message = $"You and {accept.Username} are friends.";
            }
            var html = new StringBuilder(Note(message));
            foreach (var friend in user.List("friends"))
            {
                var name = friend.Str("username");
                html.Append(Link($"/mobile/profile/{name}/", $"{name} ({friend.Str("status")})"));
                if (friend.Str("status") == "received")
                {
                    html.Append(Link("/Mobile/Profile/Friends.aspx?accept=" + name, "Accept " + name));
                }
            }
            return Page("Friends", html.Append(Form(Field("username", "Member's username", ctx.Query("UserName")), "Send friend request")).ToString());
        }

        static IResult RequestFriend(HttpContext ctx, ApiStore store, ApiUser user, IFormCollection form)
        {
            var other = store.FindUser(Value(form, "username"));
            if (other == null || other == user)
            {
                return Friends(ctx, store, user, "No member has that username.");
            }
            if (FriendStatus(user, other).Length == 0)
            {
                SetFriend(user, other, "sent");
                SetFriend(other, user, "received");
            }
            return Friends(ctx, store, user, $"Friend request sent to {other.Username}.");
        }

        /// <summary>A member's profile, as far as the member's privacy setting lets the viewer see it.</summary>
        static IResult Member(ApiStore store, ApiUser viewer, ApiUser member)
        {
            if (member == null)
            {
                return Page("Profile", "<p>No member has that username.</p>", 404);
            }
            var visibility = Visibility(member);
            var seen = member == viewer || visibility == "everyone" || (visibility == "friends" && FriendStatus(member, viewer) == "friend");
            var about = seen ? $"<h1>{Enc(member.Profile.Str("firstName"))} {Enc(member.Profile.Str("lastName"))}</h1><p>{Enc(member.Profile.Str("aboutMe"))}</p>" : "<p>This profile is private.</p>";
            var actions = member == viewer ? Link("/Mobile/Profile/EditProfile.aspx", "Edit my profile")
                                           : Link($"/Pages/SocialNetworking/Messages.aspx?new=true&user={member.Username}", "Send a message") + Link($"/Pages/SocialNetworking/Friends.aspx?UserName={member.Username}", "Add as friend");
            return Page(member.Username, about + actions);
        }

        #endregion

        #region Communities

        static JsonObject Community(ApiStore store, string id)
        {
            return store.List("communities").FirstOrDefault(c => c.Str("id") == id);
        }

        static bool IsMember(JsonObject community, ApiUser user)
        {
            return community["members"] is JsonArray members && members.Any(m => m?.GetValue<string>() == user.Username);
        }

        static string CommunityLink(JsonObject community)
        {
            return Link("/Mobile/SocialNetworking/DiscussionMobile.aspx?GroupId=" + community.Str("id"), community.Str("name"));
        }

        /// <summary>My communities, or (Tab=2) every community under its category.</summary>
        static IResult Communities(ApiStore store, ApiUser user, bool byCategory)
        {
            if (!byCategory)
            {
                var mine = store.List("communities").Where(c => IsMember(c, user)).ToList();
                return Page("My communities", mine.Count == 0 ? "<p>You have not joined a community yet.</p>" : string.Concat(mine.Select(CommunityLink)));
            }
            var html = new StringBuilder();
            foreach (var category in store.List("communities").GroupBy(c => c.Str("category")))
            {
                html.Append($"<h2>{Enc(category.Key)}</h2>").Append(string.Concat(category.Select(CommunityLink)));
            }
            return Page("Communities by category", html.ToString());
        }

        static IResult JoinCommunity(ApiStore store, ApiUser user)
        {
            var open = store.List("communities").Where(c => !IsMember(c, user)).ToList();
            return Page("Join a new community", open.Count == 0 ? "<p>You are in every community.</p>" : string.Concat(open.Select(c => CommunityLink(c) + $"<p>{Enc(c.Str("description"))}</p>")));
        }

        /// <summary>A community's discussion: its posts, and the form to post (members) or to join.</summary>
        static IResult Discussion(ApiStore store, ApiUser user, string id, string message)
        {
            if (Community(store, id) is not JsonObject community)
            {
                return Page("Discussion", "<p>The community was not found.</p>", 404);
            }
            var html = new StringBuilder($"<h1>{Enc(community.Str("name"))}</h1><p>{Enc(community.Str("description"))}</p>").Append(Note(message));
            foreach (var post in (community["posts"] as JsonArray ?? new JsonArray()).OfType<JsonObject>())
            {
                html.Append($"<p>{Enc(post.Str("author"))}: {Enc(post.Str("text"))}</p>");
            }
            var action = "DiscussionMobile.aspx?GroupId=" + Uri.EscapeDataString(id);
            html.Append(IsMember(community, user) ? Form(Area("text", "Your post", string.Empty), "Post", action) : Form("<input type=\"hidden\" name=\"join\" value=\"true\">", "Join this community", action));
            return Page(community.Str("name"), html.ToString());
        }

        static IResult PostInDiscussion(HttpContext ctx, ApiStore store, ApiUser user, IFormCollection form)
        {
            var id = ctx.Query("GroupId");
            if (Community(store, id) is not JsonObject community)
            {
                return Page("Discussion", "<p>The community was not found.</p>", 404);
            }
            if (Value(form, "join").Length > 0)
            {
                if (community["members"] is not JsonArray members)
                {
                    community["members"] = members = new JsonArray();
                }
                if (!IsMember(community, user))
                {
                    members.Add(user.Username);
                }
                return Discussion(store, user, id, "You joined this community.");
            }
            if (!IsMember(community, user))
            {
                return Discussion(store, user, id, "Join the community to post.");
            }
            if (Value(form, "text").Length == 0)
            {
                return Discussion(store, user, id, "Your post is empty.");
            }
            if (community["posts"] is not JsonArray posts)
            {
                community["posts"] = posts = new JsonArray();
            }
            posts.Add(new JsonObject { ["author"] = user.Username, ["text"] = Value(form, "text"), ["date"] = Api.IsoDate(DateTime.UtcNow) });
            return Discussion(store, user, id, string.Empty);
        }

        #endregion

        #region HTML

        static string Value(IFormCollection form, string key)
        {
            return form[key].ToString().Trim();
        }

        static string Note(string message)
        {
            return message.Length > 0 ? $"<p class=\"message\">{Enc(message)}</p>" : string.Empty;
        }

        static string Form(string fields, string button, string action = "")
        {
            return $"<form method=\"post\" action=\"{Enc(action)}\">{fields}<input type=\"submit\" value=\"{Enc(button)}\"></form>";
        }

        #endregion
    }
}
