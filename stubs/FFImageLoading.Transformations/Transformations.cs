// Stands in for Xamarin.FFImageLoading.Transformations and the ITransformation of the
// Xamarin.FFImageLoading core: the circle the profile photo preview is clipped to. Applying it to
// pixels is the image loader's part, absent here.
namespace FFImageLoading.Work
{
    public interface ITransformation
    {
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : FFImageLoading.Work.ITransformation
    {
    }
}
