/*
 * Hosts a web view for configured custom links and connects its page content to native app
 * navigation. The constructor takes the view model from the XAML binding context and listens to
 * its property changes. When CustomLinkSource becomes non-null before the first load, the web
 * view's Source is bound and the busy flag is raised. WebViewOnNavigating checks each outgoing URL
 * and sends it to one of three places: the system browser, a native page for "/mv/<section>"
 * paths, or the web view itself. After each load, WebViewOnNavigated runs JavaScript built from a
 * JSON setting to remove, hide or change page elements, then clears the busy flag and marks the
 * view model loaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xamarin.Essentials;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Jalvoria.Core.Controls;
using Jalvoria.Core.Helpers;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Models.Trackers;
using Jalvoria.Core.Resx;
using Jalvoria.Core.Services;
using Jalvoria.Core.Services.Trackers;
using Jalvoria.Core.ViewModels;
using Jalvoria.Core.ViewModels.About;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Utility;
using Jalvoria.Core.Views.Profile;
using Jalvoria.Core.Views.Trackers;
using Jalvoria.Core.Views.Utility;

namespace Jalvoria.Core.Views.About
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CustomLinksView : BaseContentPage
	{
		/// <summary>
		/// Shape of each entry in the "elements" array of the CustomLinksHideHtmlBlocks JSON
		/// setting, filled by Json.NET's ToObject. The name is a selector that starts with "#" for
		/// an id or "." for a class. The action is "remove", "hide", or any other property path
		/// that receives value.
		/// </summary>
		class Element
		{
			public string name { get; set; }
			public string action { get; set; }
			public string value { get; set; }
			/// <summary>
			/// "1" targets only the first class match, and "all" becomes classElements.length in
			/// the script's loop bound. Any other text is placed verbatim into the JavaScript loop
			/// condition.
			/// </summary>
			public string repeat { get; set; }
		}

		CustomLinksViewModel _viewModel;
		INavigationService _navigationService;
		ITrackerService _trackerService;

		public CustomLinksView()
		{
			InitializeComponent();

			// The binding context set in XAML must be a CustomLinksViewModel, because the cast
			// yields null otherwise and the subscription on the next line would throw.
			_viewModel = BindingContext as CustomLinksViewModel;
			_viewModel.PropertyChanged += _viewModel_PropertyChanged;

			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasNavigationBar(this, false);

			 _navigationService = ViewModelLocator.Resolve<INavigationService>();
			NavigationPage.SetBackButtonTitle(this, "");
			NavigationPage.SetHasNavigationBar(this, false);
			// Header visibility is read from settings once, at construction.
			header.IsVisible = Core.Helpers.Settings.CustomLinksShowHeader;
			
			_trackerService = ViewModelLocator.Resolve<ITrackerService>();
		}

		protected override async void OnAppearing()
		{
			base.OnAppearing();
		}

		/// <summary>
		/// The web view source is bound only after CustomLinkSource is non-null and the page has
		/// not loaded yet. The IsBusy raised here is cleared by the finally block in
		/// WebViewOnNavigated.
		/// </summary>
		async void _viewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(CustomLinksViewModel.CustomLinkSource))
			{
				if (_viewModel.CustomLinkSource != null)
				{
					if (!_viewModel.IsLoaded)
					{
						_viewModel.IsBusy = true;
						// The binding resolves against the page's binding context, the view model,
						// so later changes to CustomLinkSource reach the web view through the
						// binding itself.
						CustomWebView.SetBinding(WebView.SourceProperty, nameof(CustomLinksViewModel.CustomLinkSource));
					}
				}
			}
			else if (e.PropertyName == nameof(CustomLinksViewModel.LoadProfilePhoto))
			{
				// Only a non-blank LoadProfilePhoto value triggers the header photo fetch.
				if (!string.IsNullOrWhiteSpace(_viewModel.LoadProfilePhoto))
				{
					await header.GetProfilePhoto();
				}
			}
		}

		/// <summary>
		/// Runs after each page load. The inner catch logs any failure, such as malformed JSON, a
		/// missing "elements" key or a script error, so the outer finally still clears IsBusy and
		/// sets IsLoaded.
		/// </summary>
		async void WebViewOnNavigated(object sender, WebNavigatedEventArgs e)
		{
			try
			{
				try
				{
					if (!String.IsNullOrWhiteSpace(Core.Helpers.Settings.CustomLinksHideHtmlBlocks))
					{
						String action = "";
						// The setting is expected to look like
						// {"elements":[{"name":...,"action":...,"value":...,"repeat":...}]}.
						JObject jObjects = JObject.Parse(Core.Helpers.Settings.CustomLinksHideHtmlBlocks);
						JArray elementArray = jObjects.GetValue("elements").Value<JArray>();
						var lstElement = elementArray.ToObject<List<Element>>();
						foreach (var ele in lstElement)
						{
							if (ele.action == "remove")
							{
								action = "remove()";
							}
							else if (ele.action == "hide")
							{
								action = "style.setProperty('display' , 'none', 'important')";
							}
							else
							{
								// Any other action becomes an assignment. For example, action
								// "innerText" with value "Hi" gives "innerText = 'Hi'", so an id
								// selector produces document.getElementById('x').innerText =
								// 'Hi';.
								action = $"{ele.action} = '{ele.value}'";
							}

							// Names that start with neither "#" nor "." produce no script. Replace
							// strips every "#" in the name, not just the leading one.
							if (ele.name.ToString().StartsWith("#"))
							{
								String ID = ele.name.ToString().Replace("#", String.Empty).Trim();
								await CustomWebView.EvaluateJavaScriptAsync($"document.getElementById('{ID}').{action};");
							}
							else if (ele.name.ToString().StartsWith("."))
							{
								String className = ele.name.ToString().Replace(".", String.Empty).Trim();

								// Example: name ".banner" with repeat "all" gives className
								// "banner" and a loop over every match, while repeat "3" loops
								// from index 0 to 2.
								var count = (ele.repeat == "all") ? "classElements.length" : ele.repeat;
								if (count == "1")
								{
									// A single match touches only index 0 of the class collection.
									await CustomWebView.EvaluateJavaScriptAsync($"document.getElementsByClassName('{className}')[0].{action};");
								}
								else
								{
									await CustomWebView.EvaluateJavaScriptAsync($"var classElements=document.getElementsByClassName('{className}');" +
										$"for (var i = 0; i < {count}; i++) " +
										$"{{classElements[i].{action};}}");
								}

							}
						}
					}
				}
				catch (Exception ex)
				{
					await EventLogHelper.LogEvent($"CustomLinksView - {nameof(WebViewOnNavigated)}", ex.ToString(), EventLogSeverity.Error);
				}
			}
			finally
			{
				_viewModel.IsBusy = false;
				// IsLoaded tells WebViewOnNavigating whether this page has already shown content.
				// It also stops the property handler from rebinding the source.
				_viewModel.IsLoaded = true;	
			}
		}

		/// <summary>
		/// Checks run in this order: the browser marker, the "/mv/" section routes (the first match
		/// in the chain wins), and then configured domains, PDFs and partner-app off-domain links.
		/// A URL that matches none of these keeps loading in the web view, and IsBusy stays true
		/// until WebViewOnNavigated clears it.
		/// </summary>
		async void WebViewOnNavigating(object sender, WebNavigatingEventArgs e)
		{
			try
			{
				// Routes are this prefix plus the lowercased enum name. For example,
				// PrimaryNavigation.LatestNews matches any URL containing "/mv/latestnews",
				// anywhere in the string.
				const string TAB = "/mv/";

				// Matching uses the lowercased copy, but e.Url keeps its original case for
				// Launcher and for the domain check against _viewModel.Domain.
				var url = e.Url.ToLower();
				bool isOpenLinkInNewWindow = false;
				Type page = null;
				bool isModal = false;
				bool isLandingPage = false;
				string parameter = null;
				_viewModel.IsBusy = true;

				var openBrowser = "hbtarget=browser";
				var landingPage = "footer=true";

				// Any URL containing contentpage.aspx switches the background to BasePageColor2,
				// whatever branch follows.
				if (url.Contains("contentpage.aspx"))
				{
					Page.BackgroundColor = (Color)Application.Current.Resources["BasePageColor2"];
				}

				// The landing-page flag is passed on only for non-modal native navigation.
				if (url.Contains(landingPage))
				{
					isLandingPage = true;
				}

				// Cancelling stops the web view from loading, and the platform's default handler
				// opens the original URL instead.
				if (url.Contains(openBrowser))
				{
					e.Cancel = true;
					_viewModel.IsBusy = false;
					await Launcher.OpenAsync(e.Url);
					return;
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Today.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Today);
					isModal = false;

					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Today))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.BuildHealthRecord.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.BuildHealthRecord);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.BuildHealthRecord))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.ViewHealthRecord.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.ViewHealthRecord);
					// ViewHealthRecord and PersonalInfo open modally, while the other sections are
					// pushed.
					isModal = true;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.ViewHealthRecord))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Conditions.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Conditions);
					isModal = false;

					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Conditions))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Medicines.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Medicines);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Medicines))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Appointments.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Appointments);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Appointments))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Allergies.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Allergies);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Allergies))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.SideEffects.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.SideEffects);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.SideEffects))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Symptoms.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Symptoms);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Symptoms))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Immunisations.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Immunisations);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Immunisations))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Procedures.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Procedures);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Procedures))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.LabTests.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.LabTests);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.LabTests))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Observations.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Observations);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Observations))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.FamilyHistory.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.FamilyHistory);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.FamilyHistory))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.PersonalInfo.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.PersonalInfo);
					isModal = true;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.PersonalInfo))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Timeline.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Timeline);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Timeline))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Trackers.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Trackers);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Trackers))
					{
					}
				}

				else if (url.Contains($"{TAB}{PrimaryNavigation.HealthRecord.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.HealthRecord);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.HealthRecord))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.CircleOfCare.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.CircleOfCare);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.CircleOfCare))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Insights.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Insights);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Insights) &&
						!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.MyHealth))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Communities.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Communities);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Communities))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.LatestNews.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.LatestNews);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.LatestNews))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.Journal.ToString().ToLower()}"))
				{
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.Journal);
					isModal = false;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Journal))
					{
					}
				}
				else if (url.Contains($"{TAB}{PrimaryNavigation.TrackerEntry.ToString().ToLower()}"))
				{
					// The tracker name comes from the lowercased URL's query string. The web
					// navigation is cancelled before the lookup, so the web view stays on its
					// current page whatever the result.
					var name = GenericHelper.GetQueryStringParam(url, "name");
					page = AppSettingHelper.GetNavigationPage(PrimaryNavigation.TrackerEntry);
					isModal = true;
					e.Cancel = true;
					if (!AppSettingHelper.GetNavigationPageEnabled(PrimaryNavigation.Trackers))
					{
					}

					var trackerAvailable= await _trackerService.GetTrackerAvailability(name);
					// With a valid TrackerId, that id becomes the modal page parameter. Without
					// one, page is reset below so no native navigation happens, and the URL
					// continues to the external-link checks.
					if(trackerAvailable!=null && !string.IsNullOrEmpty(trackerAvailable.TrackerId))
					{
						parameter = trackerAvailable.TrackerId;
						// An unavailable tracker shows a no-data page instead of the entry page
						// and ends here.
						if (trackerAvailable.Availability == false)
						{
							var noRecordModel = new NoRecordDataItem()
							{
								ButtonCaption = AppResources.ButtonBack,
								PageTitle = AppResources.StringTrackerNotAvailable,
								Heading = AppResources.StringTrackerNotAvailable,
								Icon = "\uEA57",
								PageType = null,
								ReturnPageType = null,
								Description1 = AppResources.StringNothingYetHere,
								Description2 = AppResources.StringTrackerNotAvailableDesc,
								ShowButton = true
							};
							await _navigationService.NavigateToAsync<NoDataViewModel>(noRecordModel);
							_viewModel.IsBusy = false;
							return;
						}
					}
					else
					{
						page = null;
						_viewModel.IsBusy = false;
					}
				}
				
				// Any matched section route cancels the web load and navigates natively. The
				// parameter is non-null only for TrackerEntry.
				if (page != null)
				{
					e.Cancel = true;
					if (!isModal)
					{
						await _navigationService.NavigateToAsyncByType(page, null, isLandingPage);
					}
					else
					{
						await _navigationService.NavigateToModalByType(page, parameter);
					}
					_viewModel.IsBusy = false;
					return;
				}

				// The setting is a comma-separated list of URL fragments matched
				// case-insensitively with Contains. Entries are not trimmed, so a space after a
				// comma stays part of the fragment.
				if (!String.IsNullOrWhiteSpace(Core.Helpers.Settings.CustomLinksOpenUrlsInBrowser))
				{
					foreach (var domain in Core.Helpers.Settings.CustomLinksOpenUrlsInBrowser.Split(','))
					{
						if (e.Url.ToLower().Contains(domain.ToLower()))
						{
							isOpenLinkInNewWindow = true;
							break;
						}
					}
				}

				// A URL goes to the browser if it contains ".pdf", if the app is the partner app
				// and the URL lacks the view model's Domain (a case-sensitive check), or if it
				// matched a configured domain.
				if (e.Url.ToLower().Contains(".pdf") ||
						(GlobalSetting.Instance.AppIdentifier == AppIdentifiers.TORMETOPartnerApp &&
						!e.Url.Contains(_viewModel.Domain))
						|| isOpenLinkInNewWindow)
				{
					e.Cancel = true;
					_viewModel.IsBusy = false;
					await Launcher.OpenAsync(e.Url);
					// If the external link comes before this page ever finished loading, the page
					// is removed from the back stack rather than left empty.
					if (!_viewModel.IsLoaded)
					{
						await _navigationService.RemoveCurrentFromBackStackAsync();
					}
					return;
				}
			}
			catch (Exception ex)
			{
				// IsBusy is cleared on any exception so the busy state does not persist, and then
				// the error is logged.
				_viewModel.IsBusy = false;
				await EventLogHelper.LogEvent($"CustomLinksView - {nameof(WebViewOnNavigating)}", ex.ToString(), EventLogSeverity.Error);
			}
		}

	}
}
