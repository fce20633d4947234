// Stands in for the app's back end: the users routes under /api/v1/users:
// registration with verification codes, look-ups by username, e-mail and participant token,
// password recovery, account status and consents, onboarding, user settings, the profile photo,
// sub-accounts and contributors (circle of care), app registration and the subscription routes,
// which answer for a user on the free plan who has paid nothing. Codes that would be e-mailed are
// written to the console and kept on the user. Two writes the app itself never calls are added for
// the website pages and tests: POST /contributors/invite and POST /subaccounts.
using System.Text.Json.Nodes;

namespace JalvoriaApi
{
    public static class RoutesUsers
    {
        const string DefaultPhoto = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mOsrq6uBwAFgAJ/fI3FJAAAAABJRU5ErkJggg==";

        public static void MapUsersRoutes(this WebApplication app)
        {
            var open = app.MapGroup("/api/v1/users");
            open.MapPost("/register", Register);
            open.MapGet("/checkandreserveusername", CheckAndReserveUsername);
            open.MapGet("/usernameexists", (HttpContext ctx, ApiStore store) => Api.Boolean(store.FindUser(ctx.Query("username")) != null));
            open.MapGet("/emailexists", (HttpContext ctx, ApiStore store) => Api.Boolean(store.FindByEmail(ctx.Query("email")) != null));
            open.MapGet("/usernamebyemail", (HttpContext ctx, ApiStore store) => new { username = store.FindByEmail(ctx.Query("email"))?.Username ?? string.Empty });
            open.MapGet("/usernamebytoken", (HttpContext ctx, ApiStore store) => new { username = store.FindByStudyToken(ctx.Query("userTokenNo"))?.Username ?? string.Empty });
            open.MapGet("/validatverificationcode", ValidateVerificationCode);
            open.MapGet("/resendverificationcode", ResendVerificationCode);
            open.MapGet("/appconsents", (ApiStore store) => ConsentsOfKind(store, false));
            open.MapGet("/appconsents/true", (ApiStore store) => ConsentsOfKind(store, true));
            open.MapGet("/sendpasswordrecoverycode", SendPasswordRecoveryCode);
            open.MapPut("/changepasswordwitharecoverycode", ChangePassword);
            open.MapGet("/accountstatus", (HttpContext ctx, ApiStore store) => AccountStatus(store, store.FindUser(ctx.Query("username"))));
            open.MapGet("/app/check-user-registered", (HttpContext ctx, ApiStore store) => Api.Boolean((store.FindUser(ctx.Query("username")) ?? store.FindByEmail(ctx.Query("username")))?.AppRegistered == true));
            open.MapGet("/files/profilephoto/{id}", ProfilePhotoFile);

            var user = open.Authed();
            user.MapPost("/userdata/onboardingprocess", (Delegate)SaveOnBoarding);
            user.MapGet("/uncompleted-onboarding", (HttpContext ctx) => ctx.Auth().User.OnBoardingCompleted ? new List<object>() : new List<object> { new { step = 1 } });
            user.MapPost("/userdata/userappconsents", SaveUserAppConsents);
            user.MapPost("/userdata/usersetting", (Delegate)SaveUserSetting);
            user.MapGet("/userdata/usersetting/{key}", (HttpContext ctx, string key) => ctx.Auth().User.Settings.TryGetValue(key, out var s) ? s : new JsonObject { ["key"] = key });
            user.MapGet("/profilephoto", (HttpContext ctx) => new { url = PhotoUrl(ctx, ctx.Auth().User, ctx.Query("showDefault").Equals("true", StringComparison.OrdinalIgnoreCase)) });
            user.MapDelete("/profilephoto", (HttpContext ctx) => { ctx.Auth().User.Photo = null; return Results.Ok(); });
            user.MapPost("/uploadprofilephoto", (Delegate)UploadProfilePhoto);
            user.MapGet("/user-login-profile", (HttpContext ctx) => new { username = ctx.Auth().User.Username, email = ctx.Auth().User.Email, profilePhotoUrl = PhotoUrl(ctx, ctx.Auth().User, true) });
            user.MapGet("/subaccounts/all", (HttpContext ctx, ApiStore store) => SubAccounts(store, ctx.Auth().User).Select(u => UserJson(ctx, u)).ToList());
            user.MapPost("/subaccounts", AddSubAccount);
            user.MapDelete("/subaccounts/{userId}", DeleteSubAccount);
            user.MapGet("/switchprofile/all", SwitchProfiles);
            user.MapGet("/contributors/all", (HttpContext ctx, ApiStore store) => Links(store, ctx.Auth().User, true).Select(c => ContributorJson(ctx, store, c)).ToList());
            user.MapGet("/contributors/contributing/all", (HttpContext ctx, ApiStore store) => Links(store, ctx.Auth().User, false).Select(c => ContributorJson(ctx, store, c)).ToList());
            user.MapPost("/contributors/invite", InviteContributor);
            user.MapPut("/contributors/updatecontributor", UpdateContributor);
            user.MapPut("/contributors/updatecontributorstatus", UpdateContributorStatus);
            user.MapDelete("/contributors/{id}", DeleteContributor);
            user.MapPut("/app/sync-login", (Delegate)SyncLogin);
            user.MapGet("/subscription/currentuseraccountplan", (HttpContext ctx, ApiStore store) => store.Plan(ctx.Auth().User.PlanId));
            user.MapGet("/subscription/subscription-status", SubscriptionStatus);
            user.MapGet("/subscription/subscription-plans-comparison", (ApiStore store) => new { plans = store.Plans });
            user.MapGet("/subscription/subscription-plan", (HttpContext ctx, ApiStore store) => store.Plan(ctx.Query("id")));
            user.MapGet("/subscription/subscription-downgrade-data", DowngradeData);
            user.MapPost("/subscription/process-subscription-downgrade", ProcessDowngrade);
            user.MapGet("/subscription/check-feature-availability", CheckFeatureAvailability);
        }

