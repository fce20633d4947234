/*
 * Builds one card of the contributing list. The star column holds the name and a "new request"
 * note. The auto column holds either the decline and accept icons or a pair of "more" icons.
 * IsContributingAwaitingAcceptance and its inverse pick which set shows, so exactly one is
 * visible. The tap handlers belong to the page and are reached through the root field.
 */
using Jalvoria.Core.Views.Common;
using UXDivers.Grial;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Grid = Xamarin.Forms.Grid;

namespace Jalvoria.Core.Views.CircleOfCare
{
    public partial class ContributingView : BaseContentPage
    {
		#region Data Template

		private object LoadContributingItemTemplate()
		{
			// Passing this page as root lets the nested template attach ContributingView's tap
			// handlers.
			return new ContributingItemTemplate { root = this }.LoadDataTemplate();
		}

		private sealed partial class ContributingItemTemplate
		{
			/// <summary>
			/// Must be set before LoadDataTemplate runs, because each handler hookup below
			/// dereferences it.
			/// </summary>
			internal ContributingView root;

			internal object LoadDataTemplate ()
			{
				// LABEL OVER GRIDS
				var nameLabel = new Label
				{
					FontFamily = (string) Application.Current.Resources ["AppSemiboldFontFamily"],
					LineBreakMode = LineBreakMode.TailTruncation,
					VerticalTextAlignment = TextAlignment.Center
				};
				nameLabel.SetBinding (Label.TextProperty, new Binding ("Name"));

				var newRequestLabel = new Label
				{
					FontSize = 14,
					LineBreakMode = LineBreakMode.TailTruncation,
					VerticalTextAlignment = TextAlignment.Center
				};
				// Binds against the item's BindingContext, so the note shows only for requests
				// still awaiting acceptance.
				newRequestLabel.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsContributingAwaitingAcceptance"));
				newRequestLabel.SetBinding (Label.TextProperty, ((IMarkupExtension<Binding>) new TranslateExtension { Key = "StringNewRequest" }).ProvideValue (null));
				newRequestLabel.SetDynamicResource (Label.TextColorProperty, "BaseLightTextColor");

				var headerLayout = new StackLayout
				{
					VerticalOptions = LayoutOptions.Center,
					Children =
					{
						nameLabel,
						newRequestLabel
					}
				};
				Grid.SetRow (headerLayout, 0);
				Grid.SetColumn (headerLayout, 0);

				// GRIDS
				var declineTap = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1
				};
				// Each card gets its own recognizer, and each one routes to the same page handler.
				declineTap.Tapped += root.DeclineContributingRequest_Tapped;

				var declineLabel = new Label
				{
					FontSize = 38,
					HorizontalOptions = LayoutOptions.Center,
					Text = "\uE945",
					VerticalOptions = LayoutOptions.Center,
					GestureRecognizers =
					{
						declineTap
					}
				};
				Grid.SetRow (declineLabel, 0);
				Grid.SetColumn (declineLabel, 1);
				declineLabel.SetDynamicResource (VisualElement.StyleProperty, "FontIconFill");
				// Decline uses ErrorColor and accept, below, uses OkColor. Both are dynamic
				// resources, so they follow later changes to those keys.
				declineLabel.SetDynamicResource (Label.TextColorProperty, "ErrorColor");

				var acceptTap = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1
				};
				acceptTap.Tapped += root.AcceptContributingRequest_Tapped;

				var acceptLabel = new Label
				{
					FontSize = 38,
					HorizontalOptions = LayoutOptions.Center,
					Text = "\uE938",
					VerticalOptions = LayoutOptions.Center,
					GestureRecognizers =
					{
						acceptTap
					}
				};
				Grid.SetRow (acceptLabel, 0);
				Grid.SetColumn (acceptLabel, 1);
				acceptLabel.SetDynamicResource (VisualElement.StyleProperty, "FontIconFill");
				acceptLabel.SetDynamicResource (Label.TextColorProperty, "OkColor");

				var requestLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Spacing = 20,
					Children =
					{
						declineLabel,
						acceptLabel
					}
				};
				Grid.SetRow (requestLayout, 0);
				Grid.SetColumn (requestLayout, 1);
				// This uses the same flag as the note, so both appear together while a request
				// awaits acceptance.
				requestLayout.SetBinding (VisualElement.IsVisibleProperty, new Binding ("IsContributingAwaitingAcceptance"));

				var moreTap = new TapGestureRecognizer
				{
					NumberOfTapsRequired = 1
				};
				moreTap.Tapped += root.OtherUsers_More_Tapped;

				var leftLabel = new Label
				{
					FontSize = 20,
					HorizontalOptions = LayoutOptions.Center,
					Text = "\uE9BE",
					VerticalOptions = LayoutOptions.Center
				};
				leftLabel.SetDynamicResource (VisualElement.StyleProperty, "FontIcon");
				leftLabel.SetDynamicResource (Label.TextColorProperty, "BlackColor");

				var rightLabel = new Label
				{
					FontSize = 40,
					HorizontalOptions = LayoutOptions.End,
					Text = "\uE9EA",
					VerticalOptions = LayoutOptions.Center
				};
				rightLabel.SetDynamicResource (VisualElement.StyleProperty, "FontIcon");
				rightLabel.SetDynamicResource (Label.TextColorProperty, "BlackColor");

				// Neither icon sets a row or column, so both sit layered in the grid's single
				// cell, with the 40-size one aligned to the end.
				var moreGrid = new Grid
				{
					GestureRecognizers =
					{
						moreTap
					},
					Children =
					{
						leftLabel,
						rightLabel
					}
				};
				Grid.SetRow (moreGrid, 0);
				Grid.SetColumn (moreGrid, 1);
				// InverseBoolConverter flips the flag, so this grid shows exactly when the accept
				// and decline pair is hidden. Both occupy column 1.
				moreGrid.SetBinding (VisualElement.IsVisibleProperty,
					new Binding ("IsContributingAwaitingAcceptance", converter: Application.Current.Resources ["InverseBoolConverter"] as IValueConverter));

				// Column 0 takes the remaining width for the name. Column 1 sizes to whichever
				// control set is visible.
				var card = new CardView
				{
					Padding = 15,
					ColumnSpacing = 20,
					CornerRadius = 12,
					RowSpacing = 5,
					ShadowSize = 10f,
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = GridLength.Star },
						new ColumnDefinition { Width = GridLength.Auto }
					}
				};
				card.Children.Add (headerLayout);
				card.Children.Add (requestLayout);
				card.Children.Add (moreGrid);

				// The outer padding leaves 15 on the left, right and bottom, which makes the gap
				// between cards. HeightRequest asks for 100 per card.
				return new Grid
				{
					Padding = new Thickness (15, 0, 15, 15),
					HeightRequest = 100,
					Children =
					{
						card
					}
				};
			}
		}

		#endregion
    }
}
