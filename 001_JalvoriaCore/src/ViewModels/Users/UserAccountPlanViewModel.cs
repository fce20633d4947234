/*
 * Backs the account plan screen (More menu "Subscription plan", the partner side menu, and the
 * downgrade wizard's "Subscribe now"). It shows the user's subscription status and current plan
 * and the comparison of the plans the server offers. Buying or changing a plan needs the app
 * store's billing, which this app does not include, so the screen offers no purchase and never
 * calls UserService.SaveSubscription. Close leaves the screen: a modal is closed, a page opened on
 * the main stack (the downgrade wizard opens it as the landing page) goes back to the home page.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Users;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalvoria.Core.ViewModels.Users
{
    public class UserAccountPlanViewModel : ViewModelBase
    {
        #region Fields

        private IUserService _userService;
        private UserSubscriptionStatus _subscriptionStatus;
        private CurrentUserAccountPlan _currentPlan;
        private SubscriptionPlanComparison _plansComparison;

        #endregion

        #region Constructors

        public UserAccountPlanViewModel(IUserService userService)
        {
            _userService = userService;
        }

        #endregion

        #region Properties

        public UserSubscriptionStatus SubscriptionStatus
        {
            get => _subscriptionStatus;
            set
            {
                _subscriptionStatus = value;
                RaisePropertyChanged(() => SubscriptionStatus);
            }
        }

        public CurrentUserAccountPlan CurrentPlan
        {
            get => _currentPlan;
            set
            {
                _currentPlan = value;
                RaisePropertyChanged(() => CurrentPlan);
            }
        }

        public SubscriptionPlanComparison PlansComparison
        {
            get => _plansComparison;
            set
            {
                _plansComparison = value;
                RaisePropertyChanged(() => PlansComparison);
            }
        }

        #endregion

        #region Commands

        public ICommand CloseCommand => new Command(async () => await Close());

        #endregion

        #region Methods

        public override async Task InitializeAsync(object navigationData)
        {
            IsModal = NavigationService.CurrentModalPageViewModel == this;
            await base.InitializeAsync(navigationData);

            try
            {
                IsBusy = true;
                SubscriptionStatus = await _userService.GetSubscriptionStatus(Device.RuntimePlatform == Device.Android ? Platform.Android : Platform.Ios);
                CurrentPlan = await _userService.GetCurrentUserAccountPlan();
                PlansComparison = await _userService.GetSubscriptionPlansComparison();
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserAccountPlanViewModel - InitializeAsync", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task Close()
        {
            if (IsClicked)
            {
                return;
            }

            try
            {
                IsClicked = true;
                if (IsModal)
                {
                    await NavigationService.RemoveModalAsync();
                }
                else
                {
                    await NavigationService.NavigateToHome();
                }
            }
            catch (Exception ex)
            {
                await EventLogHelper.LogEvent("UserAccountPlanViewModel - Close", ex.ToString(), EventLogSeverity.Error);
            }
            finally
            {
                IsClicked = false;
            }
        }

        #endregion
    }
}
