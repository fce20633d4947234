/*
 * Code-behind for a Xamarin.Forms page of health-record filters: the constructor loads the XAML
 * and takes the view model from its binding context, and the markup attaches click handlers for
 * the collapse button of each filter block.
 */
using System;
using Jalvoria.Core.ViewModels;
using Jalvoria.Core.ViewModels.HealthRecord;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.HealthRecord
{
    public partial class HealthRecordFiltersView : BaseContentPage
    {
        #region ---------- Fields ----------

        /// <summary>
        /// Set once in the constructor; it is null when the BindingContext is not a
        /// HealthRecordFiltersViewModel, because it comes from an "as" cast.
        /// </summary>
        private HealthRecordFiltersViewModel _viewModel;

        #endregion

        #region ---------- Constructors ----------

        public HealthRecordFiltersView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because a BindingContext declared in the XAML is
            // only assigned while the markup loads.
            _viewModel = BindingContext as HealthRecordFiltersViewModel;

            NavigationPage.SetBackButtonTitle(this, "");
        }

        #endregion

        #region ---------- Lifestyle ----------

        protected override async void OnAppearing()
        {
            // Calling the base keeps the page's Appearing event raised.
            base.OnAppearing();
        }

        #endregion

        #region ---------- Collapsible Blocks ----------

        /// <summary>
        /// The XAML Clicked attributes name these handlers, so renaming one here needs the same
        /// change there.
        /// </summary>
        private void ProfileFilterCollapseButton_Clicked(object sender, EventArgs e)
        {
        }

        private void UpcomingAppointmentsFilterCollapseButton_Clicked(object sender, EventArgs e)
        {
        }

        private void MajorEventsFilterCollapseButton_Clicked(object sender, EventArgs e)
        {
        }

        private void AllergiesFilterCollapseButton_Clicked(object sender, EventArgs e)
        {
        }

        private void ConditionsFilterCollapseButton_Clicked(object sender, EventArgs e)
        {
        }

        private void MedicinesFilterCollapseButton_Clicked(object sender, EventArgs e)
        {
        }

        private void ImmunisationsFilterCollapseButton_Clicked(object sender, EventArgs e)
        {
        }

        private void FamilyHistoryFilterCollapseButton_Clicked(object sender, EventArgs e)
        {
        }

        private void LabResultsFilterCollapseButton_Clicked(object sender, EventArgs e)
        {
        }

        private async void TimelineFilterCollapseButton_Clicked(object sender, EventArgs e)
        {
        }

        #endregion
    }
}
