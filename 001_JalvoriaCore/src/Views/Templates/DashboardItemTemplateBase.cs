/*
 * Base of the dashboard tiles. ShowBackgroundColor, ShowBackgroundImage and
 * ShowiconColoredCircleBackground switch the parts of a tile on and off, and TextColor colours
 * its title; all start off / default, so each tile's markup says what it shows. A tap on a tile
 * (OnWidgetTapped, hooked by the tile's markup) gives a short press effect; what the tap opens
 * is the list's own click command.
 */
using System;

using Xamarin.Forms;

namespace Jalvoria.Core.Views.Templates
{
    public class DashboardItemTemplateBase : ContentView
    {
        private const uint PressLength = 80;

        public static readonly BindableProperty ShowBackgroundColorProperty = BindableProperty.Create(nameof(ShowBackgroundColor), typeof(bool), typeof(DashboardItemTemplateBase), false);

        public static readonly BindableProperty ShowBackgroundImageProperty = BindableProperty.Create(nameof(ShowBackgroundImage), typeof(bool), typeof(DashboardItemTemplateBase), false);

        public static readonly BindableProperty ShowiconColoredCircleBackgroundProperty = BindableProperty.Create(nameof(ShowiconColoredCircleBackground), typeof(bool), typeof(DashboardItemTemplateBase), false);

        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DashboardItemTemplateBase), Color.Default);

        public bool ShowBackgroundColor
        {
            get => (bool)GetValue(ShowBackgroundColorProperty);
            set => SetValue(ShowBackgroundColorProperty, value);
        }

        public bool ShowBackgroundImage
        {
            get => (bool)GetValue(ShowBackgroundImageProperty);
            set => SetValue(ShowBackgroundImageProperty, value);
        }

        public bool ShowiconColoredCircleBackground
        {
            get => (bool)GetValue(ShowiconColoredCircleBackgroundProperty);
            set => SetValue(ShowiconColoredCircleBackgroundProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }

        protected async void OnWidgetTapped(object sender, EventArgs e)
        {
            await this.ScaleTo(0.95, PressLength, Easing.CubicOut);
            await this.ScaleTo(1, PressLength, Easing.CubicIn);
        }
    }
}
