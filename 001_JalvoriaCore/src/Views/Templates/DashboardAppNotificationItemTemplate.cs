/*
 * A dashboard tile for a notification item (DashboardMultipleTileItem with IsNotification): the
 * item's Avatar, its Title and its Body, on the item's BackgroundColor. The layout is built in
 * code; its size comes from the markup that places it.
 */
using Xamarin.Forms;

namespace Jalvoria.Core.Views.Templates
{
    public class DashboardAppNotificationItemTemplate : ContentView
    {
        public DashboardAppNotificationItemTemplate()
        {
            this.SetBinding(BackgroundColorProperty, "BackgroundColor");

            var avatar = new Image { Aspect = Aspect.AspectFill, WidthRequest = 40, HeightRequest = 40, HorizontalOptions = LayoutOptions.Start };
            avatar.SetBinding(Image.SourceProperty, "Avatar");

            var title = new Label { FontSize = 14, FontAttributes = FontAttributes.Bold, TextColor = Color.White };
            title.SetBinding(Label.TextProperty, "Title");

            var body = new Label { FontSize = 12, TextColor = Color.White, LineBreakMode = LineBreakMode.TailTruncation, MaxLines = 3 };
            body.SetBinding(Label.TextProperty, "Body");

            Content = new StackLayout
            {
                Padding = 10,
                Spacing = 6,
                Children = { avatar, title, body }
            };
        }
    }
}
