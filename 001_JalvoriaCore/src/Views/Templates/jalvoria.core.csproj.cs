/*
 * A Xamarin.Forms content view that acts as a modal shell. It exposes busy state, success state
 * and a success message as two-way bindable properties, passes loader opacity through to an
 * activity indicator, and places caller-supplied content into a body container. If a user-switch
 * flag is set when the view is built, it loads a blank page in an embedded web view with auth
 * cookies and clears the flag once navigation completes.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Templates
{
    [ContentProperty("Child")]
    public partial class AppModalTemplate : ContentView
    {
        /// <summary>
        /// Each property defaults to TwoWay binding, so changes made through its setter flow back
        /// to the bound source.
        /// </summary>
        public static BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(AppModalTemplate), false, BindingMode.TwoWay);
        public static BindableProperty IsSuccessProperty = BindableProperty.Create(nameof(IsSuccess), typeof(bool), typeof(AppModalTemplate), false, BindingMode.TwoWay);
        public static BindableProperty SuccessMessageProperty = BindableProperty.Create(nameof(SuccessMessage), typeof(Helpers.SuccessMessageType), typeof(AppModalTemplate), Helpers.SuccessMessageType.Generic, BindingMode.TwoWay);
        public AppModalTemplate()
        {
            InitializeComponent();
            // The flag is cleared only when navigation finishes, so any view built before then
            // loads the page again.
            if (Helpers.Settings.IsUserSwitched)
            {
                CustomWebView.SetAuthCookies();
                CustomWebView.Source = GlobalSetting.WebsiteUrl + "/Mobile/BlankWebView.aspx";
                CustomWebView.NavigatedCommand = new Command((arg) => {
                    Helpers.Settings.IsUserSwitched = false;
                });
            }
        }

        public bool IsBusy
        {
            set
            {
                SetValue(IsBusyProperty, value);
            }
            get
            {
                return (bool)GetValue(IsBusyProperty);
            }
        }

        /// <summary>
        /// No bindable property backs this, so it cannot be a binding target and only passes values
        /// to the indicator.
        /// </summary>
        public double LoaderOpacity
        {
            set
            {
                customActivityIndicator.LoaderOpacity = value;
            }
            get
            {
                return customActivityIndicator.LoaderOpacity;
            }
        }

        public bool IsSuccess
        {
            set
            {
                SetValue(IsSuccessProperty, value);
            }
            get
            {
                return (bool)GetValue(IsSuccessProperty);
            }
        }

        public Helpers.SuccessMessageType SuccessMessage
        {
            set
            {
                SetValue(SuccessMessageProperty, value);
            }
            get
            {
                return (Helpers.SuccessMessageType)GetValue(SuccessMessageProperty);
            }
        }
        
        /// <summary>
        /// Each set replaces whatever BodyContent held before.
        /// </summary>
        public View Body
        {
            set
            {
                BodyContent.Content = value;
            }
            get
            {
                return BodyContent.Content;
            }
        }
    }
}
