/*
 * Builds the health record page and gives each of its nine grouped tables the same pair of row
 * templates. The constructor stores the view model, makes it the binding context, loads the XAML,
 * and then assigns templates to the named tables. Every table shows items as HRDataItemTemplate
 * and group headers as HRDataGroupTemplate, each wrapped in a ViewCell. The tables differ only in
 * header styling. From the height table onward, header backgrounds alternate between white and
 * light gray (238, 238, 238), and most headers ask for a 50-unit row height.
 */
using Jalvoria.Core.Services;
using Jalvoria.Core.ViewModels;
using Jalvoria.Core.Views.Templates;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;
using Rg.Plugins.Popup.Services;
using Microcharts;
using FFImageLoading.Forms;

namespace Jalvoria.Core.Views.HealthRecord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserHealthRecordView : BaseContentPage
    {
        /// <summary>
        /// Holds the same view model instance that is set as BindingContext, so code-behind can
        /// reach it without casting BindingContext.
        /// </summary>
        public UserHealthRecordViewModel ViewModel { get; set; }

        /// <summary>
        /// The view model is passed in rather than created here, so the caller decides its state
        /// and lifetime.
        /// </summary>
        public UserHealthRecordView(UserHealthRecordViewModel viewModel)
        {
            // The binding context is set before InitializeComponent so bindings declared in XAML
            // evaluate against this view model as soon as they are created.
            this.BindingContext = viewModel;
            this.ViewModel = viewModel;
            // The named table fields such as age_table are assigned by InitializeComponent, so
            // every template assignment below must come after this call or it would dereference
            // null.
            this.InitializeComponent();

            #region DataTemplates
            // DataTemplate runs this factory each time the list needs a new cell, so every row
            // gets its own HRDataItemTemplate instance rather than sharing one view.
            this.age_table.ItemTemplate = new DataTemplate(() =>
            {
                HRDataItemTemplate itemTemplate = new HRDataItemTemplate();
                ViewCell newCell = new ViewCell();
                newCell.View = itemTemplate;
                return newCell;
            });
            // The age table's header sets no background color, so it keeps whatever
            // HRDataGroupTemplate defines by default; only its height is fixed.
            this.age_table.GroupHeaderTemplate = new DataTemplate(() =>
            {
                HRDataGroupTemplate groupTemplate = new HRDataGroupTemplate();
                ViewCell newCell = new ViewCell();
                newCell.View = groupTemplate;
                // A cell Height of 50 asks the list for a header row of that size; headers without
                // this line leave row sizing to the list.
                newCell.Height = 50d;
                return newCell;
            });

            this.height_table.ItemTemplate = new DataTemplate(() =>
            {
                HRDataItemTemplate itemTemplate = new HRDataItemTemplate();
                ViewCell newCell = new ViewCell();
                newCell.View = itemTemplate;
                return newCell;
            });
            // This header sets a background but no Height, unlike most other tables' headers.
            this.height_table.GroupHeaderTemplate = new DataTemplate(() =>
            {
                HRDataGroupTemplate groupTemplate = new HRDataGroupTemplate();
                // White here and light gray on the weight table start the alternating header
                // shading that runs through the rest of the tables.
                groupTemplate.BackgroundColor = Color.White;
                ViewCell newCell = new ViewCell();
                newCell.View = groupTemplate;
                return newCell;
            });

            this.weight_table.ItemTemplate = new DataTemplate(() =>
            {
                HRDataItemTemplate itemTemplate = new HRDataItemTemplate();
                ViewCell newCell = new ViewCell();
                newCell.View = itemTemplate;
                return newCell;
            });
            this.weight_table.GroupHeaderTemplate = new DataTemplate(() =>
            {
                HRDataGroupTemplate groupTemplate = new HRDataGroupTemplate();
                // Color.FromRgb takes byte components, so 238 in each channel gives a light gray.
                groupTemplate.BackgroundColor = Color.FromRgb(238, 238, 238);
                ViewCell newCell = new ViewCell();
                newCell.View = groupTemplate;
                newCell.Height = 50d;
                return newCell;
            });

            // Item templates are identical for every table; only the header factories differ, so a
            // change to row layout belongs in HRDataItemTemplate, not here.
            this.smoking_history_table.ItemTemplate = new DataTemplate(() =>
            {
                HRDataItemTemplate itemTemplate = new HRDataItemTemplate();
                ViewCell newCell = new ViewCell();
                newCell.View = itemTemplate;
                return newCell;
            });
            this.smoking_history_table.GroupHeaderTemplate = new DataTemplate(() =>
            {
                HRDataGroupTemplate groupTemplate = new HRDataGroupTemplate();
                groupTemplate.BackgroundColor = Color.White;
                ViewCell newCell = new ViewCell();
                newCell.View = groupTemplate;
                newCell.Height = 50d;
                return newCell;
            });

            this.drinking_history_table.ItemTemplate = new DataTemplate(() =>
            {
                HRDataItemTemplate itemTemplate = new HRDataItemTemplate();
                ViewCell newCell = new ViewCell();
                newCell.View = itemTemplate;
                return newCell;
            });
            this.drinking_history_table.GroupHeaderTemplate = new DataTemplate(() =>
            {
                HRDataGroupTemplate groupTemplate = new HRDataGroupTemplate();
                groupTemplate.BackgroundColor = Color.FromRgb(238, 238, 238);
                ViewCell newCell = new ViewCell();
                newCell.View = groupTemplate;
                newCell.Height = 50d;
                return newCell;
            });

            this.address_table.ItemTemplate = new DataTemplate(() =>
            {
                HRDataItemTemplate itemTemplate = new HRDataItemTemplate();
                ViewCell newCell = new ViewCell();
                newCell.View = itemTemplate;
                return newCell;
            });
            this.address_table.GroupHeaderTemplate = new DataTemplate(() =>
            {
                HRDataGroupTemplate groupTemplate = new HRDataGroupTemplate();
                groupTemplate.BackgroundColor = Color.White;
                ViewCell newCell = new ViewCell();
                newCell.View = groupTemplate;
                newCell.Height = 50d;
                return newCell;
            });

            this.doctor_table.ItemTemplate = new DataTemplate(() =>
            {
                HRDataItemTemplate itemTemplate = new HRDataItemTemplate();
                ViewCell newCell = new ViewCell();
                newCell.View = itemTemplate;
                return newCell;
            });
            this.doctor_table.GroupHeaderTemplate = new DataTemplate(() =>
            {
                HRDataGroupTemplate groupTemplate = new HRDataGroupTemplate();
                groupTemplate.BackgroundColor = Color.FromRgb(238, 238, 238);
                ViewCell newCell = new ViewCell();
                newCell.View = groupTemplate;
                newCell.Height = 50d;
                return newCell;
            });

            this.injury_table.ItemTemplate = new DataTemplate(() =>
            {
                HRDataItemTemplate itemTemplate = new HRDataItemTemplate();
                ViewCell newCell = new ViewCell();
                newCell.View = itemTemplate;
                return newCell;
            });
            this.injury_table.GroupHeaderTemplate = new DataTemplate(() =>
            {
                HRDataGroupTemplate groupTemplate = new HRDataGroupTemplate();
                groupTemplate.BackgroundColor = Color.White;
                ViewCell newCell = new ViewCell();
                newCell.View = groupTemplate;
                newCell.Height = 50d;
                return newCell;
            });

            this.hospitalization_table.ItemTemplate = new DataTemplate(() =>
            {
                HRDataItemTemplate itemTemplate = new HRDataItemTemplate();
                ViewCell newCell = new ViewCell();
                newCell.View = itemTemplate;
                return newCell;
            });
            // The hospitalization header uses the light gray background but, like the height
            // table's header, sets no cell Height.
            this.hospitalization_table.GroupHeaderTemplate = new DataTemplate(() =>
            {
                HRDataGroupTemplate groupTemplate = new HRDataGroupTemplate();
                groupTemplate.BackgroundColor = Color.FromRgb(238, 238, 238);
                ViewCell newCell = new ViewCell();
                newCell.View = groupTemplate;
                return newCell;
            });
            #endregion
        }
    }
}
