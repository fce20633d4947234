/*
 * Acts as a shared form shell: bindable properties carry commands, button captions, on/off flags
 * and busy or success state from a hosting page into the XAML layout, while Body places any
 * supplied view inside the BodyContent container. Every property except LoaderOpacity and Body
 * reads and writes through GetValue and SetValue, so values set in XAML or by data binding land in
 * the bindable property store. The constructor first builds the XAML tree. When
 * Settings.IsUserSwitched is set, it then loads a blank page in the embedded web view with auth
 * cookies and clears the flag after navigation. Last, it chooses the grid's bottom padding from
 * the Android API level.
 */
using Jalvoria.Core.Helpers;
using System;
using System.Windows.Input;
using Jalvoria.Core.ViewModels;
using Xamarin.Forms;
using Jalvoria.Core.Views.Navigation;
using UXDivers.Grial;

namespace Jalvoria.Core.Views.Templates
{
    [ContentProperty("Child")]
    public partial class AppFormTemplate : ContentView
    {
        #region Save Commands
        /// <summary>
        /// Each property in this region only wraps its bindable property, so a binding on the
        /// property has the same effect as calling the setter.
        /// </summary>
        public bool CanEdit
        {
            get => (bool)GetValue(CanEditProperty);
            set => SetValue(CanEditProperty, value);
        }

        public string SaveButtonText
        {
            get => (string)GetValue(SaveButtonTextProperty);
            set => SetValue(SaveButtonTextProperty, value);
        }

        public ICommand SaveCommand
        {
            get => (ICommand)GetValue(SaveCommandProperty);
            set => SetValue(SaveCommandProperty, value);
        }

        public string SaveDraftButtonText
        {
            get => (string)GetValue(SaveDraftButtonTextProperty);
            set => SetValue(SaveDraftButtonTextProperty, value);
        }

        public ICommand SaveDraftCommand
        {
            get => (ICommand)GetValue(SaveDraftCommandProperty);
            set => SetValue(SaveDraftCommandProperty, value);
        }

        public ICommand DeleteCommand
        {
            get => (ICommand)GetValue(DeleteCommandProperty);
            set => SetValue(DeleteCommandProperty, value);
        }

        public ICommand CancelCommand
        {
            get => (ICommand)GetValue(CancelCommandProperty);
            set => SetValue(CancelCommandProperty, value);
        }

        #endregion

        /// <summary>
        /// These command properties hold whatever ICommand the host supplies; this class never
        /// invokes them itself, so what they do is decided by the binding and the XAML.
        /// </summary>
        public ICommand NavigateToReceivedCommand
        {
            get => (ICommand)GetValue(NavigateToReceivedCommandProperty);
            set => SetValue(NavigateToReceivedCommandProperty, value);
        }

        public ICommand NavigateToSentCommand
        {
            get => (ICommand)GetValue(NavigateToSentCommandProperty);
            set => SetValue(NavigateToSentCommandProperty, value);
        }

        public ICommand NavigateToNewMessageCommand
        {
            get => (ICommand)GetValue(NavigateToNewMessageCommandProperty);
            set => SetValue(NavigateToNewMessageCommandProperty, value);
        }

        public ICommand NavigateToViewByCategoryCommand
        {
            get => (ICommand)GetValue(NavigateToViewByCategoryCommandProperty);
            set => SetValue(NavigateToViewByCategoryCommandProperty, value);
        }

        public ICommand NavigateToFilterViewCommand
        {
            get => (ICommand)GetValue(NavigateToFilterViewCommandProperty);
            set => SetValue(NavigateToFilterViewCommandProperty, value);
        }

        public ICommand SaveCurrentViewCommand
        {
            get => (ICommand)GetValue(SaveCurrentViewCommandProperty);
            set => SetValue(SaveCurrentViewCommandProperty, value);
        }

        public ICommand SaveExpandCommand
        {
            get => (ICommand)GetValue(SaveExpandCommandProperty);
            set => SetValue(SaveExpandCommandProperty, value);
        }

        public ICommand ShowHRFiltersCommand
        {
            get => (ICommand)GetValue(ShowHRFiltersCommandProperty);
            set => SetValue(ShowHRFiltersCommandProperty, value);
        }

        public ICommand NextStepCommand
        {
            get => (ICommand)GetValue(NextStepCommandProperty);
            set => SetValue(NextStepCommandProperty, value);
        }

        public ICommand PreviousStepCommand
        {
            get => (ICommand)GetValue(PreviousStepCommandProperty);
            set => SetValue(PreviousStepCommandProperty, value);
        }

        /// <summary>
        /// The Show and Enabled flags are plain bool wrappers; the layout's bindings decide which
        /// buttons they hide or disable.
        /// </summary>
        public bool ShowCancel
        {
            get => (bool)GetValue(ShowCancelProperty);
            set => SetValue(ShowCancelProperty, value);
        }
        
