/*
 * Declares the user account service contract. It covers registration and verification, passwords,
 * onboarding, profile photos, sub-accounts and switchable profiles, and contributors. It also
 * covers username and email checks, consents, settings, and subscription plans, status, downgrades
 * and feature availability.
 */
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Contributors;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Users;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalvoria.Core.Services.Users
{
    public interface IUserService : IBaseService
    {
        /// <summary>
        /// Registration takes a User and returns a User; the verification and resend calls below
        /// are keyed by username.
        /// </summary>
        Task<User> RegisterUser(User user);
        Task<SuccessStatus> VerifyCode(string username, string verificationCode);
        Task<SuccessStatus> ResendVerificationCode(string username);
        Task<SuccessStatus> SendForgottenPasswordVerificationCode(string usrenameOrEmail);
        Task<SuccessStatus> ChangePassword(ChangePasswordRequest changePasswordRequest);
        Task<OnBoardingProcessData> SaveOnBoardingInfo(OnBoardingProcessData onBData);
        Task<UserAccountStatus> GetAccountStatus(string username);
        /// <summary>
        /// There are two overloads: one takes a showDefault flag, the other takes no arguments.
        /// </summary>
        Task<ProfilePhoto> GetProfilePhoto(bool showDefault);
        Task<ProfilePhoto> GetProfilePhoto();
        Task<List<User>> GetSubAccount();
        Task<List<SwitchProfile>> GetSwitchProfileAccount();
        Task DeleteSubAccount(string userId);

        /// <summary>
        /// Contributor details and contributor status are updated through separate calls, both
        /// taking a full ContributorUser.
        /// </summary>
        Task<SuccessStatus> UpdateContributor(ContributorUser contributorUser);
        Task<SuccessStatus> UpdateContributorStatus(ContributorUser contributorUser);
        Task DeleteContributor(string Id);
        Task<SuccessStatus> UploadProfilePhoto(ProfilePhoto profilePhoto);
        Task DeleteProfilePhoto();
        Task<BooleanResult> EmailExists(string email);
        Task<BooleanResult> UsernameExists(string username);
        Task<UsernameResult> GetUsernameByEmail(string email);
        Task<UsernameResult> GetUsernameByToken(string userTokenNo);
        /// <summary>
        /// Contributing accounts and contributors accounts come from separate calls that return the
        /// same ContributorUser type.
        /// </summary>
        Task<List<ContributorUser>> GetContributingAccount();
        Task<List<ContributorUser>> GetContributorsAccount();
        Task<CurrentUserAccountPlan> GetCurrentUserAccountPlan();
        /// <summary>
        /// Both consent lookups return AppConsent lists; saving takes and returns UserAppConsent
        /// lists instead.
        /// </summary>
        Task<List<AppConsent>> GetAppConsents();
        Task<List<AppConsent>> GetJalvoriaConsents();
        Task<List<UserAppConsent>> SaveUserAppConsent(List<UserAppConsent> userConsent);
        /// <summary>
        /// Takes an email alongside the username and returns a BooleanResult.
        /// </summary>
        Task<BooleanResult> CheckAndReserveUsername(string username, string email);
        Task<BooleanResult> CheckUserRegisteredForApp(string username);
        Task<SuccessStatus> SyncLoginWithUserAppPlatform(UserAppPlatform userAppPlatform);
        Task<UserSetting> SaveUserSetting(UserSetting userSetting);
        Task<UserSetting> GetUserSettingByKey(string key);
        Task<UserSubscriptionStatus> GetSubscriptionStatus(Platform platform);
        Task<SubscriptionPlanComparison> GetSubscriptionPlansComparison();
        /// <summary>
        /// The downgrade data type read here is the same type passed back to
        /// SaveSubscriptionDowngrade.
        /// </summary>
        Task<UserDowngradeSubscriptionData> GetSubscriptionDowngradeData();
        Task<SuccessStatus> SaveSubscriptionDowngrade(UserDowngradeSubscriptionData userDowngradeSubscriptionData);
        Task<UserAccountPlan> GetSubscriptionPlan(string id);
        /// <summary>
        /// Besides the feature, takes a records count and an ignoreRecordId string.
        /// </summary>
        Task<BooleanResult> CheckFeatureAvailability(SubscriptionFeature feature, int recordsCount, string ignoreRecordId);
        Task<SuccessStatus> SaveSubscription(UserSubscription input);
        Task<UserLoginProfile> GetUserLoginProfile();
        Task<List<UserOnBoardingStep>> GetOnBoardingUncompletedSteps();
        

    }
}