        #region Registration and recovery

        static async Task<IResult> Register(HttpContext ctx, ApiStore store)
        {
            var body = await Api.BodyObject(ctx.Request);
            var username = body.Str("username").Trim();
            var email = body.Str("email").Trim();
            var pending = store.FindUser(username);
            if (pending != null && !pending.Approved && (email.Length == 0 || email.Equals(pending.Email, StringComparison.OrdinalIgnoreCase)))
            {
                // The login of an account not verified yet registers it again: a new code is sent.
                pending.VerificationCode = NewVerificationCode();
                Api.Log($"registered {username} again: verification code {pending.VerificationCode}");
                return Results.Json(UserJson(ctx, pending), Api.Json);
            }
            if (username.Length == 0 || pending != null ||
                (store.ReservedUsernames.TryGetValue(username, out var reservedFor) && !reservedFor.Equals(email, StringComparison.OrdinalIgnoreCase)))
            {
                return Api.Error(105, "The username is already taken.");
            }
            if (store.FindByEmail(email) != null)
            {
                return Api.Error(104, "An account with this e-mail already exists.");
            }
            var user = new ApiUser
            {
                Username = username,
                Password = body.Str("password"),
                Email = email,
                Approved = false,
                OnBoardingCompleted = false,
                VerificationCode = NewVerificationCode()
            };
            user.Profile["email"] = email;
            user.Profile["gender"] = body.Str("gender");
            user.Profile["countryId"] = body.Str("countryId");
            if (body.Date("birthdate") is DateTime birth)
            {
                user.Profile["dateOfBirth"] = Api.IsoDate(birth);
            }
            if (body["userAppConsents"] is JsonArray consents)
            {
                user.Consents.AddRange(consents.OfType<JsonObject>().Select(c => c.Clone()));
            }
            store.Users.Add(user);
            store.ReservedUsernames.Remove(username);
            Api.Log($"registered {username}: verification code {user.VerificationCode}");
            return Results.Json(UserJson(ctx, user), Api.Json);
        }

        /// <summary>Four digits: the app's verification code field takes four.</summary>
        static string NewVerificationCode()
        {
            return System.Security.Cryptography.RandomNumberGenerator.GetInt32(1000, 10000).ToString();
        }

        static object CheckAndReserveUsername(HttpContext ctx, ApiStore store)
        {
            var username = ctx.Query("username");
            var email = ctx.Query("email");
            var taken = username.Length == 0 || store.FindUser(username) != null ||
                        (store.ReservedUsernames.TryGetValue(username, out var reservedFor) && !reservedFor.Equals(email, StringComparison.OrdinalIgnoreCase));
            if (!taken)
            {
                store.ReservedUsernames[username] = email;
            }
            return Api.Boolean(taken);
        }

