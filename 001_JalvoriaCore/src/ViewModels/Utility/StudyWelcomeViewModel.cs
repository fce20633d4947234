/*
 * Holds the text and logo choice for the study welcome screen, and each property raises a change
 * notification so a bound view refreshes when it is set. PreInitializeAsync fills every property
 * from stored settings before the base initialisation runs. It also decides which of two logos is
 * visible, and the two visibility flags are always set to opposite values there.
 */
using System.Threading.Tasks;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels.Base;

namespace Jalvoria.Core.ViewModels.Utility
{
    public class StudyWelcomeViewModel : ViewModelBase
    {
        private bool _isInAppLogoVisible;
        private bool _isStudyAppLogoVisible;

        public string _studyName = string.Empty;

        public string _studyDescription = string.Empty;
        public string _studyLogo = string.Empty;

        public string _appLogo = string.Empty;
        public StudyWelcomeViewModel()
        {
        }

        public string StudyName
        {
            get => _studyName;
            set
            {
                _studyName = value;
                RaisePropertyChanged(() => StudyName);
            }
        }

        public string StudyDescription
        {
            get => _studyDescription;
            set
            {
                _studyDescription = value;
                RaisePropertyChanged(() => StudyDescription);
            }
        }

        public string StudyLogo
        {
            get => _studyLogo;
            set
            {
                _studyLogo = value;
                RaisePropertyChanged(() => StudyLogo);
            }
        }

        public string AppLogo
        {
            get => _appLogo;
            set
            {
                _appLogo = value;
                RaisePropertyChanged(() => AppLogo);
            }
        }


        public bool IsInAppLogoVisible
        {
            get => _isInAppLogoVisible;
            set
            {
                _isInAppLogoVisible = value;
                RaisePropertyChanged(() => IsInAppLogoVisible);
            }
        }

        public bool IsStudyAppLogoVisible
        {
            get => _isStudyAppLogoVisible;
            set
            {
                _isStudyAppLogoVisible = value;
                RaisePropertyChanged(() => IsStudyAppLogoVisible);
            }
        }

        public override async Task PreInitializeAsync(object navigationData)
        {

            StudyName = Jalvoria.Core.Helpers.Settings.GlobalSettingsAppName;
            StudyDescription = Jalvoria.Core.Helpers.Settings.BasicAppInfoDescription;

            // The study's own logo is shown only when the setting asks for it and the app runs as
            // the study app. For example, a true setting with any other identifier still falls
            // through to the bundled image.
            if (Jalvoria.Core.Helpers.Settings.BasicAppInfoShowSettingLogo && GlobalSetting.Instance.AppIdentifier == AppIdentifiers.StudyApp)
            {
                this.IsInAppLogoVisible = false;
                this.IsStudyAppLogoVisible = true;

                // Only one logo property is set per call. The other keeps whatever value it had,
                // and it stays hidden because its visibility flag is false.
                StudyLogo = Helpers.Settings.BasicAppInfoLogoUrl;
            }
            else
            {
                this.IsInAppLogoVisible = true;
                this.IsStudyAppLogoVisible = false;

                // This is a fixed image file name, not a URL read from settings like StudyLogo.
                AppLogo = "green_black_logo.png";
            }

            // Runs last, after every bound property has been assigned.
            await base.PreInitializeAsync(navigationData);
        }

    }
}
