/*
 * Wraps the user-account, consent, profile, contributor and subscription endpoints of a remote API
 * as async calls. Each method builds an absolute URI from GlobalSetting.Instance.APIEndpoint and
 * UserEndpointBase. It hands that URI, with any body, to the injected IRequestProvider under
 * either token-based or non-token auth. It then copies the provider's HasError and Error into this
 * service's own HasError and Error before returning the deserialized result. No method depends on
 * another, but every call overwrites those two status members, so callers should read them right
 * after awaiting the call they care about. Six methods, from CheckAndReserveUsername to
 * VerifyCode, catch every exception and return null; the rest let exceptions reach the caller.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Contributors;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Services.RequestProvider;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Jalvoria.Core.Services.Users
{
    /// <summary>
    /// Keeps no cached results, so every call goes through the provider again; the only state it
    /// writes is HasError and Error, which the next call on the same instance replaces.
    /// </summary>
    public class UserService : BaseService, IUserService
    {
        /// <summary>
        /// Set once in the constructor and never replaced; every request in this class, and every
        /// HasError and Error value it reports, comes from this provider.
        /// </summary>
        private readonly IRequestProvider _requestProvider;

        /// <summary>
        /// Endpoints are not passed in here but read through GlobalSetting.Instance on every call,
        /// so a change made there applies to the next request.
        /// </summary>
        public UserService(IRequestProvider requestProvider)
        {
            // Not checked for null; a null provider only shows up as a NullReferenceException when
            // the first method reaches its provider call.
            _requestProvider = requestProvider;
        }

        public async Task<User> RegisterUser(User user)
        {
            // Parsing APIEndpoint throws if the setting is null or not a valid URI; in methods
            // without a try block that exception goes straight to the caller.
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // Setting Path replaces whatever path APIEndpoint carried, so UserEndpointBase must
            // hold the full path from the host root: an endpoint with path /api and a base of
            // /users gives /users/register, not /api/users/register. A query or fragment already
            // in APIEndpoint is kept unless the method sets Query.
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/register";
            var uri = uriBuilder.ToString();
            // Uses the single-type PostAsync overload, so the same User type is both the request
            // body and the type the reply is read into; no token is attached.
            var result = await _requestProvider.PostAsync<User>(uri, user, HttpRequestAuthType.NonTokendBased);
            // The outcome is copied from the provider rather than returned, so a caller learns
            // success or failure from this service's HasError and Error, and the next call on this
            // service overwrites both.
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<BooleanResult> CheckAndReserveUsername(string username, string email)
        {
            // Stays null if anything in the try block throws, so a null return together with
            // HasError true is how this method reports failure.
            BooleanResult result = null;
            try
            {
                var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
                uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/checkandreserveusername";
                // Both values are trimmed, then URL-encoded with WebUtility.UrlEncode, which turns
                // inner spaces into plus signs: a username of '  new user ' is sent as
                // username=new+user. A null username or email throws at Trim and is caught below.
                uriBuilder.Query = $"username={System.Net.WebUtility.UrlEncode(username.Trim())}&email={System.Net.WebUtility.UrlEncode(email.Trim())}";
                var uri = uriBuilder.ToString();
                result = await _requestProvider.GetAsync<BooleanResult>(uri, HttpRequestAuthType.NonTokendBased);
                HasError = _requestProvider.HasError;
                Error = _requestProvider.Error;
            }
            catch (Exception)
            {
                // Catches both a null argument failing at Trim and any exception from the
                // provider; only HasError is set, so Error keeps whatever value an earlier call on
                // this service left in it.
                HasError = true;

            }
            return result;
        }

        public async Task<BooleanResult> UsernameExists(string username)
        {
            BooleanResult result = null;
            try
            {
                var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
                uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/usernameexists";
                // Same shape as the other lookups: one trimmed, encoded query parameter and a GET
                // without a token.
                uriBuilder.Query = $"username={System.Net.WebUtility.UrlEncode(username.Trim())}";
                var uri = uriBuilder.ToString();
                result = await _requestProvider.GetAsync<BooleanResult>(uri, HttpRequestAuthType.NonTokendBased);
                HasError = _requestProvider.HasError;
                Error = _requestProvider.Error;
            }
            catch (Exception)
            {
                // The exception is swallowed, so callers never see it; a null result with HasError
                // true is the only sign of failure.
                HasError = true;

            }
            return result;
        }
        public async Task<BooleanResult> EmailExists(string email)
        {
            BooleanResult result = null;
            try
            {
                var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
                uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/emailexists";
                // UrlEncode percent-encodes the at sign, so a value such as 'ab@cd' goes out as
                // email=ab%40cd.
                uriBuilder.Query = $"email={System.Net.WebUtility.UrlEncode(email.Trim())}";
                var uri = uriBuilder.ToString();
                result = await _requestProvider.GetAsync<BooleanResult>(uri, HttpRequestAuthType.NonTokendBased);
                HasError = _requestProvider.HasError;
                Error = _requestProvider.Error;
            }
            catch (Exception)
            {
                HasError = true;

            }
            return result;
        }

        /// <summary>
        /// Matches EmailExists in request shape but reads the reply into UsernameResult; on any
        /// exception it returns null with HasError set and Error unchanged.
        /// </summary>
        public async Task<UsernameResult> GetUsernameByEmail(string email)
        {
            UsernameResult result = null;
            try
            {
                var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
                uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/usernamebyemail";
                uriBuilder.Query = $"email={System.Net.WebUtility.UrlEncode(email.Trim())}";
                var uri = uriBuilder.ToString();
                result = await _requestProvider.GetAsync<UsernameResult>(uri, HttpRequestAuthType.NonTokendBased);
                HasError = _requestProvider.HasError;
                Error = _requestProvider.Error;
            }
            catch (Exception)
            {
                HasError = true;

            }
            return result;
        }

        public async Task<UsernameResult> GetUsernameByToken(string userTokenNo)
        {
            UsernameResult result = null;
            try
            {
                var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
                uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/usernamebytoken";
                // The token number travels as an ordinary query parameter under the name
                // userTokenNo, trimmed and encoded; the request itself is sent with non-token
                // auth.
                uriBuilder.Query = $"userTokenNo={System.Net.WebUtility.UrlEncode(userTokenNo.Trim())}";
                var uri = uriBuilder.ToString();
                result = await _requestProvider.GetAsync<UsernameResult>(uri, HttpRequestAuthType.NonTokendBased);
                HasError = _requestProvider.HasError;
                Error = _requestProvider.Error;
            }
            catch (Exception)
            {
                HasError = true;

            }
            return result;
        }

        public async Task<SuccessStatus> VerifyCode(string username, string verifcationCode)
        {
            SuccessStatus result = null;
            try
            {
                var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
                uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/validatverificationcode";
                // Both values are trimmed first, so a code pasted with surrounding spaces or a
                // trailing newline is sent without them; a null code throws at Trim and is caught
                // below, giving a null result.
                uriBuilder.Query = $"username={System.Net.WebUtility.UrlEncode(username.Trim())}&verificationCode={System.Net.WebUtility.UrlEncode(verifcationCode.Trim())}";
                var uri = uriBuilder.ToString();
                result = await _requestProvider.GetAsync<SuccessStatus>(uri, HttpRequestAuthType.NonTokendBased);
                HasError = _requestProvider.HasError;
                Error = _requestProvider.Error;
            }
            catch (Exception)
            {
                HasError = true;

            }
            return result;
        }

        /// <summary>
        /// Unlike VerifyCode this has no try block: a null username throws NullReferenceException
        /// from Trim straight to the caller, provider exceptions propagate as well, and in both
        /// cases HasError and Error are left unchanged.
        /// </summary>
        public async Task<SuccessStatus> ResendVerificationCode(string username)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/resendverificationcode";
            uriBuilder.Query = $"username={System.Net.WebUtility.UrlEncode(username.Trim())}";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<SuccessStatus>(uri, HttpRequestAuthType.NonTokendBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<OnBoardingProcessData> SaveOnBoardingInfo(OnBoardingProcessData onBData)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // Token-based, as are all the userdata paths in this class; the same
            // OnBoardingProcessData type is sent and read back.
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/userdata/onboardingprocess";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.PostAsync<OnBoardingProcessData>(uri, onBData, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<List<UserAppConsent>> SaveUserAppConsent(List<UserAppConsent> userConsent)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/userdata/userappconsents";
            var uri = uriBuilder.ToString();
            // The whole list goes out in one POST and the reply is read back as a list of the same
            // type; an empty list is still sent.
            var result = await _requestProvider.PostAsync<List<UserAppConsent>>(uri, userConsent, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<List<AppConsent>> GetAppConsents()
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // The $ prefix has no placeholders, so this is a plain literal; this path and the one
            // in GetJalvoriaConsents differ only by the trailing /true segment, and neither
            // request carries a token.
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + $"/appconsents";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<List<AppConsent>>(uri, HttpRequestAuthType.NonTokendBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<List<AppConsent>> GetJalvoriaConsents() 
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + $"/appconsents/true";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<List<AppConsent>>(uri, HttpRequestAuthType.NonTokendBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }
        public async Task<UserSetting> SaveUserSetting(UserSetting userSetting)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/userdata/usersetting";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.PostAsync<UserSetting>(uri, userSetting, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<UserSetting> GetUserSettingByKey(string key)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // UserEndpointBase is concatenated into the format string itself, so a brace in it
            // would make string.Format throw FormatException; the trimmed, encoded key fills {0}
            // as the last path segment, so key 'theme' ends the path with
            // /userdata/usersetting/theme.
            uriBuilder.Path = string.Format(GlobalSetting.Instance.UserEndpointBase + "/userdata/usersetting/{0}", System.Net.WebUtility.UrlEncode(key.Trim()));
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<UserSetting>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<SuccessStatus> SendForgottenPasswordVerificationCode(string usrenameOrEmail)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/sendpasswordrecoverycode";
            // The value may be a username or an email, but it is always sent under the username
            // query key.
            uriBuilder.Query = $"username={System.Net.WebUtility.UrlEncode(usrenameOrEmail.Trim())}";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<SuccessStatus>(uri, HttpRequestAuthType.NonTokendBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<SuccessStatus> ChangePassword(ChangePasswordRequest changePasswordRequest)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/changepasswordwitharecoverycode";
            var uri = uriBuilder.ToString();
            // Uses PUT with the two-type overload: the body is a ChangePasswordRequest and the
            // reply is read as SuccessStatus; no token is attached.
            var result = await _requestProvider.PutAsync<SuccessStatus, ChangePasswordRequest>(uri, changePasswordRequest, HttpRequestAuthType.NonTokendBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<UserAccountStatus> GetAccountStatus(string username)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/accountstatus";
            // A null username throws at Trim before any request is made, and because there is no
            // try block the exception reaches the caller.
            uriBuilder.Query = $"username={System.Net.WebUtility.UrlEncode(username.Trim())}";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<UserAccountStatus>(uri, HttpRequestAuthType.NonTokendBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<ProfilePhoto> GetProfilePhoto()
        {
            // Delegates with showDefault false, so the query sent is showDefault=False.
            return await GetProfilePhoto(false);
        }

        public async Task<ProfilePhoto> GetProfilePhoto(bool showDefault)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/profilephoto";
            // bool.ToString yields 'True' or 'False' with a capital first letter, so the query is
            // exactly showDefault=True or showDefault=False and needs no encoding.
            uriBuilder.Query = $"showDefault={showDefault.ToString()}";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<ProfilePhoto>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<UserLoginProfile> GetUserLoginProfile()
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/user-login-profile";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<UserLoginProfile>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        /// <summary>
        /// Returns no value, so the caller can learn the outcome only from HasError and Error after
        /// awaiting.
        /// </summary>
        public async Task DeleteProfilePhoto()
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // Same path as GetProfilePhoto; only the DELETE verb and the missing query tell the
            // two requests apart.
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/profilephoto";
            var uri = uriBuilder.ToString();
            await _requestProvider.DeleteAsync(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }

        public async Task<List<User>> GetSubAccount()
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/subaccounts/all";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<List<User>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<List<SwitchProfile>> GetSwitchProfileAccount()
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/switchprofile/all";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<List<SwitchProfile>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<List<ContributorUser>> GetContributingAccount()
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // This path and the one in GetContributorsAccount read into the same ContributorUser
            // list type; only the path distinguishes them.
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/contributors/contributing/all";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<List<ContributorUser>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<List<ContributorUser>> GetContributorsAccount()
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/contributors/all";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<List<ContributorUser>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<SuccessStatus> UpdateContributor(ContributorUser contributorUser)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/contributors/updatecontributor";
            var uri = uriBuilder.ToString();
            // UpdateContributor and UpdateContributorStatus send the same ContributorUser body by
            // PUT and differ only in path.
            var result = await _requestProvider.PutAsync<SuccessStatus, ContributorUser>(uri, contributorUser, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }
        public async Task<SuccessStatus> UpdateContributorStatus(ContributorUser contributorUser)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/contributors/updatecontributorstatus";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.PutAsync<SuccessStatus, ContributorUser>(uri, contributorUser, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task DeleteContributor(string Id)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            // As in GetUserSettingByKey, the base becomes part of the format string and so must
            // contain no braces; the trimmed, encoded Id is the last path segment, and a null Id
            // throws at Trim.
            uriBuilder.Path = string.Format(GlobalSetting.Instance.UserEndpointBase + "/contributors/{0}", System.Net.WebUtility.UrlEncode(Id.Trim()));
            var uri = uriBuilder.ToString();
            await _requestProvider.DeleteAsync(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }

        public async Task DeleteSubAccount(string userId)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/subaccounts";
            // The id is appended to the finished URI string instead of to Path, which gives the
            // same result only while APIEndpoint carries no query or fragment; with one, the id
            // would land after it. With no query, an id of ' 42 ' makes the path end in
            // /subaccounts/42.
            var uri = uriBuilder.ToString() + $"/{System.Net.WebUtility.UrlEncode(userId.Trim())}";
            await _requestProvider.DeleteAsync(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
        }

        public async Task<SuccessStatus> UploadProfilePhoto(ProfilePhoto profilePhoto)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/uploadprofilephoto";
            var uri = uriBuilder.ToString();
            // Unlike RegisterUser this uses the two-type PostAsync overload, so the ProfilePhoto
            // is the body and only a SuccessStatus is read back.
            var result = await _requestProvider.PostAsync<SuccessStatus, ProfilePhoto>(uri, profilePhoto, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<SuccessStatus> SyncLoginWithUserAppPlatform(UserAppPlatform userAppPlatform)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/app/sync-login";
            var uri = uriBuilder.ToString();
            // A PUT with token auth whose whole body is the UserAppPlatform object; the reply is
            // read as SuccessStatus.
            var result = await _requestProvider.PutAsync<SuccessStatus, UserAppPlatform>(uri, userAppPlatform, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<BooleanResult> CheckUserRegisteredForApp(string username)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/app/check-user-registered";
            uriBuilder.Query = $"username={System.Net.WebUtility.UrlEncode(username.Trim())}";
            var uri = uriBuilder.ToString();
            // Needs only a username and no token; it returns a BooleanResult like UsernameExists
            // but has no try block, so a null username or a provider exception reaches the caller.
            var result = await _requestProvider.GetAsync<BooleanResult>(uri, HttpRequestAuthType.NonTokendBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        public async Task<List<UserOnBoardingStep>> GetOnBoardingUncompletedSteps()
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/uncompleted-onboarding";
            var uri = uriBuilder.ToString();
            // A token-based GET with no query or body, so the only input beyond the path is
            // whatever the provider attaches for TokenBased auth.
            var result = await _requestProvider.GetAsync<List<UserOnBoardingStep>>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }

        #region --- Subscription Methods ---
        /// <summary>
        /// Every subscription call from here to SaveSubscription uses token auth and a path under
        /// /subscription beneath UserEndpointBase.
        /// </summary>
        public async Task<CurrentUserAccountPlan> GetCurrentUserAccountPlan()
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/subscription/currentuseraccountplan";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<CurrentUserAccountPlan>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }
        /// <summary>
        /// Fully qualified because Xamarin.Essentials, imported above, has its own Platform class,
        /// which would make the short name ambiguous with the one in Jalvoria.Core.Models.
        /// </summary>
        public async Task<UserSubscriptionStatus> GetSubscriptionStatus(Jalvoria.Core.Models.Platform platform)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/subscription/subscription-status";
            // The platform's ToString text is URL-encoded into the query; unlike the string
            // parameters elsewhere it is not trimmed.
            uriBuilder.Query = $"platform={System.Net.WebUtility.UrlEncode(platform.ToString())}";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<UserSubscriptionStatus>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }
        public async Task<SubscriptionPlanComparison> GetSubscriptionPlansComparison()
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/subscription/subscription-plans-comparison";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<SubscriptionPlanComparison>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }
        public async Task<UserDowngradeSubscriptionData> GetSubscriptionDowngradeData()
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/subscription/subscription-downgrade-data";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<UserDowngradeSubscriptionData>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }
        public async Task<SuccessStatus> SaveSubscriptionDowngrade(UserDowngradeSubscriptionData userDowngradeSubscriptionData)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/subscription/process-subscription-downgrade";
            var uri = uriBuilder.ToString();
            // Posts the same data type that GetSubscriptionDowngradeData returns, but reads the
            // reply as SuccessStatus.
            var result = await _requestProvider.PostAsync<SuccessStatus, UserDowngradeSubscriptionData>(uri, userDowngradeSubscriptionData, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }
        public async Task<UserAccountPlan> GetSubscriptionPlan(string id)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/subscription/subscription-plan";
            // The id is trimmed and encoded into the query; a null id throws
            // NullReferenceException before any request is sent.
            uriBuilder.Query = $"id={System.Net.WebUtility.UrlEncode(id.Trim())}";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<UserAccountPlan>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }
        public async Task<BooleanResult> CheckFeatureAvailability(SubscriptionFeature feature, int recordsCount, string ignoreRecordId)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/subscription/check-feature-availability";
            // feature goes in as its ToString text without encoding and recordsCount as a plain
            // integer. ignoreRecordId is encoded but not trimmed, and WebUtility.UrlEncode returns
            // null for null, which interpolates as empty, so a null id does not throw. A
            // recordsCount of 3 with a null ignoreRecordId ends the query with
            // recordsCount=3&ignoreRecordId=.
            uriBuilder.Query = $"feature={feature.ToString()}&recordsCount={recordsCount}&ignoreRecordId={System.Net.WebUtility.UrlEncode(ignoreRecordId)}";
            var uri = uriBuilder.ToString();
            var result = await _requestProvider.GetAsync<BooleanResult>(uri, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }
        public async Task<SuccessStatus> SaveSubscription(UserSubscription input)
        {
            var uriBuilder = new UriBuilder(GlobalSetting.Instance.APIEndpoint);
            uriBuilder.Path = GlobalSetting.Instance.UserEndpointBase + "/subscription/process-subscription";
            var uri = uriBuilder.ToString();
            // input is the whole body; as with the other subscription writes, the reply is read as
            // SuccessStatus and the outcome is also mirrored into HasError and Error.
            var result = await _requestProvider.PostAsync<SuccessStatus, UserSubscription>(uri, input, HttpRequestAuthType.TokenBased);
            HasError = _requestProvider.HasError;
            Error = _requestProvider.Error;
            return result;
        }
        #endregion
    }
}
