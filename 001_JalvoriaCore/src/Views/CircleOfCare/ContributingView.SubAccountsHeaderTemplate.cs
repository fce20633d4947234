/*
 * Builds in code the header shown above the sub-accounts list. It is a two-column grid with a bold
 * heading and a dimmer description stacked in the left column and a picture filling the right
 * column. Both texts come from translation bindings, and the font sizes depend on whether the
 * device is a phone or a tablet.
 */
using Jalvoria.Core.Helpers;
using Jalvoria.Core.ViewModels;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.CircleOfCare
{
    public partial class ContributingView : BaseContentPage
    {
		/// <summary>
		/// A new template object is created on every call, so each call returns its own separate
		/// grid.
		/// </summary>
		private object LoadSubAccountsHeaderTemplate()
		{
			return new SubAccountsHeaderTemplate().LoadDataTemplate();
		}

		private sealed partial class SubAccountsHeaderTemplate
		{
			internal object LoadDataTemplate()
			{
				var rootGrid = new Grid
				{
					Padding = new Thickness(25, 10, 25, 15),
					ColumnSpacing = 5,
					HorizontalOptions = LayoutOptions.StartAndExpand,
					RowSpacing = 5,
					VerticalOptions = LayoutOptions.Start,
					ColumnDefinitions = 	{
		    		new ColumnDefinition {
		    			// Star weights of 2 and 1 give the left column two thirds of the free
		    			// width. For example, with 300 units of width, minus 50 of padding and 5
		    			// of spacing, the left column gets about 163 and the right about 82.
		    			Width = new GridLength(2, GridUnitType.Star)
					},
		    		new ColumnDefinition {
		    			Width = GridLength.Star
					},
					},
					RowDefinitions = 	{
		    		new RowDefinition {
		    			Height = GridLength.Auto
					},
		    		new RowDefinition {
		    			Height = GridLength.Auto
					},
					},
				};
				var headerLabel = new Label {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Center,
				};
				headerLabel.SetValue(Grid.RowProperty, 0);
				headerLabel.SetValue(Grid.ColumnProperty, 0);
				headerLabel.SetDynamicResource(VisualElement.StyleProperty, "LabelBoldStyle");
				// The text comes from the binding the extension returns for this key, not from a
				// fixed string.
				headerLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<Binding>)new TranslateExtension { Key = "ContributingViewSubAccountHeading" }).ProvideValue(null));
				headerLabel.FontSize = new OnIdiom<double> { Phone = 21, Tablet = 25 };
				rootGrid.Children.Add(headerLabel);
				var descriptionLabel = new Label {
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.Center,
				};
				descriptionLabel.SetValue(Grid.RowProperty, 1);
				descriptionLabel.SetValue(Grid.ColumnProperty, 0);
				// The bottom margin adds 15 units under the description, on top of the grid's own
				// bottom padding of 15.
				descriptionLabel.SetValue(View.MarginProperty, new Thickness(0, 0, 0, 15));
				descriptionLabel.SetValue(VisualElement.OpacityProperty, 0.7);
				descriptionLabel.SetBinding(Label.TextProperty, ((IMarkupExtension<Binding>)new TranslateExtension { Key = "ContributingViewSubAccountDescription" }).ProvideValue(null));
				descriptionLabel.FontSize = new OnIdiom<double> { Phone = 18, Tablet = 22 };
				rootGrid.Children.Add(descriptionLabel);
				var baseImage = new FFImageLoading.Forms.CachedImage {
					DownsampleUseDipUnits = true,
					Margin = new Thickness(0),
					FadeAnimationEnabled = true,
					Source = "coc_be_carer.png",
				};
				baseImage.SetValue(Grid.RowProperty, 0);
				// Spanning both rows keeps the image beside the heading and the description
				// together.
				baseImage.SetValue(Grid.RowSpanProperty, 2);
				baseImage.SetValue(Grid.ColumnProperty, 1);
				rootGrid.Children.Add(baseImage);
				return rootGrid;
			}
		}
	}
}
