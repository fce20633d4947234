/*
 * Builds in code the list cell used as a group header for appointments: a ViewCell wrapping a
 * StackLayout that holds two header grids, each with an icon label and a title bound to
 * GroupTitle. Which grid shows is decided by the IsFirstLevelHeaderVisible and
 * IsSecondLevelHeaderVisible flags on the bound item. Tapping anywhere on the stack calls the
 * owning page's TapGestureRecognizer_Tapped with the bound group as the parameter. The root field
 * must be set before LoadDataTemplate runs, because it supplies both the tap handler and the page
 * resources that FindStyle searches first.
 */
using Xamarin.Forms;
namespace Jalvoria.Core.Views.HealthRecord
{
    public partial class UserHealthRecordView : BaseContentPage
    {
        private sealed partial class AppointmentsGroupHeaderTemplate
        {
            /// <summary>
            /// Dereferenced in LoadDataTemplate and FindStyle, so leaving it unassigned makes
            /// building a header throw a NullReferenceException.
            /// </summary>
            internal UserHealthRecordView root;

            internal object LoadDataTemplate()
            {
                var stack = new StackLayout();
                var tapGesture = new TapGestureRecognizer();
                // The "." path binds the parameter to the cell's whole BindingContext, so the
                // handler receives the tapped group item itself rather than one of its properties.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                tapGesture.Tapped += root.TapGestureRecognizer_Tapped;
                stack.GestureRecognizers.Add(tapGesture);

                var firstLevelGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
                // Both grids are always created; if both flags are true they stack vertically, and
                // if both are false the cell shows an empty stack.
                firstLevelGrid.SetBinding(VisualElement.IsVisibleProperty, "IsFirstLevelHeaderVisible");
                firstLevelGrid.VerticalOptions = LayoutOptions.FillAndExpand;
                // A fixed 25-unit icon column, with the star column giving the title all the
                // remaining width.
                firstLevelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("25") });
                firstLevelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

                var firstLevelIcon = new Label();
                Grid.SetRow(firstLevelIcon, 0);
                Grid.SetColumn(firstLevelIcon, 0);
                firstLevelIcon.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("30");
                firstLevelIcon.HorizontalOptions = LayoutOptions.Start;
                firstLevelIcon.HorizontalTextAlignment = TextAlignment.Start;
                // The style is looked up once, when the cell is built, so later changes to that
                // resource do not reach this label, unlike the SetDynamicResource title style
                // below.
                firstLevelIcon.Style = FindStyle("FontIconFill");
                firstLevelIcon.Text = "\uE93D";
                firstLevelIcon.TextColor = new Color(0.15294118225574493, 0.4313725531101227, 0.3176470696926117, 1d);
                firstLevelGrid.Children.Add(firstLevelIcon);

                var firstLevelTitle = new Label();
                Grid.SetRow(firstLevelTitle, 0);
                Grid.SetColumn(firstLevelTitle, 1);
                firstLevelTitle.SetDynamicResource(VisualElement.StyleProperty, "HealthRecordBlockSubHeadingLabelStyle");
                firstLevelTitle.SetBinding(Label.TextProperty, "GroupTitle");
                firstLevelTitle.VerticalOptions = LayoutOptions.FillAndExpand;
                firstLevelGrid.Children.Add(firstLevelTitle);
                stack.Children.Add(firstLevelGrid);

                var secondLevelGrid = new Grid { HorizontalOptions = LayoutOptions.FillAndExpand };
                secondLevelGrid.SetBinding(VisualElement.IsVisibleProperty, "IsSecondLevelHeaderVisible");
                secondLevelGrid.VerticalOptions = LayoutOptions.FillAndExpand;
                // The icon column here is 60 units wide and the icon is aligned to its End, so the
                // icon sits further right than the first-level icon, which is aligned to Start in
                // a 25-unit column.
                secondLevelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60") });
                secondLevelGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*") });

                var secondLevelIcon = new Label();
                Grid.SetRow(secondLevelIcon, 0);
                Grid.SetColumn(secondLevelIcon, 0);
                secondLevelIcon.FontSize = (double)new FontSizeConverter().ConvertFromInvariantString("30");
                secondLevelIcon.HorizontalOptions = LayoutOptions.End;
                secondLevelIcon.HorizontalTextAlignment = TextAlignment.Start;
                secondLevelIcon.Style = FindStyle("JalvoriaFontIcon");
                secondLevelIcon.Text = "\uEA10";
                secondLevelIcon.TextColor = new Color(0.054901961237192154, 0.7607843279838562, 1d, 1d);
                secondLevelGrid.Children.Add(secondLevelIcon);

                var secondLevelTitle = new Label();
                Grid.SetRow(secondLevelTitle, 0);
                Grid.SetColumn(secondLevelTitle, 1);
                secondLevelTitle.SetDynamicResource(VisualElement.StyleProperty, "HealthRecordBlockSecondLevelHeadingLabelStyle");
                secondLevelTitle.SetBinding(Label.TextProperty, "GroupTitle");
                secondLevelTitle.VerticalOptions = LayoutOptions.FillAndExpand;
                secondLevelGrid.Children.Add(secondLevelTitle);
                stack.Children.Add(secondLevelGrid);

                // Each call builds a new control tree, so no views are shared between header
                // cells.
                var viewCell = new ViewCell { View = stack };
                return viewCell;
            }

            /// <summary>
            /// Searches the page's resources first and falls back to the application's; a key found
            /// in neither makes the indexer throw, and a value that is not a Style fails the cast.
            /// </summary>
            private Style FindStyle(string key)
            {
                object value;
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                {
                    return (Style)value;
                }
                return (Style)Application.Current.Resources[key];
            }
        }
    }
}
