// Stands in for Xamarin.Forms.Platform.Android: Forms.Init, FormsAppCompatActivity, ColorExtensions
// and the fast LabelRenderer. The activity runs the Forms app on the headless platform
// (stubs/FormsHeadless) in place of renderers: LoadApplication starts it there, stopping and
// restarting the activity send the app to sleep and back, the screen's back command comes to the
// activity's OnBackPressed and Forms takes it first, and an app link (an ACTION_VIEW intent with an
// address) is handed to the app, at start or as a new intent.
using System;
using Android.Content;
using Android.OS;
using FormsHeadless;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context { get; private set; }

        /// <summary>Sets up the headless platform once, with the activity's assembly for the DependencyService.</summary>
        public static void Init(global::Android.App.Activity activity, Bundle bundle)
        {
#pragma warning disable CS0618
            Context = activity;
#pragma warning restore CS0618
            if (!IsInitialized)
            {
                HeadlessPlatform.Init(activity.GetType().Assembly);
                IsInitialized = true;
            }
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    public class FormsAppCompatActivity : global::Android.App.Activity
    {
        private bool _applicationLoaded;

        public static int ToolbarResource { get; set; }

        public static int TabLayoutResource { get; set; }

        protected void LoadApplication(Application application)
        {
            HeadlessPlatform.LoadApplication(application);
            HeadlessPlatform.BackPressed = OnBackPressed;
            _applicationLoaded = true;
            HandOverAppLink(Intent);
        }

        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            HandOverAppLink(intent);
        }

        protected override void OnStop()
        {
            base.OnStop();
            if (_applicationLoaded)
            {
                HeadlessPlatform.SendSleep();
            }
        }

        protected override void OnRestart()
        {
            base.OnRestart();
            if (_applicationLoaded)
            {
                HeadlessPlatform.SendResume();
            }
        }

        /// <summary>
        /// Forms takes Back first (the page on top, a navigation page's pop, a modal page's pop); when
        /// nothing is left to go back to, the task goes to the background.
        /// </summary>
        public override void OnBackPressed()
        {
            if (!HeadlessPlatform.SendBackButtonPressed())
            {
                base.OnBackPressed();
            }
        }

        private void HandOverAppLink(Intent intent)
        {
            if (_applicationLoaded && intent?.Action == Intent.ActionView && intent.Data != null
                && Uri.TryCreate(intent.Data.ToString(), UriKind.Absolute, out var link))
            {
                HeadlessPlatform.OpenAppLink(link);
            }
        }
    }

    public static class ColorExtensions
    {
        public static global::Android.Graphics.Color ToAndroid(this Color self)
        {
            return new global::Android.Graphics.Color(Channel(self.R), Channel(self.G), Channel(self.B), Channel(self.A));
        }

        private static int Channel(double value)
        {
            return (int)Math.Round(Math.Clamp(value, 0, 1) * 255);
        }
    }
}

namespace Xamarin.Forms.Platform.Android.FastRenderers
{
    /// <summary>A label's native view; nothing registers it on the headless platform.</summary>
    public class LabelRenderer : global::Android.Views.View
    {
        public LabelRenderer(Context context)
            : base(context)
        {
        }

        [Obsolete("This constructor is obsolete as of version 2.5. Please use LabelRenderer(Context) instead.")]
        public LabelRenderer()
            : base(null)
        {
        }
    }
}
