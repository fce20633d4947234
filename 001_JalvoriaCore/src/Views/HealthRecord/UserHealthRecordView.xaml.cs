/*
 * Code-behind for the user health record page, a set of collapsible blocks. Each collapse handler
 * flips one block's visibility and swaps its button glyph to match. The upcoming-appointments list
 * is grouped: OnAppearing loads the view model and keeps the full groups in _allGroups. Tapping a
 * group header toggles that group's Expanded flag, and UpdateListContent pushes a rebuilt copy
 * back to the view model. The timeline block loads its data each time it is opened.
 */
using System.Collections.Generic;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.HealthRecord;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    public partial class UserHealthRecordView : BaseContentPage
    {
        /// <summary>
        /// Read from BindingContext in the constructor; OnAppearing and UpdateListContent both
        /// dereference it without a null check.
        /// </summary>
        UserHealthRecordViewModel _viewModel;
        /// <summary>
        /// Full appointment groups with all their items, captured after LoadData; this is the
        /// source that expand and collapse work from.
        /// </summary>
        List<UIHRDataGroup> _allGroups;
        /// <summary>
        /// Display copy rebuilt by UpdateListContent, where collapsed groups keep their header but
        /// hold no items.
        /// </summary>
        List<UIHRDataGroup> _expandedGroups;
        public UserHealthRecordView()
        {
            InitializeComponent();
            // Each group header is built from AppointmentsGroupHeaderTemplate with this page
            // passed as root.
            UpcomingAppointmentsListView.GroupHeaderTemplate = new DataTemplate(() => new AppointmentsGroupHeaderTemplate { root = this }.LoadDataTemplate());
            // Runs after InitializeComponent, so it captures whatever BindingContext the XAML set;
            // if that is not a UserHealthRecordViewModel the field stays null.
            _viewModel = BindingContext as UserHealthRecordViewModel;
            NavigationPage.SetBackButtonTitle(this, "");
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The page template's filter and save commands are rewired to the view model's
            // commands each time the page appears.
            PageTemplate.NavigateToFilterViewCommand = _viewModel.NavigateToFilterViewCommand;
            PageTemplate.SaveCurrentViewCommand = _viewModel.SaveCurrentViewCommand;
            // _allGroups must be taken only after LoadData completes, so UpdateListContent sees
            // the freshly loaded groups rather than an earlier display copy.
            await _viewModel.LoadData(string.Empty);
            _allGroups = _viewModel.UserAppointmentsBlock;
            UpdateListContent();
        }
        void SavedViewsListPicker_SelectedIndexChanged(object sender, System.EventArgs e)
        {

        }

        void ProfileBlockCollapseButton_Clicked(object sender, System.EventArgs e)
        {
            ProfileContentBlockStackLayout.IsVisible = !ProfileContentBlockStackLayout.IsVisible;
            // The check reads the visibility just set, so the glyph always reflects the new state;
            // every collapse handler below repeats this pattern.
            if (ProfileContentBlockStackLayout.IsVisible)
                ProfileBlockCollapseButton.Text = ((char)0xEA07).ToString();
            else
                ProfileBlockCollapseButton.Text = ((char)0xEA08).ToString();
        }

        void UpcomingAppointmentsBlockCollapseButton_Clicked(object sender, System.EventArgs e)
        {
            UpcomingAppointmentsListView.IsVisible = !UpcomingAppointmentsListView.IsVisible;
            if (UpcomingAppointmentsListView.IsVisible)
                UpcomingAppointmentsBlockCollapseButton.Text = ((char)0xEA07).ToString();
            else
                UpcomingAppointmentsBlockCollapseButton.Text = ((char)0xEA08).ToString();
        }

        void QuestionForDocBlockCollapseButton_Clicked(object sender, System.EventArgs e)
        {
            QuestionForDocContentBlockStackLayout.IsVisible = !QuestionForDocContentBlockStackLayout.IsVisible;
            if (QuestionForDocContentBlockStackLayout.IsVisible)
                QuestionForDocBlockCollapseButton.Text = ((char)0xEA07).ToString();
            else
                QuestionForDocBlockCollapseButton.Text = ((char)0xEA08).ToString();
        }

        void UpcomingAppointmentsListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Item taps go to the view model's ShowOrHideContent; the null-conditional call skips
            // it when BindingContext is not that view model.
            var itemTapped = e.Item as UIHRDataItem;
            var exercisesVM = BindingContext as UserHealthRecordViewModel;
            exercisesVM?.ShowOrHideContent(itemTapped);

        }
        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // The sender is the header element, whose BindingContext is the group it shows; groups
            // are matched by GroupTitle, not by reference.
            UIHRDataGroup itemGroup = ((Element)sender).BindingContext as UIHRDataGroup;
            int Index = 1;
            int pos = _allGroups.FindIndex(p => p.GroupTitle == itemGroup.GroupTitle);
            if (pos != -1)
                Index = pos;
            // Only the flag in _allGroups changes, so expansion state persists while the displayed
            // copy is rebuilt from scratch.
            _allGroups[Index].Expanded = !_allGroups[Index].Expanded;
            UpdateListContent();
        }
        /// <summary>
        /// Needs _allGroups set, so it must not run before OnAppearing has loaded data.
        /// </summary>
        void UpdateListContent()
        {
            _expandedGroups = new List<UIHRDataGroup>();
            foreach (UIHRDataGroup group in _allGroups)
            {
                // Copies each group with its title and Expanded flag. With group A expanded (3
                // items) and B collapsed (2 items), the result is A with 3 items and B empty, so
                // B's header still shows.
                UIHRDataGroup cache = new UIHRDataGroup(group.GroupTitle, group.Expanded);
                if (group.Expanded)
                {
                    foreach (UIHRDataItem item in group)
                    {
                        cache.Add(item);
                    }
                }
                _expandedGroups.Add(cache);
            }
            // Assigning a new list, rather than mutating the bound one, gives the list view a new
            // value for UserAppointmentsBlock.
            _viewModel.UserAppointmentsBlock = _expandedGroups;
        }

        void MajorEventsBlockCollapseButton_Clicked(object sender, System.EventArgs e)
        {
            MajorEventsListView.IsVisible = !MajorEventsListView.IsVisible;
            if (MajorEventsListView.IsVisible)
                MajorEventsBlockCollapseButton.Text = ((char)0xEA07).ToString();
            else
                MajorEventsBlockCollapseButton.Text = ((char)0xEA08).ToString();
        }

        void AllergiesBlockCollapseButton_Clicked(object sender, System.EventArgs e)
        {
            AllergiesListView.IsVisible = !AllergiesListView.IsVisible;
            if (AllergiesListView.IsVisible)
                AllergiesBlockCollapseButton.Text = ((char)0xEA07).ToString();
            else
                AllergiesBlockCollapseButton.Text = ((char)0xEA08).ToString();
        }

        void ConditionsBlockCollapseButton_Clicked(object sender, System.EventArgs e)
        {
            ConditionsListView.IsVisible = !ConditionsListView.IsVisible;
            if (ConditionsListView.IsVisible)
                ConditionsBlockCollapseButton.Text = ((char)0xEA07).ToString();
            else
                ConditionsBlockCollapseButton.Text = ((char)0xEA08).ToString();
        }

        void MedicinesBlockCollapseButton_Clicked(object sender, System.EventArgs e)
        {
            MedicinesListView.IsVisible = !MedicinesListView.IsVisible;
            if (MedicinesListView.IsVisible)
                MedicinesBlockCollapseButton.Text = ((char)0xEA07).ToString();
            else
                MedicinesBlockCollapseButton.Text = ((char)0xEA08).ToString();
        }

        void ImmunisationsBlockCollapseButton_Clicked(object sender, System.EventArgs e)
        {
            ImmunisationsListView.IsVisible = !ImmunisationsListView.IsVisible;
            if (ImmunisationsListView.IsVisible)
                ImmunisationsBlockCollapseButton.Text = ((char)0xEA07).ToString();
            else
                ImmunisationsBlockCollapseButton.Text = ((char)0xEA08).ToString();
        }

        void FamilyHistoryBlockCollapseButton_Clicked(object sender, System.EventArgs e)
        {
            FamilyHistoryListView.IsVisible = !FamilyHistoryListView.IsVisible;
            if (FamilyHistoryListView.IsVisible)
                FamilyHistoryBlockCollapseButton.Text = ((char)0xEA07).ToString();
            else
                FamilyHistoryBlockCollapseButton.Text = ((char)0xEA08).ToString();
        }

        void LabResultsBlockCollapseButton_Clicked(object sender, System.EventArgs e)
        {
            LabResultsListView.IsVisible = !LabResultsListView.IsVisible;
            if (LabResultsListView.IsVisible)
                LabResultsBlockCollapseButton.Text = ((char)0xEA07).ToString();
            else
                LabResultsBlockCollapseButton.Text = ((char)0xEA08).ToString();
        }

        async void TimelineBlockCollapseButton_Clicked(object sender, System.EventArgs e)
        {
            TimelineListView.IsVisible = !TimelineListView.IsVisible;
            // The timeline is fetched only when the block becomes visible, and again on every
            // reopen; hiding it does no loading.
            if (TimelineListView.IsVisible)
            {
                TimelineBlockCollapseButton.Text = ((char)0xEA07).ToString();
                await _viewModel.LoadTimeline(0, 999999);
            }
            else
                TimelineBlockCollapseButton.Text = ((char)0xEA08).ToString();
        }
    }
}
