/*
 * Backs the study sign-in screen, the first page when nobody is signed in. The participant types
 * the study ID and a personal token: the token is turned into a username (LoginHelper.GetStudyUserName)
 * and LoginHelper.SignIn authorises that username with the study ID, which also checks the consents
 * and starts the main navigation. The token is kept in GlobalSetting.UserLoginToken before SignIn
 * runs, so the study welcome screen can tell a new login from the one it was last closed for.
 * Opened with Consts.Logout it first deletes the local reminders and signs the current user out.
 * A failed login shows the message for the error code LoginHelper reports.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Validations;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class TokenLoginViewModel : ViewModelBase
    {
        #region Fields

        private readonly string _loaderPageUrl = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx";
        private ValidatableObject<string> _studyId;
        private ValidatableObject<string> _tokenNo;
        private string _loaderPageSource = string.Empty;

        #endregion

        #region Constructors

        public TokenLoginViewModel()
        {
            _studyId = new ValidatableObject<string>();
            _tokenNo = new ValidatableObject<string>();
            AddValidations();
        }

        #endregion

        #region Properties

        public ValidatableObject<string> StudyId
        {
            get { return _studyId; }
            set
            {
                _studyId = value;
                RaisePropertyChanged(() => StudyId);
            }
        }

        public ValidatableObject<string> TokenNo
        {
            get { return _tokenNo; }
            set
            {
                _tokenNo = value;
                RaisePropertyChanged(() => TokenNo);
            }
        }

        /// <summary>
        /// The hidden web view's page: "dc=true" clears the website cookies, a plain token sets them.
        /// </summary>
        public string LoaderPageSource
        {
            get { return _loaderPageSource; }
            set
            {
                _loaderPageSource = value;
                RaisePropertyChanged(() => LoaderPageSource);
            }
        }

        public string TermsAndConditionsUrl
        {
            get { return GlobalSetting.WebsiteUrl + "/Mobile/TandC.aspx"; }
        }

        #endregion

        #region Commands

        public ICommand SignInCommand => new Command(async () => await SignInAsync());

        /// <summary>
        /// Bound to the text changes of both fields; a field is checked once it has been typed in.
        /// </summary>
        public ICommand ValidateUserNameCommand => new Command(() => ValidateTypedFields());

        #endregion

        #region Methods

        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is string && (string)navigationData == Consts.Logout)
            {
                await LocalReminder.DeleteAll();
                LoginHelper.Logout();
            }

            LoaderPageSource = _loaderPageUrl + "?dc=true&token=" + Guid.NewGuid().ToString();
        }

        private async Task SignInAsync()
        {
            if (IsClicked)
            {
                return;
            }

            try
            {
                IsBusy = true;
                IsClicked = true;

                bool isValidStudyId = _studyId.Validate();
                bool isValidToken = _tokenNo.Validate();
                if (!isValidStudyId || !isValidToken)
                {
                    return;
                }

                string studyId = _studyId.Value.Trim();
                string tokenNo = _tokenNo.Value.Trim();

                string userName = await LoginHelper.GetStudyUserName(tokenNo);
                if (string.IsNullOrWhiteSpace(userName))
                {
                    _tokenNo.AddCustomError(AppResources.ErrorInvalidTokenNo);
                    return;
                }

                // SignIn keeps the code of an earlier failure, so it is cleared first.
                LoginHelper.LoginErrorCode = default(ErrorCode);
                GlobalSetting.UserLoginToken = tokenNo;
                bool signInResponse = await LoginHelper.SignIn(userName, studyId, studyId, false);
                if (signInResponse)
                {
                    LoaderPageSource = _loaderPageUrl + "?token=" + Guid.NewGuid().ToString();
                    SendNotificationHubTags(userName);
                }
                else
                {
                    GlobalSetting.UserLoginToken = string.Empty;
                    ShowLoginError();
                }
            }
            catch (Exception exception)
            {
                await EventLogHelper.LogEvent("TokenLoginViewModel", exception.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsBusy = false;
                IsClicked = false;
            }
        }

        private void ShowLoginError()
        {
            switch (LoginHelper.LoginErrorCode)
            {
                case ErrorCode.InvalidStudyID:
                    _studyId.AddCustomError(AppResources.ErrorInvalidStudyID);
                    break;

                case ErrorCode.StudyUsersLimitReached:
                    _studyId.AddCustomError(AppResources.ErrorStudyUsersLimitReached);
                    break;

                case ErrorCode.ParticipationEnded:
                    _tokenNo.AddCustomError(AppResources.ErrorParticipationEnded);
                    break;

                case ErrorCode.UserLockedOut:
                    _tokenNo.AddCustomError(AppResources.ErrorAccountLockedOut);
                    break;

                default:
                    _tokenNo.AddCustomError(AppResources.ErrorInvalidTokenNo);
                    break;
            }
        }

        private void SendNotificationHubTags(string userName)
        {
            GlobalSetting globalSetting = new GlobalSetting();
            string[] tags =
            {
                "all",
                "userloggedin",
                userName.ToLower().Replace(" ", "_"),
                ((AppPlatformTypes)globalSetting.ClientRuntimePlatform).ToString().ToLower().Replace(" ", "_"),
                "clientid_" + globalSetting.ClientId.ToLower().Replace(" ", "_"),
                "appid_" + globalSetting.AppId.ToLower().Replace(" ", "_"),
                "appname_" + globalSetting.AppName.ToLower().Replace(" ", "_")
            };
            MessagingCenter.Send(this, Consts.NotificationHubMessage, tags);
        }

        private void ValidateTypedFields()
        {
            if (_studyId.Value != null)
            {
                _studyId.Validate();
            }
            if (_tokenNo.Value != null)
            {
                _tokenNo.Validate();
            }
        }

        private void AddValidations()
        {
            _studyId.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = AppResources.ErrorStudyIdRequired });
            _tokenNo.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = AppResources.ErrorTokenNoRequired });
        }

        #endregion
    }
}
