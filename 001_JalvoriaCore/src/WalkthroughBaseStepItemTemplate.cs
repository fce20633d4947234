/*
 * Base of the walkthrough's step pages. Each step has a Header, a Text, a HighlightText, the
 * ButtonText of its action button and a StepBackgroundImage, which the step's own layout shows.
 * WalkthroughBasePage calls Initialize when a step is added (its content is hidden), ItemAppear
 * when it becomes the current step (the content fades in through AnimateIn) and ItemDisappear
 * when another step does (the content is hidden again, ready for its next entrance).
 */
using System.Threading.Tasks;

using Xamarin.Forms;

namespace Jalvoria.Core
{
    public class WalkthroughBaseStepItemTemplate : ContentPage
    {
        private const uint AnimationLength = 400;

        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(nameof(Header), typeof(string), typeof(WalkthroughBaseStepItemTemplate), null);

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(WalkthroughBaseStepItemTemplate), null);

        public static readonly BindableProperty HighlightTextProperty = BindableProperty.Create(nameof(HighlightText), typeof(string), typeof(WalkthroughBaseStepItemTemplate), null);

        public static readonly BindableProperty ButtonTextProperty = BindableProperty.Create(nameof(ButtonText), typeof(string), typeof(WalkthroughBaseStepItemTemplate), null);

        public static readonly BindableProperty StepBackgroundImageProperty = BindableProperty.Create(nameof(StepBackgroundImage), typeof(string), typeof(WalkthroughBaseStepItemTemplate), null);

        public string Header
        {
            get => (string)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string HighlightText
        {
            get => (string)GetValue(HighlightTextProperty);
            set => SetValue(HighlightTextProperty, value);
        }

        public string ButtonText
        {
            get => (string)GetValue(ButtonTextProperty);
            set => SetValue(ButtonTextProperty, value);
        }

        public string StepBackgroundImage
        {
            get => (string)GetValue(StepBackgroundImageProperty);
            set => SetValue(StepBackgroundImageProperty, value);
        }

        public virtual void Initialize()
        {
            HideContent();
        }

        public virtual async void ItemAppear()
        {
            await AnimateIn();
        }

        public virtual void ItemDisappear()
        {
            HideContent();
        }

        public async Task AnimateIn()
        {
            if (Content == null)
            {
                return;
            }

            Content.CancelAnimations();
            Content.Opacity = 0;

            await Content.FadeTo(1, AnimationLength, Easing.CubicOut);
        }

        private void HideContent()
        {
            if (Content != null)
            {
                Content.CancelAnimations();
                Content.Opacity = 0;
            }
        }
    }
}
