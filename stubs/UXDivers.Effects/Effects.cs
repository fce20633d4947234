// Stands in for UXDivers Effects (comes with the Grial UI kit): the attached CornerRadius that the
// item templates set on BoxView, Frame and CachedImage. It keeps its value; rounding the corners is
// the platform's part, absent here.
using Xamarin.Forms;

namespace UXDivers.Effects
{
    public static class Effects
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.CreateAttached("CornerRadius", typeof(double), typeof(Effects), 0d);

        public static double GetCornerRadius(BindableObject view) => (double)view.GetValue(CornerRadiusProperty);

        public static void SetCornerRadius(BindableObject view, double value) => view.SetValue(CornerRadiusProperty, value);
    }
}
