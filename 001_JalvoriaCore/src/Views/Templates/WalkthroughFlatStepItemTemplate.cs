/*
 * A flat walkthrough step: on the page's BackgroundColor (and StepBackgroundImage, when given) an
 * icon glyph (IconText in IconColor), the Header, the Text and an action button (ButtonText on
 * ButtonBackgroundColor) that runs the page's MoveNextCommand. The layout is built in code.
 * The carousel calls AnimateIn when the step becomes current.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Templates
{
    public class WalkthroughFlatStepItemTemplate : WalkthroughBaseStepItemTemplate
    {
        /// <summary>
        /// IconText defaults to null, so the icon label shows nothing until a step sets a glyph.
        /// </summary>
        public static readonly BindableProperty IconTextProperty = BindableProperty.Create(nameof(IconText), typeof(string), typeof(WalkthroughFlatStepItemTemplate), null);

        /// <summary>
        /// IconColor defaults to white, the same colour the header, text and button labels are
        /// fixed to below.
        /// </summary>
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(WalkthroughFlatStepItemTemplate), Color.White);

        /// <summary>
        /// Color.Default leaves the button with the platform's own button background until a step
        /// gives a colour.
        /// </summary>
        public static readonly BindableProperty ButtonBackgroundColorProperty = BindableProperty.Create(nameof(ButtonBackgroundColor), typeof(Color), typeof(WalkthroughFlatStepItemTemplate), Color.Default);

        public WalkthroughFlatStepItemTemplate()
        {
            // AspectFill crops the image so it covers the whole page. As the first child of the
            // grid it is drawn beneath everything else.
            var backgroundImage = new Image { Aspect = Aspect.AspectFill };
            // Each binding here names this page as its source, so it reads the template's own
            // bindable properties and not whatever BindingContext the page gets.
            backgroundImage.SetBinding(Image.SourceProperty, new Binding(nameof(StepBackgroundImage), source: this));

            var icon = new Label { FontSize = 72, HorizontalTextAlignment = TextAlignment.Center };
            // The style is taken from the resource keyed FontIcon and follows any later change to
            // that resource.
            icon.SetDynamicResource(StyleProperty, "FontIcon");
            icon.SetBinding(Label.TextProperty, new Binding(nameof(IconText), source: this));
            icon.SetBinding(Label.TextColorProperty, new Binding(nameof(IconColor), source: this));

            var header = new Label { FontSize = 24, FontAttributes = FontAttributes.Bold, HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.White };
            header.SetBinding(Label.TextProperty, new Binding(nameof(Header), source: this));

            var text = new Label { FontSize = 16, HorizontalTextAlignment = TextAlignment.Center, TextColor = Color.White };
            text.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));

            // End places the button at the bottom of the grid cell it shares with the other
            // children. The margin keeps it 30 above the bottom edge and 20 in from each side.
            var actionButton = new Button { Margin = new Thickness(20, 0, 20, 30), TextColor = Color.White, VerticalOptions = LayoutOptions.End };
            actionButton.SetBinding(Button.TextProperty, new Binding(nameof(ButtonText), source: this));
            // The unqualified BackgroundColorProperty is the inherited VisualElement property,
            // which the button also has, so this sets the button's own background.
            actionButton.SetBinding(BackgroundColorProperty, new Binding(nameof(ButtonBackgroundColor), source: this));
            // Unlike the bindings above, this one has no source. It resolves against the button's
            // inherited BindingContext, so the button runs a command only when that context
            // exposes MoveNextCommand.
            actionButton.SetBinding(Button.CommandProperty, "MoveNextCommand");

            // The grid has no rows or columns, so all three children share one cell: the image
            // fills it, the centred stack sits over the image, and the button sits on top at the
            // bottom.
            Content = new Grid
            {
                Children =
                {
                    backgroundImage,
                    new StackLayout
                    {
                        Padding = new Thickness(30, 0),
                        Spacing = 20,
                        VerticalOptions = LayoutOptions.Center,
                        Children = { icon, header, text }
                    },
                    actionButton
                }
            };
        }

        public string IconText
        {
            get => (string)GetValue(IconTextProperty);
            set => SetValue(IconTextProperty, value);
        }

        public Color IconColor
        {
            get => (Color)GetValue(IconColorProperty);
            set => SetValue(IconColorProperty, value);
        }

        public Color ButtonBackgroundColor
        {
            get => (Color)GetValue(ButtonBackgroundColorProperty);
            set => SetValue(ButtonBackgroundColorProperty, value);
        }
    }
}
