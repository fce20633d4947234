/*
 * Builds the device page from its compiled XAML, binds a new DeviceViewModel and clears the
 * back-button title for pages pushed above it. It then subscribes this page to three
 * MessagingCenter keys.
 */
using System;

using Jalvoria.Core.Constants;
using Jalvoria.Core.Extensions;
using Jalvoria.Core.Interfaces;
using Jalvoria.Core.Resources;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.DependencyServices;
using Jalvoria.Core.Services.Navigation;
using Jalvoria.Core.ViewModels.Devices;
using Jalvoria.Core.Views.Popups;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Devices
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DeviceView : BaseContentPage
    {
        public DeviceView()
        {
            InitializeComponent();
            BindingContext = new DeviceViewModel();

            Xamarin.Forms.NavigationPage.SetBackButtonTitle(this, "");

            // Only messages sent by a DeviceViewModel with a bool argument under this key match.
            // The page itself is the subscriber, which is the handle a later unsubscribe would
            // use.
            MessagingCenter.Subscribe<DeviceViewModel, bool>(this, Constant.MessagingKeys.ToggleLoader, (ctx, showloader) =>
            {
            });

            MessagingCenter.Subscribe<DeviceViewModel>(this, Constant.MessagingKeys.ShowErrorUi, (ctx) =>
            {
            });

            MessagingCenter.Subscribe<DeviceViewModel>(this, Constant.MessagingKeys.MainPageLoading, (ctx) =>
            {
            });
        }
    }
}
