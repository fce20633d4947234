// Stands in for Android.Views and Android.Widget as far as MainActivity's window handling goes: the
// window keeps its flags; the decor view holds the content frame (android.R.id.content); views keep
// their layout parameters and listeners. Nothing is drawn.
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    #region Enums

    public enum WindowFeatures
    {
        ActionBar = 8
    }

    [System.Flags]
    public enum WindowManagerFlags
    {
        TranslucentStatus = 0x4000000,
        TranslucentNavigation = 0x8000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
    }

    [System.Flags]
    public enum SoftInput
    {
        StateHidden = 0x2,
        AdjustResize = 0x10
    }

    [System.Flags]
    public enum GravityFlags
    {
        Top = 0x30
    }

    public enum ImportantForAccessibility
    {
        Auto = 0,
        Yes = 1,
        No = 2
    }

    #endregion

    #region Window

    public class Window : Java.Lang.Object
    {
        internal Window(Context context)
        {
            var decor = new Android.Widget.FrameLayout(context);
            decor.AddView(new Android.Widget.FrameLayout(context) { Id = Android.Resource.Id.Content });
            DecorView = decor;
        }

        public View DecorView { get; }

        public WindowManagerFlags Flags { get; private set; }

        /// <summary>Whether the app's views stay clear of the system bars (true unless the app draws edge to edge).</summary>
        public bool DecorFitsSystemWindows { get; internal set; } = true;

        internal IWindowManager WindowManager { get; } = new DefaultWindowManager();

        internal AndroidX.Core.View.WindowInsetsControllerCompat InsetsController { get; set; }

        /// <summary>The headless screen draws no action bar; the feature is accepted.</summary>
        public bool RequestFeature(WindowFeatures featureId)
        {
            return true;
        }

        public void AddFlags(WindowManagerFlags flags)
        {
            Flags |= flags;
        }

        public void ClearFlags(WindowManagerFlags flags)
        {
            Flags &= ~flags;
        }

        public void SetStatusBarColor(Color color)
        {
        }

        public void SetNavigationBarColor(Color color)
        {
        }

        public void SetSoftInputMode(SoftInput mode)
        {
        }

        private sealed class DefaultWindowManager : IWindowManager
        {
            public Display DefaultDisplay { get; } = new Display();
        }
    }

    public interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    public sealed class Display : Java.Lang.Object
    {
        internal Display()
        {
        }

        /// <summary>Fills outMetrics with the display's size and density.</summary>
        public void GetMetrics(DisplayMetrics outMetrics)
        {
            outMetrics.CopyFrom(Android.Content.Res.Resources.System.DisplayMetrics);
        }
    }

    #endregion

    #region Views

    public class View : Java.Lang.Object
    {
        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public int Id { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public bool Clickable { get; set; }

        public ImportantForAccessibility ImportantForAccessibility { get; set; }

        public Color BackgroundColor { get; private set; }

        internal AndroidX.Core.View.IOnApplyWindowInsetsListener InsetsListener { get; set; }

        public void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        public T FindViewById<T>(int id)
            where T : View
        {
            return FindView(id) as T;
        }

        internal virtual View FindView(int id)
        {
            return Id == id ? this : null;
        }
    }

    public abstract class ViewGroup : View
    {
        private readonly List<View> _children = new List<View>();
        private IOnHierarchyChangeListener _listener;

        protected ViewGroup(Context context)
            : base(context)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        public void AddView(View child)
        {
            _children.Add(child);
            _listener?.OnChildViewAdded(this, child);
        }

        public void SetOnHierarchyChangeListener(IOnHierarchyChangeListener listener)
        {
            _listener = listener;
        }

        internal override View FindView(int id)
        {
            var found = base.FindView(id);
            for (int i = 0; found == null && i < _children.Count; i++)
            {
                found = _children[i].FindView(id);
            }
            return found;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }

        public interface IOnHierarchyChangeListener
        {
            void OnChildViewAdded(View parent, View child);

            void OnChildViewRemoved(View parent, View child);
        }
    }

    #endregion
}

namespace Android.Widget
{
    using Android.Views;

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context)
            : base(context)
        {
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height, GravityFlags gravity)
                : base(width, height)
            {
                Gravity = gravity;
            }

            public GravityFlags Gravity { get; set; }
        }
    }
}
