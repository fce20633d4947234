// Stands in for Xamarin.Forms.Platform.Android: Forms.Init, FormsAppCompatActivity, ColorExtensions,
// the fast LabelRenderer, and the WebViewRenderer with ExportRenderer. The activity runs the Forms app
// on the headless platform (stubs/FormsHeadless) in place of renderers: LoadApplication starts it
// there, stopping and restarting the activity send the app to sleep and back, the screen's back
// command comes to the activity's OnBackPressed and Forms takes it first, and an app link (an
// ACTION_VIEW intent with an address) is handed to the app, at start or as a new intent. A WebView's
// renderer (the one exported for its type, else the plain one) is made when its page first asks for a
// file, and its chrome client answers.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.OS;
using FormsHeadless;

namespace Xamarin.Forms
{
    /// <summary>Names the renderer (Target) the platform makes for a type of element (Handler).</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : Attribute
    {
        public ExportRendererAttribute(Type handler, Type target)
        {
            Handler = handler;
            Target = target;
        }

        public Type Handler { get; }

        public Type Target { get; }
    }

    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context { get; private set; }

        /// <summary>Sets up the headless platform once, its DependencyService scanning the loaded assemblies as Forms
        /// does (a receiver may call it with the application's context); an activity's call makes its WebView renderers.</summary>
        public static void Init(Context activity, Bundle bundle)
        {
#pragma warning disable CS0618
            Context = activity;
#pragma warning restore CS0618
            if (!IsInitialized)
            {
                HeadlessPlatform.Init(AppDomain.CurrentDomain.GetAssemblies());
                IsInitialized = true;
            }
            if (activity is global::Android.App.Activity current)
            {
                Platform.Android.WebViewRenderer.Register(current);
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

    public class ElementChangedEventArgs<TElement> : EventArgs
        where TElement : Element
    {
        public ElementChangedEventArgs(TElement oldElement, TElement newElement)
        {
            OldElement = oldElement;
            NewElement = newElement;
        }

        public TElement OldElement { get; }

        public TElement NewElement { get; }
    }

    /// <summary>A Forms WebView's native view: Control, an Android WebView, made when the element is set.</summary>
    public class WebViewRenderer : global::Android.Views.View
    {
        private static readonly ConditionalWeakTable<WebView, WebViewRenderer> Renderers = new ConditionalWeakTable<WebView, WebViewRenderer>();

        public WebViewRenderer(Context context)
            : base(context)
        {
        }

        public WebView Element { get; private set; }

        public global::Android.Webkit.WebView Control { get; private set; }

        protected virtual void OnElementChanged(ElementChangedEventArgs<WebView> e)
        {
            Control ??= new global::Android.Webkit.WebView(Context);
        }

        /// <summary>Tapping a page's file input: the renderer's WebView asks its chrome client; without one nothing opens.</summary>
        internal static void Register(global::Android.App.Activity activity)
        {
            var exported = activity.GetType().Assembly.GetCustomAttributes<ExportRendererAttribute>()
                .Where(a => typeof(WebViewRenderer).IsAssignableFrom(a.Target)).ToList();
            HeadlessPlatform.ShowFileChooser = (web, choose) =>
            {
                var renderer = Renderers.GetValue(web, element =>
                {
                    var type = exported.FirstOrDefault(a => a.Handler.IsInstanceOfType(element))?.Target ?? typeof(WebViewRenderer);
                    var made = (WebViewRenderer)Activator.CreateInstance(type, activity);
                    made.Element = element;
                    made.OnElementChanged(new ElementChangedEventArgs<WebView>(null, element));
                    return made;
                });
                renderer.Control.ShowFileChooser(choose);
            };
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