        static IResult ValidateVerificationCode(HttpContext ctx, ApiStore store)
        {
            var user = store.FindUser(ctx.Query("username"));
            if (user == null)
            {
                return Api.Error(101, "The user was not found.");
            }
            if (user.VerificationCode.Length == 0 || user.VerificationCode != ctx.Query("verificationCode"))
            {
                return Api.Error(111, "Invalid verification code");
            }
            user.Approved = true;
            user.VerificationCode = string.Empty;
            return Results.Json(Api.Success("The account is verified."), Api.Json);
        }

        static IResult ResendVerificationCode(HttpContext ctx, ApiStore store)
        {
            var user = store.FindUser(ctx.Query("username"));
            if (user == null)
            {
                return Api.Error(101, "The user was not found.");
            }
            user.VerificationCode = NewVerificationCode();
            Api.Log($"verification code for {user.Username}: {user.VerificationCode}");
            return Results.Json(Api.Success("A new verification code was sent."), Api.Json);
        }

        static IResult SendPasswordRecoveryCode(HttpContext ctx, ApiStore store)
        {
            var name = ctx.Query("username");
            var user = store.FindByEmail(name) ?? store.FindUser(name);
            if (user == null || user.IsSubAccount)
            {
                return Api.Error(101, "The user was not found.");
            }
            user.RecoveryCode = ApiStore.NewCode();
            Api.Log($"password recovery code for {user.Username}: {user.RecoveryCode}");
            // The message names the address the code went to (the app shows it masked).
            return Results.Json(Api.Success(user.Email), Api.Json);
        }

        static async Task<IResult> ChangePassword(HttpContext ctx, ApiStore store)
        {
            var body = await Api.BodyObject(ctx.Request);
            var user = store.FindByEmail(body.Str("username")) ?? store.FindUser(body.Str("username"));
            if (user == null)
            {
                return Api.Error(101, "The user was not found.");
            }
            if (user.RecoveryCode.Length == 0 || user.RecoveryCode != body.Str("recoveryCode").Trim())
            {
                return Api.Error(102, "Invalid password recovery code");
            }
            if (body.Str("password").Length == 0)
            {
                return Api.Error(103, "The password could not be changed.");
            }
            user.Password = body.Str("password");
            user.RecoveryCode = string.Empty;
            return Results.Json(Api.Success("The password was changed."), Api.Json);
        }

        #endregion

        #region Account status, consents, onboarding, settings

        static List<JsonObject> ConsentsOfKind(ApiStore store, bool jalvoria)
        {
            return store.Consents.Where(c => c.Bool("isJalvoriaConsent") == jalvoria)
                                 .OrderBy(c => c.Int("sortOrder"))
                                 .Select(c => { var copy = c.Clone(); copy["appId"] = store.Study.AppId; return copy; })
                                 .ToList();
        }

        /// <summary>A kind of consent is done when each required consent of it was given (the last answer counts) and, without required ones, when any was answered.</summary>
        static bool ConsentDone(ApiStore store, ApiUser user, bool jalvoria)
        {
            var consents = ConsentsOfKind(store, jalvoria);
            bool Given(JsonObject consent)
            {
                var answer = user.Consents.LastOrDefault(a => a.Str("appConsentId") == consent.Str("id"));
                return answer != null && answer.Bool("consentValue");
            }
            var required = consents.Where(c => c.Bool("isRequired")).ToList();
            if (required.Count > 0)
            {
                return required.All(Given);
            }
            return consents.Count == 0 || consents.Any(c => user.Consents.Any(a => a.Str("appConsentId") == c.Str("id")));
        }

        static object AccountStatus(ApiStore store, ApiUser user)
        {
            if (user == null)
            {
                return new { isRegistered = false, isAccountApproved = false, isOnBoardingCompleted = false, isAppConsentDone = false, isJalvoriaConsentDone = false, onBoardingRemainingSteps = string.Empty };
            }
            return new
            {
                isRegistered = true,
                isAccountApproved = user.Approved,
                isOnBoardingCompleted = user.OnBoardingCompleted,
                isAppConsentDone = ConsentDone(store, user, false),
                isJalvoriaConsentDone = ConsentDone(store, user, true),
                onBoardingRemainingSteps = user.OnBoardingCompleted ? string.Empty : "1,2,3,4,5,6,7"
            };
        }

