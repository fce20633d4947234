/*
 * A content view shows one of two labels depending on its switch, and passes the change to a
 * bindable command. The binding context is cached as a UiDataItem, and the toggle handler reads
 * that cached item to decide whether to run the command.
 */
using Jalvoria.Core.Converters;
using Jalvoria.Core.Controls;
using Jalvoria.Core.Helpers.Ui;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackerFilterTemplate : ContentView
    {
        private UiDataItem _viewModel;

        /// <summary>
        /// When no command is bound, the value is null and toggling only swaps the labels.
        /// </summary>
        public static readonly BindableProperty FilterChangedCommandProperty = BindableProperty.Create(nameof(FilterChangedCommand), typeof(System.Windows.Input.ICommand), typeof(TrackerFilterTemplate));
        public System.Windows.Input.ICommand FilterChangedCommand
        {
            get { return (System.Windows.Input.ICommand)GetValue(FilterChangedCommandProperty); }
            set { SetValue(FilterChangedCommandProperty, value); }
        }

        public TrackerFilterTemplate()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
            {
                // A context of another type becomes null here, so no command runs. A null context
                // leaves the earlier item cached.
                _viewModel = (BindingContext as UiDataItem);
            }
        }

        bool _isBusy;
        bool isLoaded = false;

        void Switch_Toggled(object sender, ToggledEventArgs e)
        {
            var sItem = (ExtendedListSwitch)sender;

            // Exactly one label is visible: on shows SelectedLabel, off shows UnselectedLabel.
            SelectedLabel.IsVisible = e.Value;
            UnselectedLabel.IsVisible = !e.Value;

            // The command runs only for an item whose Id is empty, for example Id "" with a bound
            // command; any other Id skips it.
            if (_viewModel != null && _viewModel.Id == string.Empty && FilterChangedCommand != null)
            {
                FilterChangedCommand.Execute(_viewModel);
            }
        }
    }
}
