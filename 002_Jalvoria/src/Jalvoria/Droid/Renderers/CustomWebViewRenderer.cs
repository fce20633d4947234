/*
 * Android renderer of the app's CustomWebView: its chrome client answers a web form's file input
 * (a document upload) with the phone's file chooser; the file picked comes back through
 * MainActivity.OnActivityResult(FILECHOOSER_RESULTCODE) to MainActivity.UploadMessage.
 */
using Android.App;
using Android.Content;
using Android.Webkit;
using Jalvoria.Core.Controls;
using Jalvoria.Droid.Renderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomWebView), typeof(CustomWebViewRenderer))]
namespace Jalvoria.Droid.Renderers
{
    public class CustomWebViewRenderer : WebViewRenderer
    {
        public CustomWebViewRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.WebView> e)
        {
            base.OnElementChanged(e);
            // The chrome client is installed after the base call has created the native control,
            // and only when the renderer receives an element.
            if (e.NewElement != null)
            {
                // The cast requires the renderer's context to be an Activity, because the chooser
                // is started with StartActivityForResult.
                Control.SetWebChromeClient(new FileChooserWebChromeClient((Activity)Context));
            }
        }

        class FileChooserWebChromeClient : WebChromeClient
        {
            readonly Activity _activity;

            public FileChooserWebChromeClient(Activity activity)
            {
                _activity = activity;
            }

            public override bool OnShowFileChooser(Android.Webkit.WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
            {
                // The callback is kept in a static on MainActivity, so only one chooser can be
                // pending; opening another before the first returns replaces the stored callback.
                MainActivity.UploadMessage = filePathCallback;
                // Get-content with the openable category and any MIME type lets the person pick a
                // file of any kind that can be opened as a stream.
                var intent = new Intent(Intent.ActionGetContent);
                intent.AddCategory(Intent.CategoryOpenable);
                intent.SetType("*/*");
                _activity.StartActivityForResult(intent, MainActivity.FILECHOOSER_RESULTCODE);
                // Returning true tells the WebView that the chooser is being handled, so the
                // stored callback must later receive a value.
                return true;
            }
        }
    }
}
