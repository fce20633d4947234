/*
 * A label renderer that adds no behavior of its own, exposing the context constructor and a handle
 * constructor marked obsolete.
 */
using System;
using Android.Content;
using Android.Runtime;
using Xamarin.Forms;
using Android.Widget;
using Xamarin.Forms.Platform.Android.FastRenderers;

namespace MyApp.Droid.Renderers
{
	public class CustomLabelRenderer : LabelRenderer
	{
		public CustomLabelRenderer(Context context) : base(context) { }

		[Obsolete]
		public CustomLabelRenderer(IntPtr handle, JniHandleOwnership transfer) { }
	}
}
