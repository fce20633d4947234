// Stands in for the small parts of Mono.Android the 002 files touch: Android.Runtime (the unhandled
// exception event, the generated-code attributes), Android.Util (Log to standard error, DisplayMetrics),
// the framework's Manifest and Resource constants, Android.Net.Uri, Android.Graphics.Color,
// Android.Media (default sounds, audio attributes), Android.Provider.Settings.Secure and
// Android.Webkit (the cookie store, the WebView with its chrome client and the file chooser callback).
using System;
using System.Collections.Generic;
using System.Net;

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string PostNotifications = "android.permission.POST_NOTIFICATIONS";
        }
    }

    /// <summary>The framework's own resource ids (android.R).</summary>
    public sealed class Resource
    {
        public sealed class Id
        {
            public const int Content = 0x01020002;
        }
    }
}

namespace Android.Runtime
{
    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public bool Handled { get; set; }
    }

    public static class AndroidEnvironment
    {
        /// <summary>
        /// Raised when managed code that the OS called back into (a receiver, a service, an
        /// activity given an intent) throws; an exception no handler marks Handled goes on up.
        /// </summary>
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        /// <summary>
        /// The OS calling back into the app: on the main thread once Forms runs (as Android calls
        /// apps on their UI thread), with an exception first offered to UnhandledExceptionRaiser.
        /// </summary>
        internal static void Run(Action callback)
        {
            if (Xamarin.Forms.Forms.IsInitialized && !FormsHeadless.HeadlessPlatform.IsMainThread)
            {
                FormsHeadless.HeadlessPlatform.Run(() => Run(callback));
                return;
            }
            try
            {
                callback();
            }
            catch (Exception exception)
            {
                var args = new RaiseThrowableEventArgs(exception);
                UnhandledExceptionRaiser?.Invoke(null, args);
                if (!args.Handled)
                {
                    throw;
                }
            }
        }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName)
        {
            FullName = fullName;
        }

        public string FullName { get; }

        public bool IsApplication { get; set; }
    }

    public static class ResourceIdManager
    {
        /// <summary>
        /// Moves library resource ids onto the app's; the app links no Android library with
        /// resources of its own, so its ids are the ones aapt generated.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android.Util
{
    /// <summary>The log, written to standard error as priority/tag: message.</summary>
    public static class Log
    {
        public static int Debug(string tag, string msg)
        {
            return Write("D", tag, msg);
        }

        public static int Debug(string tag, string format, params object[] args)
        {
            return Write("D", tag, string.Format(format, args));
        }

        public static int Error(string tag, string msg)
        {
            return Write("E", tag, msg);
        }

        private static int Write(string priority, string tag, string msg)
        {
            var line = priority + "/" + tag + ": " + msg;
            Console.Error.WriteLine(line);
            return line.Length;
        }
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }

        public float Density { get; set; }

        public float ScaledDensity { get; set; }

        internal void CopyFrom(DisplayMetrics other)
        {
            WidthPixels = other.WidthPixels;
            HeightPixels = other.HeightPixels;
            Density = other.Density;
            ScaledDensity = other.ScaledDensity;
        }
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        private readonly string _text;

        private Uri(string text)
        {
            _text = text;
        }

        public static Uri Parse(string uriString)
        {
            return new Uri(uriString);
        }

        public string Scheme => Parsed?.Scheme;

        public string Host => Parsed?.Host;

        public string Path => Parsed?.AbsolutePath;

        private System.Uri Parsed => System.Uri.TryCreate(_text, UriKind.Absolute, out var uri) ? uri : null;

        public override bool Equals(object obj)
        {
            return obj is Uri other && other._text == _text;
        }

        public override int GetHashCode()
        {
            return _text.GetHashCode();
        }

        public override string ToString()
        {
            return _text;
        }
    }
}