        static async Task<IResult> SaveUserAppConsents(HttpContext ctx, ApiStore store)
        {
            var user = ctx.Auth().User;
            var answers = await Api.BodyList(ctx.Request);
            foreach (var answer in answers)
            {
                var consent = store.Consents.FirstOrDefault(c => c.Str("id") == answer.Str("appConsentId"));
                if (consent != null && answer.Str("consentTitle").Length == 0)
                {
                    answer["consentTitle"] = consent.Str("title");
                }
                if (answer.Date("recordDate") is not DateTime date || date.Year <= 1900)
                {
                    answer["recordDate"] = DateTime.UtcNow;
                }
                user.Consents.Add(answer);
            }
            return Results.Json(answers, Api.Json);
        }

        static async Task<IResult> SaveOnBoarding(HttpContext ctx)
        {
            var user = ctx.Auth().User;
            var body = await Api.BodyObject(ctx.Request);
            foreach (var key in new[] { "firstName", "lastName", "gender", "weight", "weightUnit", "height", "heightUnit", "aboutWeight", "acivityLevel" })
            {
                if (body[key] != null)
                {
                    user.Profile[key] = body[key].DeepClone();
                }
            }
            if (body.Str("location").Length > 0)
            {
                user.Profile["countryOfBirth"] = body.Str("location");
            }
            if (body.Int("age") > 0)
            {
                user.Profile["ageInYears"] = body.Int("age");
            }
            user.OnBoardingCompleted = true;
            return Results.Json(body, Api.Json);
        }

        static async Task<IResult> SaveUserSetting(HttpContext ctx)
        {
            var body = await Api.BodyObject(ctx.Request);
            var key = body.Str("key");
            if (key.Length == 0)
            {
                key = body.Str("name");
            }
            ctx.Auth().User.Settings[key] = body;
            return Results.Json(body, Api.Json);
        }

        static async Task<IResult> SyncLogin(HttpContext ctx)
        {
            await Api.Body(ctx.Request);
            var user = ctx.Auth().User;
            user.AppRegistered = true;
            user.LastLogin = DateTime.UtcNow;
            user.Platform = ctx.Request.Headers["x-platformtype"].ToString();
            return Results.Json(Api.Success(user.Id), Api.Json);
        }

        #endregion

        #region Profile photo and user JSON

        static async Task<IResult> UploadProfilePhoto(HttpContext ctx)
        {
            var body = await Api.BodyObject(ctx.Request);
            byte[] bytes;
            try
            {
                bytes = Convert.FromBase64String(body.Str("file"));
            }
            catch (FormatException)
            {
                bytes = Array.Empty<byte>();
            }
            if (bytes.Length == 0)
            {
                return Api.Error(400, "No photo was sent.");
            }
            var user = ctx.Auth().User;
            user.Photo = bytes;
            user.PhotoVersion++;
            return Results.Json(Api.Success(PhotoUrl(ctx, user, false)), Api.Json);
        }

        static IResult ProfilePhotoFile(string id, ApiStore store)
        {
            if (id == "default")
            {
                return Results.Bytes(Convert.FromBase64String(DefaultPhoto), "image/png");
            }
            var user = store.FindUser(id);
            return user?.Photo == null ? Results.NotFound() : Results.Bytes(user.Photo, "image/jpeg");
        }

        public static string PhotoUrl(HttpContext ctx, ApiUser user, bool showDefault)
        {
            if (user.Photo != null)
            {
                return $"{ctx.BaseAddress()}/api/v1/users/files/profilephoto/{user.Id}?v={user.PhotoVersion}";
            }
            return showDefault ? $"{ctx.BaseAddress()}/api/v1/users/files/profilephoto/default" : string.Empty;
        }

        public static JsonObject UserJson(HttpContext ctx, ApiUser user)
        {
            var json = new JsonObject
            {
                ["id"] = user.Id,
                ["username"] = user.Username,
                ["email"] = user.Email,
                ["countryId"] = user.Profile.Str("countryId"),
                ["gender"] = user.Profile.Str("gender"),
                ["profilePic"] = PhotoUrl(ctx, user, true),
                ["subscriptionRestricted"] = Restricted(ctx.RequestServices.GetRequiredService<ApiStore>(), user)
            };
            if (user.Profile.Date("dateOfBirth") is DateTime birth)
            {
                json["birthdate"] = Api.IsoDate(birth);
            }
            if (user.RelationshipWithCarer.HasValue)
            {
                json["relationshipWithCarer"] = user.RelationshipWithCarer.Value;
            }
            return json;
        }

        #endregion

        #region Sub-accounts and contributors

