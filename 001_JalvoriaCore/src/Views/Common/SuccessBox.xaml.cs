/*
 * Shows a success panel driven by the bindable Show property. When Show turns true, the view fades
 * in over 250 ms while its tick element grows from scale 0 to 1 over 500 ms. When Show turns
 * false, a cancellation token aborts any running tick animation and the view fades out.
 * SuccessMessage holds a SuccessMessageType, Generic by default.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Jalvoria.Core.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalvoria.Core.Views.Common
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SuccessBox : ContentView
    {
        #region Constructor

        public SuccessBox()
        {
            InitializeComponent();
        }

        #endregion

        #region Show Property

        public static BindableProperty ShowProperty =
            BindableProperty.Create(propertyName: nameof(Show), returnType: typeof(bool),
                declaringType: typeof(SuccessBox),
                defaultValue: false, defaultBindingMode: BindingMode.OneWay);

        public bool Show
        {
            get { return (bool) GetValue(ShowProperty); }
            set { SetValue(ShowProperty, value); }
        }
        #endregion

        #region Show Change Event Handlers

        private CancellationTokenSource cancellationToken;

        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            // Only changes to Show start animations; other properties just reach the base handler.
            if (propertyName == ShowProperty.PropertyName)
            {
                if (Show)
                {
                    this.FadeTo(1, 250);
                    // Resetting the scale on every show replays the tick from nothing.
                    tick.Scale = 0;
                    this.cancellationToken = new CancellationTokenSource();

                    // Not awaited, so the scale runs alongside the fade and the handler returns at
                    // once.
                    RotateElement(this, this.cancellationToken.Token);
                }
                else
                {
                    // The token source stays null until Show has first become true, hence the null
                    // check.
                    this.cancellationToken?.Cancel();
                    this.FadeTo(0, 250);
                }
            }
        }

        private async Task RotateElement(VisualElement element, CancellationToken cancellation)
        {
            // Cancelling aborts tick's ScaleTo animation; disposing the registration after the
            // scale ends detaches that callback.
            using (cancellation.Register(() => tick.AbortAnimation("ScaleTo")))
            {
                await tick.ScaleTo(1, 500);
            }
        }
        #endregion

        #region Message Setter

        public static BindableProperty SuccessMessageProperty =
            BindableProperty.Create(propertyName: nameof(SuccessMessage), returnType: typeof(SuccessMessageType),
                declaringType: typeof(SuccessBox),
                defaultValue: SuccessMessageType.Generic, defaultBindingMode: BindingMode.OneWay);

        public SuccessMessageType SuccessMessage
        {
            get { return (SuccessMessageType) GetValue(SuccessMessageProperty); }
            set { SetValue(SuccessMessageProperty, value); }
        }

        #endregion
    }
}
