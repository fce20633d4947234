// Stands in for Plugin.Permissions: the photo and camera permissions the profile photo view checks
// and requests. There is no one to refuse them here, so every check and request answers Granted.
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus
    {
        Granted
    }
}

namespace Plugin.Permissions
{
    public abstract class BasePermission
    {
    }

    public class CameraPermission : BasePermission
    {
    }

    public class PhotosPermission : BasePermission
    {
    }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new();

        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();
    }

    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new GrantingPermissions();

        private sealed class GrantingPermissions : IPermissions
        {
            public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new() =>
                Task.FromResult(PermissionStatus.Granted);

            public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new() =>
                Task.FromResult(PermissionStatus.Granted);
        }
    }
}