        public static List<ApiUser> SubAccounts(ApiStore store, ApiUser owner)
        {
            return store.Users.Where(u => u.OwnerUsername.Equals(owner.Username, StringComparison.OrdinalIgnoreCase)).ToList();
        }

        /// <summary>A sub-account past the first ones its owner's plan allows (a limit of 0 allows any number).</summary>
        static bool Restricted(ApiStore store, ApiUser user)
        {
            var owner = store.FindUser(user.OwnerUsername);
            var max = owner == null ? 0 : store.Plan(owner.PlanId).Int("subAccountLimit");
            return max > 0 && SubAccounts(store, owner).IndexOf(user) >= max;
        }

        /// <summary>Creates a sub-account the owner manages (AddSubAccount page); the username must be free.</summary>
        public static ApiUser CreateSubAccount(ApiStore store, ApiUser owner, JsonObject details)
        {
            var username = details.Str("username").Trim();
            if (username.Length == 0 || store.FindUser(username) != null)
            {
                return null;
            }
            var user = new ApiUser { Username = username, OwnerUsername = owner.Username, Email = details.Str("email") };
            if (details["relationshipWithCarer"] != null)
            {
                user.RelationshipWithCarer = details.Int("relationshipWithCarer");
            }
            foreach (var key in new[] { "firstName", "lastName", "gender" })
            {
                user.Profile[key] = details.Str(key);
            }
            if (details.Date("birthdate") is DateTime birth)
            {
                user.Profile["dateOfBirth"] = Api.IsoDate(birth);
            }
            store.Users.Add(user);
            return user;
        }

        static async Task<IResult> AddSubAccount(HttpContext ctx, ApiStore store)
        {
            var user = CreateSubAccount(store, ctx.Auth().Caller, await Api.BodyObject(ctx.Request));
            return user == null ? Api.Error(105, "The username is already taken.") : Results.Json(UserJson(ctx, user), Api.Json);
        }

        static IResult DeleteSubAccount(HttpContext ctx, ApiStore store, string userId)
        {
            var caller = ctx.Auth().Caller;
            var user = store.FindUser(userId);
            if (user != null && user.OwnerUsername.Equals(caller.Username, StringComparison.OrdinalIgnoreCase))
            {
                store.Users.Remove(user);
                store.Contributors.RemoveAll(c => c.OwnerUsername == user.Username || c.ContributingUsername == user.Username);
            }
            return Results.Ok();
        }

        static List<Contributor> Links(ApiStore store, ApiUser user, bool asOwner)
        {
            return store.Contributors.Where(c => !c.Deleted &&
                                                 (asOwner ? c.OwnerUsername : c.ContributingUsername).Equals(user.Username, StringComparison.OrdinalIgnoreCase))
                                     .ToList();
        }

        static object SwitchProfiles(HttpContext ctx, ApiStore store)
        {
            var caller = ctx.Auth().Caller;
            var profiles = SubAccounts(store, caller).Select(u => (object)new { user = UserJson(ctx, u) }).ToList();
            profiles.AddRange(Links(store, caller, false).Where(c => c.Active && c.InvitationStatus != 3).Select(c => (object)new { contributing = ContributorJson(ctx, store, c) }));
            return profiles;
        }

        /// <summary>Invites a user (by username or e-mail) to contribute to the owner's account; the link awaits their answer.</summary>
        public static Contributor Invite(ApiStore store, ApiUser owner, string usernameOrEmail, JsonObject permissions, string description)
        {
            var invitee = store.FindByEmail(usernameOrEmail) ?? store.FindUser(usernameOrEmail);
            if (invitee == null || invitee == owner || invitee.IsSubAccount)
            {
                return null;
            }
            var link = store.Contributors.FirstOrDefault(c => !c.Deleted && c.OwnerUsername == owner.Username && c.ContributingUsername == invitee.Username);
            if (link == null)
            {
                link = new Contributor { OwnerUsername = owner.Username, ContributingUsername = invitee.Username, Email = invitee.Email };
                store.Contributors.Add(link);
            }
            link.Permissions = permissions ?? link.Permissions;
            link.Description = description ?? string.Empty;
            link.InvitationStatus = 2;
            link.LatestActivityMessage = $"Invited by {owner.Username}";
            return link;
        }

