/*
 * Shows a pending invitation to contribute to another user's account and lets the user accept or
 * decline it. InitializeAsync takes the invitation from the Contributing entry of a
 * UIDataCategory. LoadContributorUserData then fills the photo, display name and status message
 * that the view binds to. Both commands ask for confirmation, write the new InvitationStatus
 * through the user service, and then open the profile switcher with a parent user id of 0.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services.Users;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.Models.Contributors;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using DLToolkit.Forms.Controls;

namespace Jalvoria.Core.ViewModels.Profile
{
    public class ManageContributingRequestViewModel : ViewModelBase
    {
        private IUserService _userService;
		/// <summary>
		/// Holds the invitation owner's profile picture, copied from the invitation record.
		/// </summary>
		private string _profilePhoto = string.Empty;
		public string AccountTypeMessage
		{
			get => _accountTypeMessage;
			set
			{
                _accountTypeMessage = value;
				RaisePropertyChanged(() => AccountTypeMessage);
			}
		}

		public string ProfilePhoto
		{
			get => _profilePhoto;
			set
			{
				_profilePhoto = value;
				RaisePropertyChanged(() => ProfilePhoto);
			}
		}

		/// <summary>
		/// The invitation record. The accept and decline paths change its InvitationStatus in place
		/// before sending the whole record to the service.
		/// </summary>
		private ContributorUser _contributorUserInfo;
        public ContributorUser ContributorUserInfo
		{
			get => _contributorUserInfo;
			set
			{
				_contributorUserInfo = value;
				RaisePropertyChanged(() => ContributorUserInfo);
			}
		}
        private string _displayName = string.Empty;
        public string DisplayName
		{
			get => _displayName;
			set
			{
				_displayName = value;
				RaisePropertyChanged(() => DisplayName);
			}
		}

		/// <summary>
		/// Backing field for AccountTypeMessage, which is declared above it.
		/// </summary>
		private string _accountTypeMessage = string.Empty;
		public ManageContributingRequestViewModel(IUserService userService)
        {
            _userService = userService;
        }

        /// <summary>
        /// IsBusy stays true while the invitation data loads. Any navigation data other than a
        /// UIDataCategory leaves ContributorUserInfo null, so the commands do nothing after
        /// confirmation.
        /// </summary>
        public override async Task InitializeAsync(object navigationData)
        {
            IsBusy = true;
            if (navigationData is UIDataCategory viewUIDataCategority)
            {
				UIDataCategory uiDataCategory = (UIDataCategory)navigationData;
                ContributorUserInfo = uiDataCategory.Contributing;
				await LoadContributorUserData();
			}
            await base.InitializeAsync(navigationData);
            IsBusy = false;
        }

        public ICommand AcceptInviteCommand => new Command(async () =>
        {
            await AcceptInvite();
        });

		public ICommand DeclineInviteCommand => new Command(async () =>
		{
			await DeclineInvite();
		});

		/// <summary>
		/// ConfirmAsync returns true only for the Yes button. Choosing No leaves the status
		/// unchanged and just clears IsBusy.
		/// </summary>
		private async Task AcceptInvite()
        {
            
            try
            {
                IsBusy = true;

                var isYes = await DialogService.ConfirmAsync(AppResources.StringAcceptInviteConfirmDescription, AppResources.StringAcceptInviteConfirmTitle, AppResources.StringYes, AppResources.StringNo);
                if (isYes)
                {
                    if (ContributorUserInfo != null)
                    {
                        // The status is set on the held record, and then the whole record is
                        // passed to UpdateContributor.
                        var previousStatus = ContributorUserInfo.InvitationStatus;
                        ContributorUserInfo.InvitationStatus = ContributorInvitationType.Accepted;
                        try
                        {
                            await _userService.UpdateContributor(ContributorUserInfo);
                        }
                        catch
                        {
                            ContributorUserInfo.InvitationStatus = previousStatus;
                            throw;
                        }
                        int parentUserId = 0;
                        // Opens the profile switcher, passing 0 as the parent user id and true as
                        // the third navigation argument.
                        await NavigationService.NavigateToAsyncByType(typeof(SwitchProfileViewModel), parentUserId, true);
                    }
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                await EventLogHelper.LogEvent("ManageContributingRequestViewModel - AcceptInvite", ex.ToString(), EventLogSeverity.Error);
            }
        }

		/// <summary>
		/// Follows the same steps as AcceptInvite, differing only in the dialog texts and in
		/// setting Declined.
		/// </summary>
		private async Task DeclineInvite()
		{

			try
			{
				IsBusy = true;

				var isYes = await DialogService.ConfirmAsync(AppResources.StringDeclineInviteConfirmDescription, AppResources.StringDeclineInviteConfirmTitle, AppResources.StringYes, AppResources.StringNo);
				if (isYes)
				{
					if (ContributorUserInfo != null)
					{
						var previousStatus = ContributorUserInfo.InvitationStatus;
						ContributorUserInfo.InvitationStatus = ContributorInvitationType.Declined;
						try
						{
							await _userService.UpdateContributor(ContributorUserInfo);
						}
						catch
						{
							ContributorUserInfo.InvitationStatus = previousStatus;
							throw;
						}
						int parentUserId = 0;
						await NavigationService.NavigateToAsyncByType(typeof(SwitchProfileViewModel), parentUserId, true);
					}
				}
				IsBusy = false;
			}
			catch (Exception ex)
			{
				IsBusy = false;
				await EventLogHelper.LogEvent("ManageContributingRequestViewModel - DeclineInvite", ex.ToString(), EventLogSeverity.Error);
			}
		}

		/// <summary>
		/// Example: an OwnerUsername of "Sam (X)", where X is the awaiting-response resource text,
		/// gives a DisplayName of "Sam". Names without that suffix pass through unchanged, and the
		/// trailing ToString returns the same string.
		/// </summary>
		private async Task LoadContributorUserData()
		{
			try
			{
				// A null ContributorUserInfo or OwnerUsername throws in this block. The exception
				// is only logged, and the fields keep their earlier values.
				ProfilePhoto = ContributorUserInfo.OwnerProfilePic;
				DisplayName = ContributorUserInfo.OwnerUsername.Replace(" (" + AppResources.StringAwaitingResponse + ")", string.Empty).ToString();
				AccountTypeMessage = AppResources.StringAwaitingResponse;
			}
			catch (Exception ex)
			{
				await EventLogHelper.LogEvent("ManageContributingRequestViewModel - LoadContributorUserData", ex.ToString(), EventLogSeverity.Error);
			}
		}
	}
}
