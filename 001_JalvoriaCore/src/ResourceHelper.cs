/*
 * Looks up a key in the current application's resources and returns it as T, turning an
 * OnPlatform<T> entry into its value for the running platform. A missing application, a missing
 * key or an entry of any other type gives default(T).
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Jalvoria.Core
{
    public static class ResourceHelper
    {
        public static T FindResource<T>(string resourceKey)
        {
            if (Application.Current?.Resources != null 
                && Application.Current.Resources.TryGetValue(resourceKey, out object resource))
            {
                if (resource is T typedResource)
                {
                    return typedResource;
                }
                else if (resource is OnPlatform<T> platformDependentResource)
                {
                    return (T)platformDependentResource;
                }
            }
            return default(T);
        }
    }
}