        static async Task<IResult> InviteContributor(HttpContext ctx, ApiStore store)
        {
            var body = await Api.BodyObject(ctx.Request);
            var who = body.Str("contributingUsername");
            if (who.Length == 0)
            {
                who = body.Str("email");
            }
            var link = Invite(store, ctx.Auth().Caller, who, body.Obj("permissions")?.Clone(), body.Str("description"));
            return link == null ? Api.Error(101, "The user was not found.") : Results.Json(ContributorJson(ctx, store, link), Api.Json);
        }

        static async Task<IResult> UpdateContributor(HttpContext ctx, ApiStore store)
        {
            var body = await Api.BodyObject(ctx.Request);
            var link = store.Contributors.FirstOrDefault(c => c.Id == body.Str("id") && !c.Deleted);
            var caller = ctx.Auth().Caller.Username;
            if (link != null && link.ContributingUsername.Equals(caller, StringComparison.OrdinalIgnoreCase))
            {
                // The invited user answers the invitation with the whole record: only its status is theirs to set.
                return SetContributorStatus(store, caller, body);
            }
            if (link == null || !link.OwnerUsername.Equals(caller, StringComparison.OrdinalIgnoreCase))
            {
                return Api.Error(101, "The contributor was not found.");
            }
            if (body.Obj("permissions") is JsonObject permissions)
            {
                link.Permissions = permissions.Clone();
            }
            if (body["description"] != null)
            {
                link.Description = body.Str("description");
            }
            if (body["active"] != null)
            {
                link.Active = body.Bool("active");
            }
            link.LatestActivityMessage = "Permissions updated";
            return Results.Json(Api.Success(link.Id), Api.Json);
        }

        static async Task<IResult> UpdateContributorStatus(HttpContext ctx, ApiStore store)
        {
            return SetContributorStatus(store, ctx.Auth().Caller.Username, await Api.BodyObject(ctx.Request));
        }

        /// <summary>The invited user, or the owner, sets the link's invitation status, or ends it (deleted).</summary>
        static IResult SetContributorStatus(ApiStore store, string caller, JsonObject body)
        {
            var link = store.Contributors.FirstOrDefault(c => c.Id == body.Str("id") && !c.Deleted);
            if (link == null || !(link.ContributingUsername.Equals(caller, StringComparison.OrdinalIgnoreCase) || link.OwnerUsername.Equals(caller, StringComparison.OrdinalIgnoreCase)))
            {
                return Api.Error(101, "The contributor was not found.");
            }
            link.InvitationStatus = body.Int("invitationStatus");
            link.Deleted = body.Bool("deleted");
            link.LatestActivityMessage = link.InvitationStatus == 1 ? "Invitation accepted" : link.InvitationStatus == 3 ? "Invitation declined" : link.LatestActivityMessage;
            return Results.Json(Api.Success(link.Id), Api.Json);
        }

        static IResult DeleteContributor(HttpContext ctx, ApiStore store, string id)
        {
            var caller = ctx.Auth().Caller.Username;
            var link = store.Contributors.FirstOrDefault(c => c.Id == id);
            if (link != null && (link.OwnerUsername.Equals(caller, StringComparison.OrdinalIgnoreCase) || link.ContributingUsername.Equals(caller, StringComparison.OrdinalIgnoreCase)))
            {
                link.Deleted = true;
            }
            return Results.Ok();
        }

        static JsonObject ContributorJson(HttpContext ctx, ApiStore store, Contributor link)
        {
            var owner = store.FindUser(link.OwnerUsername);
            var contributing = store.FindUser(link.ContributingUsername);
            return new JsonObject
            {
                ["id"] = link.Id,
                ["ownerUserId"] = owner?.Id ?? string.Empty,
                ["contributingUserId"] = contributing?.Id ?? string.Empty,
                ["ownerUsername"] = link.OwnerUsername,
                ["contributingUsername"] = link.ContributingUsername,
                ["ownerProfilePic"] = owner == null ? string.Empty : PhotoUrl(ctx, owner, true),
                ["contributingProfilePic"] = contributing == null ? string.Empty : PhotoUrl(ctx, contributing, true),
                ["latestActivityMessage"] = link.LatestActivityMessage,
                ["showDisplayName"] = true,
                ["email"] = link.Email,
                ["deleted"] = link.Deleted,
                ["active"] = link.Active,
                ["description"] = link.Description,
                ["invitationStatus"] = link.InvitationStatus,
                ["permissions"] = link.Permissions.Clone(),
                ["creationDate"] = link.CreationDate
            };
        }

