/*
 * Lets a list item open its tracker as a modal page when the bound item has a non-blank TrackerId.
 * The tap recognizer on the severity block is rebuilt on each binding-context change, and a flag
 * plus IsModal block repeated or nested navigation.
 */
using System;
using Jalvoria.Core.Models.Generic;
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels.Base;
using Jalvoria.Core.ViewModels.Trackers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HealthRecordListItemTemplate : ContentView
    {
        private CustomDataType1 _viewModel;
        private bool _isClicked;
        /// <summary>
        /// Kept so the next binding-context change can unhook and remove it; null when the bound
        /// item has no TrackerId.
        /// </summary>
        private TapGestureRecognizer _trackerIdTap;

        public static BindableProperty IsModalProperty =
            BindableProperty.Create(nameof(IsModal), typeof(bool), typeof(HealthRecordListItemTemplate), false,
                BindingMode.TwoWay);

        public bool IsModal
        {
            get => (bool)GetValue(IsModalProperty);
            set => SetValue(IsModalProperty, value);
        }

        public HealthRecordListItemTemplate()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            // Removing the old recognizer first stops a reused view from keeping the tap handler
            // of its previous item.
            if (_trackerIdTap != null)
            {
                _trackerIdTap.Tapped -= OnSeverityBlockClicked;
                severityBlock.GestureRecognizers.Remove(_trackerIdTap);
                _trackerIdTap = null;
            }

            if (BindingContext != null)
            {
                _viewModel = BindingContext as CustomDataType1;

                if (!string.IsNullOrWhiteSpace(_viewModel.TrackerId))
                {
                    _trackerIdTap = new TapGestureRecognizer();
                    _trackerIdTap.Tapped += OnSeverityBlockClicked;
                    severityBlock.GestureRecognizers.Add(_trackerIdTap);
                }
            }
        }

        async void OnSeverityBlockClicked(object sender, EventArgs args)
        {
            // Ignores taps while a navigation is already running or when the item is shown inside
            // a modal.
            if (_isClicked || IsModal) return;
            _isClicked = true;
            var navigationService = ViewModelLocator.Resolve<INavigationService>();
            // Only the TrackerId is copied into a fresh object, so the modal does not receive the
            // list item itself.
            CustomDataType1 cdt = new CustomDataType1();
            cdt.TrackerId = _viewModel.TrackerId;
            await navigationService.NavigateToModalAsync<TrackerEntryViewModel>(cdt);
            // Reset after the modal push completes, allowing the next tap.
            _isClicked = false;
        }
    }
}