        public bool ShowDelete
        {
            get => (bool)GetValue(ShowDeleteProperty);
            set => SetValue(ShowDeleteProperty, value);
        }

        public bool ShowSave
        {
            get => (bool)GetValue(ShowSaveProperty);
            set => SetValue(ShowSaveProperty, value);
        }

        public bool ShowSaveDraft
        {
            get => (bool)GetValue(ShowSaveDraftProperty);
            set => SetValue(ShowSaveDraftProperty, value);
        }

        public bool ShowButtons
        {
            get => (bool)GetValue(ShowButtonsProperty);
            set => SetValue(ShowButtonsProperty, value);
        }

        public bool ShowInboxButtons
        {
            get => (bool)GetValue(ShowInboxButtonsProperty);
            set => SetValue(ShowInboxButtonsProperty, value);
        }

        public bool ShowCommunitiesButtons
        {
            get => (bool)GetValue(ShowCommunitiesButtonsProperty);
            set => SetValue(ShowCommunitiesButtonsProperty, value);
        }

        public bool ShowHealthRecordViewButtons
        {
            get => (bool)GetValue(ShowHealthRecordViewButtonsProperty);
            set => SetValue(ShowHealthRecordViewButtonsProperty, value);
        }

        public bool ShowHealthRecordToolbarButtons
        {
            get => (bool)GetValue(ShowHealthRecordToolbarButtonsProperty);
            set => SetValue(ShowHealthRecordToolbarButtonsProperty, value);
        }

        public bool ShowStepsButton
        {
            get => (bool)GetValue(ShowStepsButtonProperty);
            set => SetValue(ShowStepsButtonProperty, value);
        }

        public bool NextButtonEnabled
        {
            get => (bool)GetValue(NextButtonEnabledProperty);
            set => SetValue(NextButtonEnabledProperty, value);
        }

        public bool PreviousButtonEnabled
        {
            get => (bool)GetValue(PreviousButtonEnabledProperty);
            set => SetValue(PreviousButtonEnabledProperty, value);
        }

        /// <summary>
        /// IsBusy is bindable, unlike LoaderOpacity below.
        /// </summary>
        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }
        /// <summary>
        /// Forwards straight to the customActivityIndicator child instead of the property store, so
        /// it cannot be a binding target and only works once InitializeComponent has created that
        /// child.
        /// </summary>
        public double LoaderOpacity
        {
            get => customActivityIndicator.LoaderOpacity;
            set => customActivityIndicator.LoaderOpacity = value;
        }

        public bool IsSuccess
        {
            get => (bool)GetValue(IsSuccessProperty);
            set => SetValue(IsSuccessProperty, value);
        }

        /// <summary>
        /// Not bindable: reading or writing goes directly to BodyContent.Content, so assigning a
        /// new view replaces the previous one, and null empties the container.
        /// </summary>
        public View Body
        {
            get { return BodyContent.Content; }
            set { BodyContent.Content = value; }
        }
   
        public AppFormTemplate()
        {
            // Must run before anything else here, because the lines below use CustomWebView and
            // MainGrid, which this call creates.
            InitializeComponent();

            // The flag is read once per construction, so only templates built while it is still
            // true load the blank page.
            if(Settings.IsUserSwitched)
            {
                // Cookies are set before Source is assigned so that they are in place before the
                // web view starts loading.
                CustomWebView.SetAuthCookies();
                // The address is GlobalSetting.WebsiteUrl with the blank-page path appended.
                CustomWebView.Source = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx";
                // The flag is cleared only when the web view reports a navigation, so templates
                // built before that happens will load the page again.
                CustomWebView.NavigatedCommand = new Xamarin.Forms.Command(x =>
                {
                    Settings.IsUserSwitched = false;
                });
            }
            // On Android API 35 and above the grid gets 10 units of bottom padding; on every other
            // platform level its padding is zero on all sides.
            if (PlatformInfo.IsAndroidApi35Plus())
            {
                MainGrid.Padding = new Thickness(0, 0,0, 10);
            }
            else
                MainGrid.Padding = new Thickness(0);
        }

        /// <summary>
        /// This handler and the other click handlers below have empty bodies, so a click that
        /// reaches them does nothing in this class.
        /// </summary>
        private async void SaveButton_Clicked(object sender, EventArgs e)
        {
        }

        private async void DeleteButton_Clicked(object sender, EventArgs e)
        {
        }

        private async void CancelButton_Clicked(object sender, EventArgs e)
        {
        }

        private async void ReceivedButton_Clicked(object sender, EventArgs e)
        {
        }

        private async void SentButton_Clicked(object sender, EventArgs e)
        {
        }

        private async void NewMessageButton_Clicked(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Unlike the handlers above, this one is not marked async.
        /// </summary>
        private void CommunitiesViewByCategoryButton_Clicked(object sender, EventArgs e)
        {
        }
    }
}