        #endregion

        #region Subscription

        static object SubscriptionStatus(HttpContext ctx, ApiStore store)
        {
            var plan = store.Plan(ctx.Auth().User.PlanId);
            return new
            {
                planName = plan.Str("name"),
                planDescription = plan.Str("description"),
                isTrial = false,
                isTrialExpired = false,
                isCancelled = false,
                trialDaysRemaining = 0,
                runSubscribeDowngradeWizard = false,
                runSubAccountSubscribeDowngradeWizard = false
            };
        }

        static object DowngradeData(HttpContext ctx, ApiStore store)
        {
            var user = ctx.Auth().User;
            object Row(string id, string title) => new { id, title, enabled = true };
            return new
            {
                conditions = user.List("conditions").Where(r => !r.Bool("disabled")).Select(r => Row(r.Str("id"), RecordTypes.Name(store, "conditions", r))).ToList(),
                sharedHealthRecords = user.Views.Where(v => v.Bool("activeSharing")).Select(v => Row(v.Str("id"), v.Str("viewName"))).ToList(),
                familyMemebers = SubAccounts(store, user).Select(u => Row(u.Id, u.Username)).ToList(),
                additionalTrackers = user.ActiveTrackers.Select(t => Row(t, store.Item("trackers", t)?.Str("name") ?? t)).ToList(),
                labTestResults = user.EnabledLabTests.Select(t => Row(t, store.Item("labTests", t)?.Str("name") ?? t)).ToList(),
                synWithDevices = user.AddedDevices.Select(d => Row(d, store.Item("devices", d)?.Str("name") ?? d)).ToList()
            };
        }

        static async Task<IResult> ProcessDowngrade(HttpContext ctx, ApiStore store)
        {
            var user = ctx.Auth().User;
            var body = await Api.BodyObject(ctx.Request);
            IEnumerable<string> Dropped(string key) => (body[key] as JsonArray ?? new JsonArray()).OfType<JsonObject>().Where(r => !r.Bool("enabled")).Select(r => r.Str("id"));
            foreach (var id in Dropped("conditions"))
            {
                var record = user.List("conditions").FirstOrDefault(r => r.Str("id") == id);
                if (record != null)
                {
                    record["disabled"] = true;
                }
            }
            foreach (var id in Dropped("sharedHealthRecords"))
            {
                user.Views.Where(v => v.Str("id") == id).ToList().ForEach(v => { v["activeSharing"] = false; v["sharedViewUsers"] = new JsonArray(); });
            }
            user.ActiveTrackers.ExceptWith(Dropped("additionalTrackers"));
            user.EnabledLabTests.ExceptWith(Dropped("labTestResults"));
            user.AddedDevices.ExceptWith(Dropped("synWithDevices"));
            user.PlanId = store.Plans.FirstOrDefault()?.Str("id") ?? user.PlanId;
            return Results.Json(Api.Success("The plan was changed."), Api.Json);
        }

        static object CheckFeatureAvailability(HttpContext ctx, ApiStore store)
        {
            var user = ctx.Auth().User;
            var plan = store.Plan(user.PlanId);
            var ignore = ctx.Query("ignoreRecordId");
            int.TryParse(ctx.Query("recordsCount"), out var adding);
            (IEnumerable<string> ids, string limit) = ctx.Query("feature") switch
            {
                "Trackers" or "1" => (user.ActiveTrackers, "trackerLimit"),
                "Carers" or "2" => (Links(store, user, true).Select(c => c.Id), "sharedViewLimit"),
                "SubAccounts" or "3" => (SubAccounts(store, user).Select(u => u.Id), "subAccountLimit"),
                "ShareInvites" or "4" => (user.Views.Where(v => v.Bool("activeSharing")).Select(v => v.Str("id")), "sharedViewLimit"),
                "Devices" or "5" => (user.AddedDevices, "appDeviceLimit"),
                "Conditions" or "6" => (user.List("conditions").Select(r => r.Str("id")), "conditionLimit"),
                "LabTestResults" or "7" => (user.EnabledLabTests, "labTestLimit"),
                _ => (Enumerable.Empty<string>(), string.Empty)
            };
            var max = limit.Length == 0 ? 0 : plan.Int(limit);
            var count = ids.Count(id => !id.Equals(ignore, StringComparison.OrdinalIgnoreCase)) + adding;
            return Api.Boolean(max <= 0 || count <= max);
        }

        #endregion
    }
}
