/*
 * Backs a web-view screen that opens a link supplied by the caller. InitializeAsync accepts either
 * a plain string or a CustomLinksParam. It turns a relative Contentpage.aspx path into an absolute
 * URL on the app's site and publishes the result through CustomLinkSource for the bound view. Only
 * the string route records Domain, and only the CustomLinksParam route sets the consents title.
 * Reload replaces LoadProfilePhoto with a fresh GUID, so bindings on it see a new value on every
 * reload.
 */
using Jalvoria.Core.Models.Settings;
using Jalvoria.Core.Models.Utility;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Web;

namespace Jalvoria.Core.ViewModels.About
{
    public class CustomLinksViewModel : ViewModelBase
    {
        public string _customLinkSource = string.Empty;
        public string _intialSource = string.Empty;
        public string _viewTitle = string.Empty;
        public string _domain = string.Empty;
        public string _loadProfilePhoto = string.Empty;


        /// <summary>
        /// Set only from a string navigation value that parses as an absolute URI. The setter
        /// raises no change notification, so a binding is not told when it changes.
        /// </summary>
        public string Domain
        {
            get { return _domain; }
            set { _domain = value;}
        }

        public string LoadProfilePhoto
        {
            get
            {
                return _loadProfilePhoto;
            }
            set
            {
                _loadProfilePhoto = value;
                RaisePropertyChanged(() => LoadProfilePhoto);
            }
        }

        public string IntialSource
        {
            get
            {
                return _intialSource;
            }
            set
            {
                _intialSource = value;
                RaisePropertyChanged(() => IntialSource);
            }
        }
        public string CustomLinkSource
        {
            get
            {
                return _customLinkSource;
            }
            set
            {
                _customLinkSource = value;
                RaisePropertyChanged(() => CustomLinkSource);
            }
        }

        public string ViewTitle
        {
            get
            {
                return _viewTitle;
            }
            set
            {
                _viewTitle = value;
                RaisePropertyChanged(() => ViewTitle);
            }
        }

        private IUserService _userService;

        public CustomLinksViewModel(IUserService userService)
        {
            _userService = userService;   
        }

        public override async Task InitializeAsync(object navigationData)
        {
            if (navigationData is string)
            {
                var customsource = (string)navigationData;
                // A path such as /x/Contentpage.aspx?id=7 gets the site origin prepended. Values
                // already starting with http, and any string without Contentpage.aspx, pass
                // through unchanged. Both tests are case-sensitive.
                if (customsource.Contains("Contentpage.aspx") && !customsource.StartsWith("http"))
                {
                    customsource = GlobalSetting.WebsiteUrl + customsource;
                }

                if (Uri.TryCreate(customsource, UriKind.Absolute, out Uri myUri))
                {
                    Domain = myUri.GetLeftPart(UriPartial.Authority);
                }

                CustomLinkSource = customsource;
            }
            else
            {
                // This branch never touches Domain. An empty Url passes through as an empty
                // CustomLinkSource, and the title switches to the consents string.
                if (navigationData is CustomLinksParam)
                {
                    var CustomSource = ((CustomLinksParam)navigationData).Url;
                    if (CustomSource.Contains("Contentpage.aspx") && !CustomSource.StartsWith("http"))
                    {
                        CustomSource = GlobalSetting.WebsiteUrl + CustomSource;
                    }

                    CustomLinkSource = CustomSource;

                    ViewTitle = AppResources.StringConsents;
                }
                
            }            

            await base.InitializeAsync(navigationData);
        }

        public override async Task Reload()
        {
            await base.Reload();
            LoadProfilePhoto = Guid.NewGuid().ToString(); 
        }
    }
}