namespace Android.Graphics
{
    public readonly struct Color
    {
        private readonly int _argb;

        public Color(int argb)
        {
            _argb = argb;
        }

        public Color(int r, int g, int b, int a)
        {
            _argb = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public static Color Transparent => new Color(0);

        public byte A => (byte)(_argb >> 24);

        public byte R => (byte)(_argb >> 16);

        public byte G => (byte)(_argb >> 8);

        public byte B => (byte)_argb;

        public int ToArgb()
        {
            return _argb;
        }

        public override string ToString()
        {
            return "#" + ((uint)_argb).ToString("X8");
        }
    }
}

namespace Android.Media
{
    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4
    }

    public enum AudioUsageKind
    {
        Alarm = 4,
        Notification = 5
    }

    public static class RingtoneManager
    {
        /// <summary>The address of the phone's default sound of that kind.</summary>
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            switch (type)
            {
                case RingtoneType.Notification:
                    return Android.Net.Uri.Parse("content://settings/system/notification_sound");
                case RingtoneType.Alarm:
                    return Android.Net.Uri.Parse("content://settings/system/alarm_alert");
                default:
                    return Android.Net.Uri.Parse("content://settings/system/ringtone");
            }
        }
    }

    public sealed class AudioAttributes : Java.Lang.Object
    {
        private AudioAttributes(AudioUsageKind usage)
        {
            Usage = usage;
        }

        public AudioUsageKind Usage { get; }

        public sealed class Builder : Java.Lang.Object
        {
            private AudioUsageKind _usage;

            public Builder SetUsage(AudioUsageKind usage)
            {
                _usage = usage;
                return this;
            }

            public AudioAttributes Build()
            {
                return new AudioAttributes(_usage);
            }
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            private static readonly Dictionary<string, string> Values = new Dictionary<string, string>
            {
                // A 64-bit number in hex, chosen when the phone is set up (here: when the host starts).
                { AndroidId, ((ulong)Random.Shared.NextInt64()).ToString("x16") }
            };

            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                return Values.TryGetValue(name, out var value) ? value : null;
            }
        }
    }
}

namespace Android.Webkit
{
    public interface IValueCallback
    {
        void OnReceiveValue(Java.Lang.Object value);
    }

    /// <summary>A WebView's native view: a page's file input asks its chrome client, which may show a chooser.</summary>
    public class WebView : Android.Views.View
    {
        private WebChromeClient _chromeClient;

        public WebView(Android.Content.Context context)
            : base(context)
        {
        }

        public void SetWebChromeClient(WebChromeClient client)
        {
            _chromeClient = client;
        }

        /// <summary>The page's file input was tapped: the file chosen (a file: or content: address) goes to choose as a local path, null for none.</summary>
        internal void ShowFileChooser(Action<string> choose)
        {
            _chromeClient?.OnShowFileChooser(this, new FilePathCallback(choose), new WebChromeClient.FileChooserParams());
        }

        private sealed class FilePathCallback : Java.Lang.Object, IValueCallback
        {
            private readonly Action<string> _choose;

            public FilePathCallback(Action<string> choose)
            {
                _choose = choose;
            }

            public void OnReceiveValue(Java.Lang.Object value)
            {
                var uri = value as Android.Net.Uri;
                _choose(uri == null ? null : new System.Uri(uri.ToString()).LocalPath);
            }
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        /// <summary>Without an override the page's file input opens nothing.</summary>
        public virtual bool OnShowFileChooser(WebView webView, IValueCallback filePathCallback, FileChooserParams fileChooserParams)
        {
            return false;
        }

        public class FileChooserParams : Java.Lang.Object
        {
        }
    }

    /// <summary>The WebView cookie store of the app.</summary>
    public sealed class CookieManager
    {
        public static CookieManager Instance { get; } = new CookieManager();

        /// <summary>The cookies WebViews send; a WebView stand-in may share this container.</summary>
        public CookieContainer Cookies { get; private set; } = new CookieContainer();

        /// <summary>Raised after RemoveAllCookie, so that a WebView holding the old container can drop it.</summary>
        public event EventHandler AllCookiesRemoved;

        public void RemoveAllCookie()
        {
            Cookies = new CookieContainer();
            AllCookiesRemoved?.Invoke(this, EventArgs.Empty);
        }
    }
}
